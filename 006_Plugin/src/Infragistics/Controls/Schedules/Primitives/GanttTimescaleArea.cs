using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Infragistics.Controls.Primitives;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Specialized <see cref="TimescaleAreaBase"/> for XamGantt
	/// </summary>
	public class GanttTimescaleArea : TimescaleAreaBase
    {
		#region Member Variables
		private ExtentTracker<IProjectTask> _gridRowDesiredExtents;
		private ExtentTracker<IProjectTask> _taskRowDesiredExtents;
		private VisibleRowsManager _visibleRowsManager;
		private bool _areCriticalTasksHighlighted;
		private bool _isSlackVisible;
		private bool _areSummaryTasksVisible;
		private NonWorkingTimeHighlightStyle _nonWorkingTimeHighlightStyle;
		private DayCalendarWorkingTimeCache _projectWorkingTimeCache;
		private TimeZoneToken _projectLocalToken;
		private Project _project;
		private GanttTaskBarRoundingBehavior _taskBarRoundingBehavior;
		private TimeSpan _defaultStartTime;
		private TimeSpan _defaultFinishTime;
		private GanttTaskBarDragManager _dragManager;
		private MouseMoveHelper _mouseMoveHelper; 
		private IProjectTask _taskRowUnderMouse;
		private ProjectTaskDependencyLineType _taskDependencyLineType;
		#endregion //Member Variables

		#region Static Fields

		#region Gantt

		private static readonly DependencyPropertyKey GanttPropertyKey =
			DependencyPropertyUtilities.RegisterReadOnly("Gantt",
				typeof(XamGantt), typeof(GanttTimescaleArea),
				null,
				new PropertyChangedCallback(OnGanttChanged));

		/// <summary>
		/// Identifies the <see cref="Gantt"/> dependency property.
		/// </summary>
		/// <value>
		/// Represents the read-only <see cref="XamGantt"/> dependency property that the
		/// <see cref="Gantt"/> property is backed by.
		/// </value>
		/// <see cref="Gantt"/>
		/// <seealso cref="GanttProperty"/>
		/// <seealso cref="XamGantt"/>
		public static readonly DependencyProperty GanttProperty = GanttPropertyKey.DependencyProperty;

		#endregion //Gantt

		#region Items

		private static readonly DependencyPropertyKey ItemsPropertyKey =
			DependencyPropertyUtilities.RegisterReadOnly("Items",
				typeof(IList<IProjectTask>), typeof(GanttTimescaleArea),
				null,
				new PropertyChangedCallback(OnItemsChanged));

		/// <summary>
		/// Identifies the <see cref="Items"/> dependency property.
		/// </summary>
		/// <value>
		/// Represents the read-only <see cref="IList&lt;IProjectTask&gt;"/> dependency property that the
		/// <see cref="Items"/> property is backed by.
		/// </value>
		/// <see cref="Items"/>
		/// <seealso cref="ItemsProperty"/>
		/// <seealso cref="IList&lt;IProjectTask&gt;"/>
		public static readonly DependencyProperty ItemsProperty = ItemsPropertyKey.DependencyProperty;

		#endregion //Items

		#region Project

		private static readonly DependencyPropertyKey ProjectPropertyKey =
			DependencyPropertyUtilities.RegisterReadOnly("Project",
				typeof(Project), typeof(GanttTimescaleArea),
				null,
				new PropertyChangedCallback(OnProjectChanged));

		/// <summary>
		/// Identifies the <see cref="Project"/> dependency property.
		/// </summary>
		/// <value>
		/// Represents the read-only <see cref="Project"/> dependency property that the
		/// <see cref="Project"/> property is backed by.
		/// </value>
		/// <see cref="Project"/>
		/// <seealso cref="Project"/>
		/// <seealso cref="Project"/>
		public static readonly DependencyProperty ProjectProperty = ProjectPropertyKey.DependencyProperty;

		#endregion //Project

		#region TaskBarHeight

		/// <summary>
		/// Identifies the <see cref="TaskBarHeight"/> dependency property.
		/// </summary>
		/// <value>
		/// Represents the <see cref="double"/> dependency property that the
		/// <see cref="TaskBarHeight"/> property is backed by.
		/// </value>
		/// <see cref="TaskBarHeight"/>
		/// <seealso cref="TaskBarHeightProperty"/>
		/// <seealso cref="double"/>
		public static readonly DependencyProperty TaskBarHeightProperty =
			DependencyPropertyUtilities.Register("TaskBarHeight",
				typeof(double), typeof(GanttTimescaleArea),
				DependencyPropertyUtilities.CreateMetadata(12d, new PropertyChangedCallback(OnTaskBarHeightChanged))
			);

		#endregion //TaskBarHeight

		#region TaskDependencyLineType

		/// <summary>
		/// Identifies the <see cref="TaskDependencyLineType"/> dependency property.
		/// </summary>
		/// <value>
		/// Represents the <see cref="ProjectTaskDependencyLineType"/> dependency property that the
		/// <see cref="TaskDependencyLineType"/> property is backed by.
		/// </value>
		/// <see cref="TaskDependencyLineType"/>
		/// <seealso cref="TaskDependencyLineTypeProperty"/>
		/// <seealso cref="ProjectTaskDependencyLineType"/>
		public static readonly DependencyProperty TaskDependencyLineTypeProperty =
			DependencyPropertyUtilities.Register("TaskDependencyLineType",
				typeof(ProjectTaskDependencyLineType), typeof(GanttTimescaleArea),
				DependencyPropertyUtilities.CreateMetadata(ProjectTaskDependencyLineType.Direct, new PropertyChangedCallback(OnTaskDependencyLineTypeChanged))
			);

		#endregion //TaskDependencyLineType

		#region VerticalScrollOffset

		private static readonly DependencyPropertyKey VerticalScrollOffsetPropertyKey =
			DependencyPropertyUtilities.RegisterReadOnly("VerticalScrollOffset",
				typeof(double), typeof(GanttTimescaleArea),
				0d,
				new PropertyChangedCallback(OnVerticalScrollOffsetChanged));

		/// <summary>
		/// Identifies the <see cref="VerticalScrollOffset"/> dependency property.
		/// </summary>
		/// <value>
		/// Represents the read-only <see cref="double"/> dependency property that the
		/// <see cref="VerticalScrollOffset"/> property is backed by.
		/// </value>
		/// <see cref="VerticalScrollOffset"/>
		/// <seealso cref="VerticalScrollOffsetProperty"/>
		/// <seealso cref="double"/>
		public static readonly DependencyProperty VerticalScrollOffsetProperty = VerticalScrollOffsetPropertyKey.DependencyProperty;

		#endregion //VerticalScrollOffset

		#region View

		private static readonly DependencyPropertyKey ViewPropertyKey =
			DependencyPropertyUtilities.RegisterReadOnly("View",
				typeof(ProjectView), typeof(GanttTimescaleArea),
				null,
				new PropertyChangedCallback(OnViewChanged));

		/// <summary>
		/// Identifies the <see cref="View"/> dependency property.
		/// </summary>
		/// <value>
		/// Represents the read-only <see cref="ProjectView"/> dependency property that the
		/// <see cref="View"/> property is backed by.
		/// </value>
		/// <see cref="View"/>
		/// <seealso cref="ViewProperty"/>
		/// <seealso cref="ProjectView"/>
		public static readonly DependencyProperty ViewProperty = ViewPropertyKey.DependencyProperty;

		#endregion //View

		#region ViewSettings

		private static readonly DependencyPropertyKey ViewSettingsPropertyKey =
			DependencyPropertyUtilities.RegisterReadOnly("ViewSettings",
				typeof(ProjectViewSettings), typeof(GanttTimescaleArea),
				null,
				new PropertyChangedCallback(OnViewSettingsChanged));

		/// <summary>
		/// Identifies the <see cref="ViewSettings"/> dependency property.
		/// </summary>
		/// <value>
		/// Represents the read-only <see cref="ProjectViewSettings"/> dependency property that the
		/// <see cref="ViewSettings"/> property is backed by.
		/// </value>
		/// <see cref="ViewSettings"/>
		/// <seealso cref="ViewSettingsProperty"/>
		/// <seealso cref="ProjectViewSettings"/>
		public static readonly DependencyProperty ViewSettingsProperty = ViewSettingsPropertyKey.DependencyProperty;

		#endregion //ViewSettings

		#endregion //Static Fields

		#region Constructor

		static GanttTimescaleArea()
		{
		}

		/// <summary>
		/// Initializes an instance of <see cref="GanttTimescaleArea"/>
		/// </summary>
		public GanttTimescaleArea()
        {
			this.DefaultStyleKey = typeof(GanttTimescaleArea);

			_taskRowDesiredExtents = new ExtentTracker<IProjectTask>();
			_visibleRowsManager = new VisibleRowsManager(this);

			_dragManager = new GanttTaskBarDragManager(this);

			this.ContentLayerManager.GeneratorProviders.Add(new GanttRowTaskGeneratorProvider());
			this.ContentLayerManager.GeneratorProviders.Add(new GanttRowBackgroundGeneratorProvider());
			this.ContentLayerManager.GeneratorProviders.Add(new TaskDependencyLineGeneratorProvider());
			this.ContentLayerManager.GeneratorProviders.Add(new NonWorkingTimeGeneratorProvider());
			this.ContentLayerManager.GeneratorProviders.Add(new DragLayerGeneratorProvider());

			_mouseMoveHelper = new MouseMoveHelper(this, VerifyTaskRowUnderMouse, ClearTaskRowUnderMouse);
			_taskDependencyLineType = (ProjectTaskDependencyLineType)this.GetValue(TaskDependencyLineTypeProperty);
		}

		#endregion //Constructor

		#region Base class overrides
		#region CreateDragLayerGenerator
		internal override LayerContentGenerator<TimescaleAreaBase> CreateDragLayerGenerator()
		{
			return new GanttDragLayerGenerator(this, PredefinedTimescaleLayers.DragLayer);
		}
		#endregion //CreateDragLayerGenerator

		#region CreateNonWorkingTimeGenerator
		internal override LayerContentGenerator<TimescaleAreaBase> CreateNonWorkingTimeGenerator()
		{
			return new GanttNonWorkingTimeGenerator(this, PredefinedTimescaleLayers.NonWorkingTime);
		}
		#endregion //CreateNonWorkingTimeGenerator

		#region MeasureOverride
		/// <summary>
		/// Provides the behavior for the Measure pass of Silverlight layout. Classes can override this method to define their own Measure pass behavior.
		/// </summary>
		/// <param name="availableSize">The available size that this object can give to child objects. Infinity (a value of <see cref="Double.PositiveInfinity"/>) can be specified as a value to indicate that the object will size to whatever content is available.</param>
		/// <returns>
		/// The size that this object determines it needs during layout, based on its calculations of child object allotted sizes.
		/// </returns>
		protected override Size MeasureOverride(Size availableSize)
		{
			if (_project != null)
			{
				_defaultStartTime = _project.SettingsResolved.DefaultStartTime;
				_defaultFinishTime = _project.SettingsResolved.DefaultFinishTime;
			}

			return base.MeasureOverride(availableSize);
		} 
		#endregion //MeasureOverride

		#region OnSubObjectPropertyChanged
		internal override void OnSubObjectPropertyChanged(object dataItem, string property, object extraInfo)
		{
			base.OnSubObjectPropertyChanged(dataItem, property, extraInfo);

			if (dataItem == this)
			{
				switch (property)
				{
					case "View":
					case "ViewSettings":
						this.VerifyViewSettingsProperties();
						break;
					case "Project":
						this.VerifyProjectCalendarCache();
						this.ProjectLocalToken = _project != null ? _project.CalculationTimeZoneToken : null;
						this.InvalidateIfRoundingToDays();
						break;
				}
			}
			else if (dataItem is ProjectView)
			{
				switch (property)
				{
					case "Settings":
						this.VerifyViewSettingsProperties();
						break;
				}
			}
			else if (dataItem is Infragistics.Controls.Schedules.TimescaleBandBase)
			{
				switch (property)
				{
					case "IntervalsVersion":
						this.InvalidateIfRoundingToDays();
						break;
				}
			}
			else if (dataItem is ProjectViewSettings)
			{
				switch (property)
				{
					case "AreCriticalTasksHighlighted":
					case "IsSlackVisible":
					case "AreSummaryTasksVisible":
					case "NonWorkingTimeHighlightStyle":
						this.VerifyViewSettingsProperties();
						break;
				}
			}
			else if (dataItem is Project)
			{
				switch (property)
				{
					case "CalculationTimeZoneToken":
						this.ProjectLocalToken = ((Project)dataItem).CalculationTimeZoneToken;
						break;
					case "CalendarResolved":
						this.VerifyProjectCalendarCache();
						break;
					case "SettingsResolved":
						this.InvalidateIfRoundingToDays();
						break;
				}
			}
			else if (dataItem is ProjectSettings)
			{
				switch (property)
				{
					case "DefaultStartTime":
					case "DefaultFinishTime":
						this.InvalidateIfRoundingToDays();
						break;
				}
			}
		}
		#endregion // OnSubObjectPropertyChanged
		#endregion //Base class overrides

		#region Properties

		#region Public Properties
		#region Gantt

		private static void OnGanttChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			
			GanttTimescaleArea area = d as GanttTimescaleArea;
			area.NotifyListenersHelper(e);
		}

		#region Description
		/// <summary>
		/// Gets the <see cref="XamGantt"/> instance associated with this <see cref="GanttTimescaleArea"/>
		/// </summary>
		/// <seealso cref="Project"/>
		/// <seealso cref="Project"/>
		#endregion //Description
		public XamGantt Gantt
		{
			get
			{
				return (XamGantt)this.GetValue(GanttProperty);
			}
			internal set
			{
				this.SetValue(GanttPropertyKey, value);
			}
		}
		#endregion //Gantt

		#region Items
		private static void OnItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			GanttTimescaleArea area = (GanttTimescaleArea)d;
			area.NotifyListenersHelper(e);
		}

		#region Description

		/// <summary>
		/// Gets the list of <see cref="IProjectTask"/> items from which this <see cref="GanttTimescaleArea"/> is generating content.
		/// </summary>
		/// <seealso cref="ItemsProperty"/>
		/// <seealso cref="Project"/>
		#endregion //Description
		public IList<IProjectTask> Items
		{
			get
			{
				return (IList<IProjectTask>)this.GetValue(ItemsProperty);
			}
			internal set
			{
				this.SetValue(ItemsPropertyKey, value);
			}
		}
		#endregion //Items

		#region Project
		private static void OnProjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			GanttTimescaleArea area = (GanttTimescaleArea)d;
			area._project = (Project)e.NewValue;

			ScheduleUtilities.NotifyListenersHelper(d, e, area.SubObjectListener, true, true);
			area.NotifyListenersHelper(e);
		}

		#region Description
		/// <summary>
		/// Gets the <see cref="Project"/> instance associated with this <see cref="GanttTimescaleArea"/>
		/// </summary>
		#endregion //Description
		public Project Project
		{
			get
			{
				return _project;
			}
			internal set
			{
				this.SetValue(ProjectPropertyKey, value);
			}
		}
		#endregion //Project

		#region TaskBarHeight
		private static void OnTaskBarHeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			GanttTimescaleArea area = (GanttTimescaleArea)d;
			area.NotifyListenersHelper(e);
		}

		#region Description
		/// <summary>
		/// Gets or sets the height of the task bars in the gantt chart.
		/// </summary>
		#endregion //Description
		public double TaskBarHeight
		{
			get
			{
				return (double)this.GetValue(TaskBarHeightProperty);
			}
			set
			{
				this.SetValue(TaskBarHeightProperty, value);
			}
		}
		#endregion //TaskBarHeight

		#region TaskDependencyLineType
		private static void OnTaskDependencyLineTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			GanttTimescaleArea area = (GanttTimescaleArea)d;
			area._taskDependencyLineType = (ProjectTaskDependencyLineType)e.NewValue;
			area.NotifyListenersHelper(e);
		}

		#region Description
		/// <summary>
		/// Gets or sets whether direct dependency lines or arrow dependency lines are generated
		/// </summary>
		#endregion //Description
		public ProjectTaskDependencyLineType TaskDependencyLineType
		{
			get
			{
				return _taskDependencyLineType;
			}
			set
			{
				this.SetValue(TaskDependencyLineTypeProperty, value);
			}
		}
		#endregion //TaskDependencyLineType

		#region VerticalScrollOffset

		private static void OnVerticalScrollOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			GanttTimescaleArea area = (GanttTimescaleArea)d;
			area.NotifyListenersHelper(e);
		}

		#region Description

		/// <summary>
		/// Returns the vertical scroll offset defined by the current layout of rows being displayed in the chart area.
		/// </summary>
		#endregion //Description
		public double VerticalScrollOffset
		{
			get
			{
				return (double)this.GetValue(VerticalScrollOffsetProperty);
			}
			internal set
			{
				this.SetValue(VerticalScrollOffsetPropertyKey, value);
			}
		}
		#endregion //VerticalScrollOffset

		#region View
		private static void OnViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			GanttTimescaleArea area = (GanttTimescaleArea)d;

			ScheduleUtilities.NotifyListenersHelper(d, e, area.SubObjectListener, true, true);

			area.NotifyListenersHelper(e);
		}

		#region Description
		/// <summary>
		/// Gets the <see cref="ProjectView"/> instance associated with this <see cref="GanttTimescaleArea"/>
		/// </summary>
		/// <seealso cref="Project"/>
		/// <seealso cref="Project"/>
		#endregion //Description
		public ProjectView View
		{
			get
			{
				return (ProjectView)this.GetValue(ViewProperty);
			}
			internal set
			{
				this.SetValue(ViewPropertyKey, value);
			}
		}
		#endregion //View

		#region ViewSettings
		private static void OnViewSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue == e.NewValue)
				return;

			GanttTimescaleArea area = (GanttTimescaleArea)d;

			ScheduleUtilities.NotifyListenersHelper(d, e, area.SubObjectListener, true, true);

			area.NotifyListenersHelper(e);
		}

		#region Description
		/// <summary>
		/// Gets the <see cref="ProjectViewSettings"/> instance associated with this <see cref="GanttTimescaleArea"/>
		/// </summary>
		/// <seealso cref="Project"/>
		/// <seealso cref="Project"/>
		#endregion //Description
		public ProjectViewSettings ViewSettings
		{
			get
			{
				return (ProjectViewSettings)this.GetValue(ViewSettingsProperty);
			}
			internal set
			{
				this.SetValue(ViewSettingsPropertyKey, value);
			}
		}
		#endregion //ViewSettings

		#endregion //Public Properties

		#region Internal Properties
		#region AreCriticalTasksHighlighted
		internal bool AreCriticalTasksHighlighted
		{
			get
			{
				return _areCriticalTasksHighlighted;
			}
			set
			{
				if (value != _areCriticalTasksHighlighted)
				{
					_areCriticalTasksHighlighted = value;
					this.NotifyListenersHelper("AreCriticalTasksHighlighted");
				}
			}
		}
		#endregion //AreCriticalTasksHighlighted

		#region AreSummaryTasksVisible
		internal bool AreSummaryTasksVisible
		{
			get
			{
				return _areSummaryTasksVisible;
			}
			set
			{
				if (value != _areSummaryTasksVisible)
				{
					_areSummaryTasksVisible = value;
					this.NotifyListenersHelper("AreSummaryTasksVisible");
				}
			}
		}
		#endregion //AreSummaryTasksVisible

		#region DragManager
		internal GanttTaskBarDragManager DragManager
		{
			get
			{
				return _dragManager;
			}
		}
		#endregion //DragManager

		#region GridRowDesiredExtents
		internal ExtentTracker<IProjectTask> GridRowDesiredExtents
		{
			get 
			{ 
				return _gridRowDesiredExtents; 
			}
			set
			{
				if (value != _gridRowDesiredExtents)
				{
					_gridRowDesiredExtents = value;
					this.NotifyListenersHelper("GridRowDesiredExtents");
				}
			}
		}
		#endregion //GridRowDesiredExtents

		#region IsSlackVisible
		internal bool IsSlackVisible
		{
			get
			{
				return _isSlackVisible;
			}
			set
			{
				if (value != _isSlackVisible)
				{
					_isSlackVisible = value;
					this.NotifyListenersHelper("IsSlackVisible");
				}
			}
		}
		#endregion //IsSlackVisible


		internal NonWorkingTimeHighlightStyle NonWorkingTimeHighlightStyle
		{
			get
			{
				return _nonWorkingTimeHighlightStyle;
			}
			set
			{
				if (value != _nonWorkingTimeHighlightStyle)
				{
					_nonWorkingTimeHighlightStyle = value;
					this.NotifyListenersHelper("NonWorkingTimeHighlightStyle");
				}
			}
		}

		#region ProjectLocalToken
		internal TimeZoneToken ProjectLocalToken
		{
			get
			{
				return _projectLocalToken;
			}
			private set
			{
				if (value != _projectLocalToken)
				{
					_projectLocalToken = value;

					if (_projectWorkingTimeCache != null)
						_projectWorkingTimeCache.LocalToken = value;

					this.NotifyListenersHelper("ProjectLocalToken");
				}
			}
		}
		#endregion // ProjectLocalToken

		#region ProjectWorkingTimeCache
		internal DayCalendarWorkingTimeCache ProjectWorkingTimeCache
		{
			get
			{
				return _projectWorkingTimeCache;
			}
			private set
			{
				if (value != _projectWorkingTimeCache)
				{
					ScheduleUtilities.ManageListenerHelper(ref _projectWorkingTimeCache, value, this.SubObjectListener, false);
					this.NotifyListenersHelper("ProjectWorkingTimeCache");
				}
			}
		}
		#endregion //ProjectWorkingTimeCache

		#region TaskBarRoundingBehavior
		internal GanttTaskBarRoundingBehavior TaskBarRoundingBehavior
		{
			get
			{
				return _taskBarRoundingBehavior;
			}
			set
			{
				if (value != _taskBarRoundingBehavior)
				{
					_taskBarRoundingBehavior = value;
					this.NotifyListenersHelper("TaskBarRoundingBehavior");
				}
			}
		}
		#endregion //TaskBarRoundingBehavior

		#region TaskRowDesiredExtents

		internal ExtentTracker<IProjectTask> TaskRowDesiredExtents
		{
			get
			{
				return _taskRowDesiredExtents;
			}
		}
		#endregion //TaskRowDesiredExtents

		#region TaskRowUnderMouse
		internal IProjectTask TaskRowUnderMouse
		{
			get { return _taskRowUnderMouse; }
			set
			{
				if (value != _taskRowUnderMouse)
				{
					_taskRowUnderMouse = value;
					this.NotifyListenersHelper("TaskRowUnderMouse");
				}
			}
		}
		#endregion TaskRowUnderMouse

		#region VisibleRowsManager

		internal VisibleRowsManager VisibleRowsManager
		{
			get { return _visibleRowsManager; }
		}
		#endregion //VisibleRowsManager

		#endregion //Internal Properties
		#endregion //Properties

		#region Methods

		#region Internal Methods

		#region RoundToDays
		internal DateTime? RoundToDays(DateTime? utcDate, bool isFinish)
		{
			if (utcDate.HasValue == false || _projectWorkingTimeCache == null || _taskBarRoundingBehavior == GanttTaskBarRoundingBehavior.Never
				|| _taskBarRoundingBehavior != GanttTaskBarRoundingBehavior.WhenProjectTimeZoneMatchesLocal || _projectLocalToken != this.LocalTimeZoneToken)
				return utcDate;

			DateTime projectLocalDate = _projectLocalToken.ConvertFromUtc(utcDate.Value);
			TimeSpan timeOfDay = projectLocalDate.TimeOfDay;
			DateRange? range = null;

			if (timeOfDay >= _defaultFinishTime)
			{
				// the date is on the exclusive end of the day, round up to the day boundary of the next
				range = this.TimescaleManager.GetSmallestRange(LocalTimeZoneToken.ConvertFromUtc(ScheduleUtilities.GetNonInclusiveEnd(utcDate.Value)));

				if (timeOfDay.Ticks != 0L)
					utcDate = _projectLocalToken.ConvertToUtc(projectLocalDate.Date.AddDays(1));

				if (range != null)
				{
					DateTime endUtc = LocalTimeZoneToken.ConvertToUtc(range.Value.End);

					TimeSpan duration = ProjectUtilities.GetDuration(range.Value);

					if (duration.Ticks < TimeSpan.TicksPerDay)
						utcDate = endUtc;
					else
						utcDate = ScheduleUtilities.Min(utcDate.Value, endUtc);
				}
			}
			else if (timeOfDay <= _defaultStartTime)
			{
				// the date is on the start of a day, round back to the day boundary of the previous
				range = this.TimescaleManager.GetSmallestRange(LocalTimeZoneToken.ConvertFromUtc(utcDate.Value));

				if (timeOfDay.Ticks != 0L)
					utcDate = _projectLocalToken.ConvertToUtc(projectLocalDate.Date);

				if (range != null)
				{
					DateTime startUtc = LocalTimeZoneToken.ConvertToUtc(range.Value.Start);


					TimeSpan duration = ProjectUtilities.GetDuration(range.Value);

					if (duration.Ticks < TimeSpan.TicksPerDay)
						utcDate = startUtc;
					else
						utcDate = ScheduleUtilities.Max(utcDate.Value, startUtc);
				}
			}

			return utcDate;
		}
		#endregion //RoundToDays

		#endregion //Internal Methods

		#region Private Methods

		#region ClearTaskRowUnderMouse
		private void ClearTaskRowUnderMouse()
		{
			this.TaskRowUnderMouse = null;
		} 
		#endregion

		#region InvalidateIfRoundingToDays

		// notification action - if we are rounding up/down dates, we may need to remeasure to adjust the positions
		private void InvalidateIfRoundingToDays()
		{
			if (_taskBarRoundingBehavior != GanttTaskBarRoundingBehavior.Never)
			{
				this.InvalidateMeasure();

				// invalidating measure may have no effect when we happen to have the same measure sizes, 
				// so notify listeners that the rounded positions may have changed
				this.NotifyListenersHelper("TaskBarRoundingBehavior");
			}
		}
		#endregion //InvalidateIfRoundingToDays

		#region OnMouseMoveInternal
		private void OnMouseMoveInternal(object sender, MouseEventArgs e)
		{
			if (_dragManager.DragInfo != null)
				return;

			VerifyTaskRowUnderMouse(e);
		}
		#endregion //OnMouseMoveInternal

		#region IsTaskRowRelatedElement
		private bool IsTaskRowRelatedElement(FrameworkElement fe)
		{
			if (fe is GanttTaskPresenterBase || fe is GanttRowPresenter)
				return true;

			if (fe is ElementLayerContainer<TimescaleAreaBase> && fe == this.ContentLayerManager.RootPanel)
				return true;

			return false;
		}
		#endregion // IsTaskRowRelatedElement	

		#region VerifyProjectCalendarCache
		/// <summary>
		/// Verifies that the cache is synchronized to the calendar and resolved settings
		/// </summary>
		private void VerifyProjectCalendarCache()
		{
			Project project = this.Project;
			ProjectCalendar oldCalendar = _projectWorkingTimeCache != null ? _projectWorkingTimeCache.Calendar : null;
			ProjectCalendar newCalendar = project != null ? project.CalendarResolved : null;

			if (oldCalendar != newCalendar)
			{
				if (newCalendar == null)
				{
					this.ProjectWorkingTimeCache = null;
				}
				else
				{
					this.ProjectWorkingTimeCache = new DayCalendarWorkingTimeCache(newCalendar){ LocalToken = project.CalculationTimeZoneToken };
				}
			}
		}
		#endregion // VerifyProjectCalendarCache	
    
		#region VerifyTaskRowUnderMouse

		private void VerifyTaskRowUnderMouse(MouseEventArgs e)
		{
			IProjectTask newTaskRowUnderMouse = null;

			if (this.DragManager.DragInfo is GanttTaskBarDragManager.TaskBarDragOperationInfo)
			{
				// while a task bar is being dragged, report the dragged task as the one under the mouse
				newTaskRowUnderMouse = this.DragManager.DragInfo.SourceTask;
			}
			else
			{
				DependencyObject originalSource = e.OriginalSource as DependencyObject;

				FrameworkElement fe = originalSource != null ? PresentationUtilities.GetVisualAncestor<FrameworkElement>(originalSource, this.IsTaskRowRelatedElement, this) : null;

				if (fe is GanttRowPresenter)
					newTaskRowUnderMouse = ((GanttRowPresenter)fe).Row.Task;
				else if (fe is GanttTaskPresenterBase)
					newTaskRowUnderMouse = ((GanttTaskPresenterBase)fe).Task;
				else if (fe is ElementLayerContainer<TimescaleAreaBase> || this.DragManager.DragInfo != null)
				{
					ElementLayerPanel<TimescaleAreaBase> panel = this.ContentLayerManager.GetLayer(PredefinedGanttLayers.GanttRows);

					if (panel != null)
					{
						Point p = e.GetPosition(panel);

						GanttRow row = this.VisibleRowsManager.GetRowFromPosition(p.Y);

						if (row != null)
							newTaskRowUnderMouse = row.Task;
					}
				}
			}

			this.TaskRowUnderMouse = newTaskRowUnderMouse;
		}
		#endregion VerifyTaskRowUnderMouse

		#region VerifyViewSettingsProperties
		private void VerifyViewSettingsProperties()
		{
			ProjectView view = this.View;
			ProjectViewSettings viewSettingsSource = view != null ? view.Settings : null;
			ProjectViewSettings viewSettings = this.ViewSettings;

			this.AreCriticalTasksHighlighted = ProjectViewSettings.ResolveProperty<bool?>(viewSettingsSource, viewSettings, ProjectViewSettings.AreCriticalTasksHighlightedProperty, false).Value;
			this.IsSlackVisible = ProjectViewSettings.ResolveProperty<bool?>(viewSettingsSource, viewSettings, ProjectViewSettings.IsSlackVisibleProperty, false).Value;
			this.AreSummaryTasksVisible = ProjectViewSettings.ResolveProperty<bool?>(viewSettingsSource, viewSettings, ProjectViewSettings.AreSummaryTasksVisibleProperty, true).Value;
			this.NonWorkingTimeHighlightStyle = ProjectViewSettings.ResolveProperty<NonWorkingTimeHighlightStyle?>(viewSettingsSource, viewSettings, ProjectViewSettings.NonWorkingTimeHighlightStyleProperty, NonWorkingTimeHighlightStyle.TimescaleIntervalsWithoutWorkingHours).Value;
		}
		#endregion //VerifyViewSettingsProperties

		#endregion //Private Methods

		#endregion //Methods
	}
}
