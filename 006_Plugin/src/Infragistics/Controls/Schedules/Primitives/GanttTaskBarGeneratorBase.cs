using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Primitives;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Creates, measures and arranges the elements that show one task in the gantt chart area (see <see cref="GanttRowTaskGenerator"/>).
	/// </summary>
	internal abstract class GanttTaskBarGeneratorBase : IPropertyChangeListener, IDisposable
	{
		#region Member Variables

		private GanttRowTaskGenerator _generator;
		private IProjectTask _task;
		private List<UIElement> _elements;
		private Size _desiredSize;
		private double _minHeight;
		private bool _isDisposed;

		#endregion // Member Variables

		#region Constructor

		protected GanttTaskBarGeneratorBase(GanttRowTaskGenerator generator, IProjectTask task)
		{
			CoreUtilities.ValidateNotNull(generator, "generator");
			CoreUtilities.ValidateNotNull(task, "task");

			_generator = generator;
			_task = task;
			_elements = new List<UIElement>();
		}

		#endregion // Constructor

		#region Properties

		internal bool CanEditLinks
		{
			get { return _generator.CanEditLinks; }
		}

		internal GanttTimescaleArea Control
		{
			get { return _generator.GanttArea; }
		}

		internal Size DesiredSize
		{
			get { return _desiredSize; }
		}

		internal double MinHeight
		{
			get { return _minHeight; }
			set { _minHeight = value; }
		}

		internal IProjectTask Task
		{
			get { return _task; }
		}

		/// <summary>
		/// Returns the states of the task as the presenters show them.
		/// </summary>
		internal ProjectTaskStates TaskStates
		{
			get
			{
				IProjectTask task = _task;
				GanttTimescaleArea area = this.Control;
				ProjectTaskStates states;

				if (task.IsMilestone)
					states = ProjectTaskStates.Milestone;
				else if (task.IsSummary)
					states = ProjectTaskStates.Summary;
				else
					states = ProjectTaskStates.Normal;

				Project project = task.Project;
				if (project != null && project.RootTask == task)
					states |= ProjectTaskStates.ProjectSummary;

				if (task.IsCritical)
				{
					states |= ProjectTaskStates.Critical;

					if (area != null && area.AreCriticalTasksHighlighted)
						states |= ProjectTaskStates.DisplayAsCritical;
				}

				if (task.IsMarked)
					states |= ProjectTaskStates.Marked;

				if (task.PercentComplete >= 100m)
					states |= ProjectTaskStates.Finished;
				else if (task.PercentComplete <= 0m)
					states |= ProjectTaskStates.NotStarted;
				else
					states |= ProjectTaskStates.InProgress;

				if (task.IsActive)
					states |= ProjectTaskStates.Active;

				if (task.IsManual)
				{
					states |= ProjectTaskStates.ManuallyScheduled;

					if (task.ManualStart.Value == null)
						states |= ProjectTaskStates.PlaceholderStart;

					if (task.ManualFinish.Value == null)
						states |= ProjectTaskStates.PlaceholderFinish;

					if (task.ManualDuration.Value == null)
						states |= ProjectTaskStates.PlaceholderDuration;
				}

				if (task.IsPlaceholder)
					states |= ProjectTaskStates.Placeholder;

				return states;
			}
		}

		internal ProjectView View
		{
			get { return _generator.View; }
		}

		#endregion // Properties

		#region Methods

		#region AddElement
		/// <summary>
		/// Adds an element to the pool of managed elements.
		/// </summary>
		/// <param name="element">The element to be added.</param>
		protected virtual void AddElement(UIElement element)
		{
			_elements.Add(element);

			Panel panel = _generator.Panel;
			if (panel != null)
				panel.Children.Add(element);
		}
		#endregion // AddElement

		#region Arrange

		internal Rect Arrange(Rect finalRect)
		{
			return this.ArrangeOverride(finalRect);
		}

		/// <summary>
		/// Arranges the elements within the row's slot and returns the area they cover.
		/// </summary>
		protected abstract Rect ArrangeOverride(Rect finalRect);

		#endregion // Arrange

		#region Dispose

		/// <summary>
		/// Removes the elements of the task from the panel.
		/// </summary>
		public void Dispose()
		{
			if (_isDisposed)
				return;

			_isDisposed = true;
			this.RemoveElements();
		}

		#endregion // Dispose

		#region GetPrimaryBarRange

		internal static DateRange? GetPrimaryBarRange(IProjectTask task, TimeZoneToken token, GanttTimescaleArea area)
		{
			bool noStartOrEndDate;
			return GetPrimaryBarRange(task, token, area, out noStartOrEndDate);
		}

		/// <summary>
		/// Returns the range (in the time zone of <paramref name="token"/>) the main bar of the task covers, or null when the task has no dates to show.
		/// </summary>
		internal static DateRange? GetPrimaryBarRange(IProjectTask task, TimeZoneToken token, GanttTimescaleArea area, out bool noStartOrEndDate)
		{
			noStartOrEndDate = false;

			if (task == null)
				return null;

			DateTime? start = task.CalculatedStart;
			DateTime? finish = task.CalculatedFinish;

			if (task.IsManual && !task.IsSummary)
			{
				start = task.ManualStart.Value ?? start;
				finish = task.ManualFinish.Value ?? finish;
				noStartOrEndDate = task.ManualStart.Value == null || task.ManualFinish.Value == null;
			}

			if (start == null && finish == null)
				return null;

			if (start == null || finish == null)
			{
				noStartOrEndDate = true;
				start = finish = start ?? finish;
			}

			if (task.IsMilestone)
				finish = start;
			else if (area != null)
			{
				start = area.RoundToDays(start, false);
				finish = area.RoundToDays(finish, true);
			}

			DateRange range = new DateRange(start.Value, finish.Value);
			range.Normalize();

			return ScheduleUtilities.ConvertFromUtc(token, range);
		}

		#endregion // GetPrimaryBarRange

		#region InvalidateMeasure

		internal void InvalidateMeasure()
		{
			_generator.InvalidateMeasure();
		}

		#endregion // InvalidateMeasure

		#region Measure

		internal Size Measure(Size availableSize)
		{
			_desiredSize = this.MeasureOverride(availableSize);
			return _desiredSize;
		}

		/// <summary>
		/// Creates and measures the elements of the task and returns the size they need.
		/// </summary>
		protected abstract Size MeasureOverride(Size availableSize);

		#endregion // Measure

		#region OnSubObjectPropertyChanged

		internal virtual void OnSubObjectPropertyChanged(object dataItem, string property, object extraInfo)
		{
		}

		#endregion // OnSubObjectPropertyChanged

		#region RemoveElement
		/// <summary>
		/// Removes an element from the pool of managed elements.
		/// </summary>
		/// <typeparam name="T">The <see cref="System.Type"/> of UIElement being removed.</typeparam>
		/// <param name="element">The element to remove.</param>
		protected virtual void RemoveElement<T>(ref T element) where T : UIElement
		{
			if (element == null)
				return;

			_elements.Remove(element);

			Panel panel = _generator.Panel;
			if (panel != null)
				panel.Children.Remove(element);

			element = null;
		}
		#endregion // RemoveElement

		#region RemoveElements
		/// <summary>
		/// Removes the elements associated with this generator from the visual tree.
		/// </summary>
		protected virtual void RemoveElements()
		{
			for (int i = _elements.Count - 1; i >= 0; i--)
			{
				UIElement element = _elements[i];
				this.RemoveElement(ref element);
			}
		}
		#endregion // RemoveElements

		#endregion // Methods

		#region IPropertyChangeListener Members

		void ITypedPropertyChangeListener<object, string>.OnPropertyValueChanged(object dataItem, string property, object extraInfo)
		{
			this.OnSubObjectPropertyChanged(dataItem, property, extraInfo);
		}

		#endregion // IPropertyChangeListener Members
	}
}
