using System;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Collections;
using Infragistics.Controls.Primitives;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Keeps the rows of the gantt chart that are on screen (as the grid lays them out: see XamGantt.AfterRowsPanelMeasure) and where the
	/// bars of their tasks lie, which the dependency lines and the drags use.
	/// </summary>
	internal class VisibleRowsManager : PropertyChangeNotifierExtended
	{
		private readonly GanttTimescaleArea _area;
		private readonly ObservableCollectionExtended<GanttRow> _visibleRowsSource;
		private readonly ReadOnlyNotifyCollection<GanttRow> _visibleRows;
		private readonly Dictionary<IProjectTask, BarPositionInfo> _barPositions;
		private int _taskBarVersion;

		internal VisibleRowsManager(GanttTimescaleArea area)
		{
			CoreUtilities.ValidateNotNull(area, "area");

			_area = area;
			_visibleRowsSource = new ObservableCollectionExtended<GanttRow>(true, true);
			_visibleRows = new ReadOnlyNotifyCollection<GanttRow>(_visibleRowsSource);
			_barPositions = new Dictionary<IProjectTask, BarPositionInfo>();
		}

		/// <summary>
		/// Returns the rows on screen, top to bottom.
		/// </summary>
		internal ReadOnlyNotifyCollection<GanttRow> VisibleRows
		{
			get { return _visibleRows; }
		}

		/// <summary>
		/// Returns the modifiable list behind <see cref="VisibleRows"/>.
		/// </summary>
		internal ObservableCollectionExtended<GanttRow> VisibleRowsSource
		{
			get { return _visibleRowsSource; }
		}

		/// <summary>
		/// Tells the listeners that the task bars must be laid out again.
		/// </summary>
		internal void BumpTaskBarVersion()
		{
			_taskBarVersion++;
			this.OnPropertyChanged("TaskBarVersion");
		}

		/// <summary>
		/// Returns the area where the dependency lines of the task attach: its bar (with the shapes before and after it when
		/// <paramref name="includeShapes"/> is true) within its row; null when the task's row or bar is not shown.
		/// </summary>
		internal Rect? GetDependencyLinkRect(IProjectTask task, bool includeShapes)
		{
			ItemPosition? row = this.GetRowPosition(task);

			if (row == null)
				return null;

			DateRange? barRange = GanttTaskBarGeneratorBase.GetPrimaryBarRange(task, _area.LocalTimeZoneToken, _area);
			ItemPosition? bar = barRange != null ? _area.GetPosition(barRange.Value, TypeSpecificTaskBarGenerator.MinTaskBarExtent, false) : null;

			if (bar == null)
				return null;

			double left = bar.Value.Start;
			double width = bar.Value.Extent;
			double top = row.Value.Start;
			double height = row.Value.Extent;

			BarPositionInfo info;

			if (_barPositions.TryGetValue(task, out info))
			{
				Rect parts = includeShapes
					? ProjectUtilities.Union(info.SecondaryRect, ProjectUtilities.Union(info.MiddleRect, info.PrimaryRect))
					: info.MiddleRect;

				if (!parts.IsEmpty)
				{
					left += parts.X;
					width = parts.Width;
				}

				top += info.Margin.Top;
				height = Math.Max(0, height - info.Margin.Top - info.Margin.Bottom);
			}

			return new Rect(left, top, width, height);
		}

		/// <summary>
		/// Returns the row at the vertical offset, or null.
		/// </summary>
		internal GanttRow GetRowFromPosition(double offset)
		{
			foreach (GanttRow row in _visibleRowsSource)
			{
				ItemPosition? position = row.Position;

				if (position != null && offset >= position.Value.Start && offset < position.Value.Start + position.Value.Extent)
					return row;
			}

			return null;
		}

		/// <summary>
		/// Returns the vertical position of the task's row, or null when the row is not shown.
		/// </summary>
		internal ItemPosition? GetRowPosition(IProjectTask task)
		{
			foreach (GanttRow row in _visibleRowsSource)
			{
				if (row.Task == task)
					return row.Position;
			}

			return null;
		}

		/// <summary>
		/// Keeps where the parts of the task's bar lie (null: the task shows no bar).
		/// </summary>
		internal void SetRelativePrimaryBarPosition(IProjectTask task, BarPositionInfo position)
		{
			BarPositionInfo old;
			_barPositions.TryGetValue(task, out old);

			if (position == null)
				_barPositions.Remove(task);
			else
				_barPositions[task] = position;

			bool isSame = old == position || old != null && position != null && old.SecondaryRect == position.SecondaryRect
				&& old.MiddleRect == position.MiddleRect && old.PrimaryRect == position.PrimaryRect && old.Margin == position.Margin;

			if (!isSame)
				this.NotifyListeners(this, "RelativePrimaryBarPositions", task);
		}
	}
}
