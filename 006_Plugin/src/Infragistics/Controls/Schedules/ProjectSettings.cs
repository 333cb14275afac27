using System;
using System.Windows;

namespace Infragistics.Controls.Schedules
{
    /// <summary>
    /// Represents project specific settings.
    /// </summary>
    public class ProjectSettings : ProjectSettingsBase
    {
        #region Fields
        /// <summary>
        /// These fields mirror the dependency property values for the properties that have change
        /// callbacks, so their getters avoid a GetValue lookup. Only the constructor and the
        /// matching On...Changed callback write them. Writing a field anywhere else would let it
        /// drift from GetValue and would raise no change notification.
        /// </summary>
        private bool _alwaysHonorTaskConstraintDates;
        private bool _autoAddNewResources;
        private int _criticalSlackLimit;
        private string _dateStringFormat;
        private int _daysPerMonth;
        private TimeSpan _defaultStartTime;
        private TimeSpan _defaultFinishTime;
        private ProjectDurationFormat _durationFormat;
        private string _durationStringFormat;
        private bool _isRootTaskVisible;
        /// <summary>
        /// Null is the registered default for this field, so code reading FirstDayOfWeek has to
        /// handle the case where no day is set.
        /// </summary>
        private DayOfWeek? _firstDayOfWeek;
        /// <summary>
        /// This value is in minutes. The registered default is 2400.
        /// </summary>
        private int _minutesPerWeek;
        /// <summary>
        /// This value is in minutes. The registered default is 480.
        /// </summary>
        private int _minutesPerDay;
        private bool _newTasksAreEstimated;
        private bool _newTasksAreManual;
        private bool _shouldCalculateAfterEachEdit;
        private bool _shouldCalculateMultipleCriticalPaths;
        private bool _shouldUpdateManualTasksWhenEditingLinks;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectSettings"/> class.
        /// </summary>
        public ProjectSettings()
        {
            // The change callbacks fill the fields only when a value changes, so without these
            // reads every field would keep its C# default (false, 0 or null) instead of the
            // registered default. For example, _minutesPerDay would read 0 rather than 480, and
            // _autoAddNewResources false rather than true. Every property with a backing field
            // needs a line here.
            _alwaysHonorTaskConstraintDates = (bool)this.GetValue(AlwaysHonorTaskConstraintDatesProperty);
            _autoAddNewResources = (bool)this.GetValue(AutoAddNewResourcesProperty);
            _shouldCalculateMultipleCriticalPaths = (bool)this.GetValue(ShouldCalculateMultipleCriticalPathsProperty);
            _shouldCalculateAfterEachEdit = (bool)this.GetValue(ShouldCalculateAfterEachEditProperty);
            // No validation runs on this path. The registered default of 0 already satisfies the
            // non-negative rule that OnCriticalSlackLimitChanged enforces.
            _criticalSlackLimit = (int)this.GetValue(CriticalSlackLimitProperty);
            _dateStringFormat = (string)this.GetValue(DateStringFormatProperty);
            _daysPerMonth = (int)this.GetValue(DaysPerMonthProperty);
            _defaultFinishTime = (TimeSpan)this.GetValue(DefaultFinishTimeProperty);
            _defaultStartTime = (TimeSpan)this.GetValue(DefaultStartTimeProperty);
            _durationFormat = (ProjectDurationFormat)this.GetValue(DurationFormatProperty);
            _durationStringFormat = (string)this.GetValue(DurationStringFormatProperty);
            // The cast is to the nullable type, so the registered default of null passes through
            // without an exception.
            _firstDayOfWeek = (DayOfWeek?)this.GetValue(FirstDayOfWeekProperty);
            _minutesPerDay = (int)this.GetValue(MinutesPerDayProperty);
            _minutesPerWeek = (int)this.GetValue(MinutesPerWeekProperty);
            _newTasksAreEstimated = (bool)this.GetValue(NewTasksAreEstimatedProperty);
            _newTasksAreManual = (bool)this.GetValue(NewTasksAreManualProperty);
            _isRootTaskVisible = (bool)this.GetValue(IsRootTaskVisibleProperty);
            // This is the last field seeded. A new property with a backing field must be added
            // here too, or it starts at the C# default until its first change.
            _shouldUpdateManualTasksWhenEditingLinks = (bool)this.GetValue(ShouldUpdateManualTasksWhenEditingLinksProperty);
        }
        #endregion

        /// <summary>
        /// Gets or sets what the default action taken when actual the task values have been lost is .
        /// </summary>
        /// <value>The actual values lost default action.</value>
        public ActualValuesLostWarningAction ActualValuesLostDefaultAction
        {
            // This property has no backing field and no change callback. Each read goes through
            // GetValue, and setting it raises no NotifyPropertyChanged from this class.
            get { return (ActualValuesLostWarningAction)this.GetValue(ActualValuesLostDefaultActionProperty); }
            set { this.SetValue(ActualValuesLostDefaultActionProperty, value); }
        }

        #region AlwaysHonorTaskConstraintDates

        /// <summary>
        /// The property is registered with ProjectSettings as its owner, so d is the
        /// ProjectSettings instance whose value changed and the cast holds.
        /// </summary>
        private static void OnAlwaysHonorTaskConstraintDatesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectSettings settings = (ProjectSettings)d;
            // The field is assigned before NotifyPropertyChanged, so a listener that reads
            // AlwaysHonorTaskConstraintDates from the notification already sees the new value.
            // Every callback in this class keeps this order.
            settings._alwaysHonorTaskConstraintDates = (bool)e.NewValue;
            settings.NotifyPropertyChanged(e);
        }

        /// <summary>
        /// Gets or sets a value indicating whether a manually scheduled task should always be scheduled by honoring any defined start and finish dates.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if the task start and finish dates should be honored; otherwise, <c>false</c>. The default is <c>true</c>.
        /// </value>
        public bool AlwaysHonorTaskConstraintDates
        {
            // The getter returns the cached field and the setter goes through SetValue. The
            // registered callback then keeps the field in sync and notifies listeners. The same
            // pairing is used by every property that has a backing field.
            get { return _alwaysHonorTaskConstraintDates; }
            set { this.SetValue(AlwaysHonorTaskConstraintDatesProperty, value); }
        }

        #endregion // AlwaysHonorTaskConstraintDates

        #region AutoAddNewResources

        /// <summary>
        /// AutoAddNewResources defaults to true through its registered metadata. The constructor
        /// copies that value into _autoAddNewResources.
        /// </summary>
        private static void OnAutoAddNewResourcesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectSettings settings = (ProjectSettings)d;
            // The field is written before the notification, as in every other callback here.
            settings._autoAddNewResources = (bool)e.NewValue;
            settings.NotifyPropertyChanged(e);
        }

        /// <summary>
        /// Gets or sets the flag indicating if the new resources should be automatically added to the proejct model.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if the new resources are to be added automatically; <c>false</c> otherwise. The default value is <c>true</c>.
        /// </value>
        /// <remarks>The represents the scenario where the task resource assignment is specified by the resource name.
        /// If this setting is true and a new resource with the name specified by the task is encountered, the new resource
        /// will be added automatically to the project. If this setting is true, and the relevant
        /// <see cref="ProjectGridSettingsBase.IsMultipleResourceAssignmentColumnVisible"/> and <see cref="ProjectGridSettingsBase.IsResourceAssignmentColumnVisible"/>
        /// properties are false, or false otherwise, the <see cref="MissingResourceDefaultAction"/> property determines the final task resource assignment behavior.</remarks>
        public bool AutoAddNewResources
        {
            get { return _autoAddNewResources; }
            // The setter must go through SetValue rather than the field, so the callback runs and
            // listeners are notified.
            set { this.SetValue(AutoAddNewResourcesProperty, value); }
        }
        #endregion

        /// <summary>
        /// Gets or sets the default action taken when the task constraint is changed in a manner that conflicts with task constraints.
        /// </summary>
        /// <value>The change constraint type default action.</value>
        public ProjectTaskConstraintWarningAction ChangeConstraintTypeDefaultAction
        {
            // The warning-action properties below follow the same style. They read through
            // GetValue every time and have no callback, so no change notification comes from this
            // class when they are set.
            get { return (ProjectTaskConstraintWarningAction)this.GetValue(ChangeConstraintTypeDefaultActionProperty); }
            set { this.SetValue(ChangeConstraintTypeDefaultActionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default action taken when a constraint conflict with a subtask constraint is detected.
        /// </summary>
        /// <value>The constraint conflicts with subtask constraint default action.</value>
        public ProjectTaskConstraintWarningAction ConstraintConflictsWithSubtaskConstraintDefaultAction
        {
            get { return (ProjectTaskConstraintWarningAction)this.GetValue(ConstraintConflictsWithSubtaskConstraintDefaultActionProperty); }
            set { this.SetValue(ConstraintConflictsWithSubtaskConstraintDefaultActionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default action taken when a constraint or dependency cannot be enforced on a task.
        /// </summary>
        /// <value>The constraint or dependency cannot be enforced default action.</value>
        public ProjectTaskWarningAction ConstraintOrDependencyCannotBeEnforcedDefaultAction
        {
            get { return (ProjectTaskWarningAction)this.GetValue(ConstraintOrDependencyCannotBeEnforcedDefaultActionProperty); }
            set { this.SetValue(ConstraintOrDependencyCannotBeEnforcedDefaultActionProperty, value); }
        }

        #region CriticalSlackLimit

        /// <summary>
        /// A negative limit causes an ArgumentOutOfRangeException inside the callback. The field
        /// and listeners then keep the previous limit.
        /// </summary>
        private static void OnCriticalSlackLimitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectSettings settings = (ProjectSettings)d;
            int value = (int)e.NewValue;

            // Only negative values are rejected, so zero is accepted and means no slack is
            // tolerated. The check runs before the field is written, so _criticalSlackLimit never
            // holds a negative value and no notification is sent for one.
            if (value < 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            settings._criticalSlackLimit = value;
            settings.NotifyPropertyChanged(e);
        }

        /// <summary>
        /// Gets or sets the critical slack limit for calculating the critical task path.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// 	The critical path is calculated by tracing through the project task dependency links and calculating
        /// 	the finish date of the project. The task dependency chain that determines the project finish date
        /// 	is the critical project path. Tasks that cannot be delayed without changing the project finish date
        /// 	are critical tasks. All tasks that have the same latest finish date as the project have zero slack time,
        /// 	and are critical tasks as well. If this property is set to zero, only those
        /// 	tasks with zero slack are considered critical. The slack of a task is the difference between the
        /// 	early finish date of the task and the late finish date of the task. The slack may be positive, zero or negative.
        /// 	A positive slack means that the task may be delayed by some amount of time before it becomes critical.
        /// 	A negative slack indicates that the task finish date is delayed past its late finish date, usually because of a
        /// 	project finish date constraint. The <see cref="CriticalSlackLimit"/> setting allows you to be able to set the allowable
        /// 	threshold of acceptable slack in the calculations of critical tasks and the critical path.
        /// </para>
        /// </remarks>
        /// <value>The critical slack limit. The default is 0.</value>
        public int CriticalSlackLimit
        {
            get { return _criticalSlackLimit; }
            set { this.SetValue(CriticalSlackLimitProperty, value); }
        }

        #endregion

        #region DateStringFormat

        /// <summary>
        /// No check is made on the format string, so null or any text is stored and forwarded to
        /// listeners unchanged.
        /// </summary>
        private static void OnDateStringFormatChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectSettings settings = (ProjectSettings)d;
            settings._dateStringFormat = (string)e.NewValue;
            settings.NotifyPropertyChanged(e);
        }

        /// <summary>
        /// Gets or sets a format string for dates represented as strings.
        /// </summary>
        /// <value>The date string format. The default value is <c>g</c>.</value>
        public string DateStringFormat
        {
            // This returns whatever was last set, including null. The registered default is "g".
            get { return _dateStringFormat; }
            set { this.SetValue(DateStringFormatProperty, value); }
        }

        #endregion // DateStringFormat

        #region DaysPerMonth

        /// <summary>
        /// DaysPerMonth is combined with the minute settings when durations are converted. With the
        /// defaults, one month is 20 days × 480 minutes = 9600 minutes.
        /// </summary>
        private static void OnDaysPerMonthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectSettings settings = (ProjectSettings)d;
            int value = (int)e.NewValue;

            // Zero is accepted and only negative values throw. Because the throw comes before the
            // assignment, _daysPerMonth keeps its previous value.
            if (value < 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            settings._daysPerMonth = value;

            settings.NotifyPropertyChanged(e);
        }

        /// <summary>
        /// Gets or sets the number of days per month as defined by the project calendar.
        /// </summary>
        /// <remarks>
        ///   This property is used to convert task durations back and forth between minutes, days and months.
        /// </remarks>
        /// <value>The number of days in a month. The default is 20.</value>
        public int DaysPerMonth
        {
            get { return _daysPerMonth; }
            set { this.SetValue(DaysPerMonthProperty, value); }
        }
        #endregion

        /// <summary>
        /// Gets or sets the default action taken when an attempt is made to delete the root task.
        /// </summary>
        /// <value>The action.</value>
        public ProjectTaskWarningAction DeleteRootTaskDefaultAction
        {
            get { return (ProjectTaskWarningAction)this.GetValue(DeleteRootTaskDefaultActionProperty); }
            set { this.SetValue(DeleteRootTaskDefaultActionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default action taken when an attempt is made to delete summary tasks.
        /// </summary>
        /// <value>The action.</value>
        public ProjectTaskWarningAction DeleteSummaryTaskDefaultAction
        {
            get { return (ProjectTaskWarningAction)this.GetValue(DeleteSummaryTaskDefaultActionProperty); }
            set { this.SetValue(DeleteSummaryTaskDefaultActionProperty, value); }
        }

        #region DefaultFinishTime

        /// <summary>
        /// With the defaults, 8:00 to 17:00 spans 540 minutes, while MinutesPerDay defaults to 480.
        /// The two settings are held independently.
        /// </summary>
        private static void OnDefaultFinishTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectSettings settings = (ProjectSettings)d;
            TimeSpan value = (TimeSpan)e.NewValue;
            // The time is validated before it is stored. If ValidateTimeOfDay throws,
            // _defaultFinishTime and listeners keep the previous finish time. Start and finish are
            // each checked on their own and are not compared with each other.
            ProjectUtilities.ValidateTimeOfDay(value);

            settings._defaultFinishTime = value;
            settings.NotifyPropertyChanged(e);
        }

        /// <summary>
        /// Gets or sets the default time that work for each day ends in the project.
        /// </summary>
        /// <remarks>This value must be a valid <see cref="TimeSpan"/> representing a positive time of day that is less than <see cref="System.TimeSpan"/>.TotalHours = 24.0.</remarks>
        /// <value>The default finish time. The default is 17:00.</value>
        public TimeSpan DefaultFinishTime
        {
            get { return _defaultFinishTime; }
            set { this.SetValue(DefaultFinishTimeProperty, value); }
        }

        #endregion

        #region DefaultStartTime

        /// <summary>
        /// DefaultStartTime is validated the same way as DefaultFinishTime. No rule here requires
        /// the start to come before the finish.
        /// </summary>
        private static void OnDefaultStartTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectSettings settings = (ProjectSettings)d;
            TimeSpan value = (TimeSpan)e.NewValue;
            // The same check as for the finish time is applied. It runs before the assignment, so
            // a rejected start time never reaches _defaultStartTime or the notification.
            ProjectUtilities.ValidateTimeOfDay(value);

            settings._defaultStartTime = value;
            settings.NotifyPropertyChanged(e);
        }

        /// <summary>
        /// Gets or sets the default time that work for each day starts in the project.
        /// </summary>
        /// <remarks>This value must be a valid <see cref="TimeSpan"/> representing a positive time of day that is less than <see cref="System.TimeSpan"/>.TotalHours = 24.0.</remarks>
        /// <value>The default start time. The default is 8:00.</value>
        public TimeSpan DefaultStartTime
        {
            get { return _defaultStartTime; }
            set { this.SetValue(DefaultStartTimeProperty, value); }
        }

        #endregion

        /// <summary>
        /// Gets or sets the default action taken when a circular task dependency is detected.
        /// </summary>
        /// <value>The action.</value>
        public DependencyCircularityDetectedAction DependencyCircularityDetectedDefaultAction
        {
            get { return (DependencyCircularityDetectedAction)this.GetValue(DependencyCircularityDetectedDefaultActionProperty); }
            set { this.SetValue(DependencyCircularityDetectedDefaultActionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default action taken when a circular task dependency is detected after a task has been reparented.
        /// </summary>
        /// <value>The action.</value>
        public DependencyCircularityDetectedAction DependencyCircularityDetectedWhenTaskReparentedDefaultAction
        {
            get { return (DependencyCircularityDetectedAction)this.GetValue(DependencyCircularityDetectedWhenTaskReparentedDefaultActionProperty); }
            set { this.SetValue(DependencyCircularityDetectedWhenTaskReparentedDefaultActionProperty, value); }
        }

        #region DurationFormat

        /// <summary>
        /// Any ProjectDurationFormat value that reaches the callback is cached. No range check is
        /// made on the enum.
        /// </summary>
        private static void OnDurationFormatChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectSettings settings = (ProjectSettings)d;
            settings._durationFormat = (ProjectDurationFormat)e.NewValue;
            settings.NotifyPropertyChanged(e);
        }

        /// <summary>
        /// Gets or sets the duration format which determines how task duration data will be represented.
        /// </summary>
        /// <value>The duration format. The default is <see cref="ProjectDurationFormat.Days"/>.</value>
        public ProjectDurationFormat DurationFormat
        {
            get { return _durationFormat; }
            set { this.SetValue(DurationFormatProperty, value); }
        }

        #endregion

        #region DurationStringFormat

        /// <summary>
        /// Like DateStringFormat, the duration format string is stored without validation. The
        /// default is "0.##".
        /// </summary>
        private static void OnDurationStringFormatChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectSettings settings = (ProjectSettings)d;
            settings._durationStringFormat = (string)e.NewValue;
            settings.NotifyPropertyChanged(e);
        }

        /// <summary>
        /// Gets or sets a format string for task durations represented as strings.
        /// </summary>
        /// <value>The duration string format. The default value is <c>0.##</c>.</value>
        public string DurationStringFormat
        {
            get { return _durationStringFormat; }
            set { this.SetValue(DurationStringFormatProperty, value); }
        }

        #endregion // DurationStringFormat

        #region FirstDayOfWeek

        private static void OnFirstDayOfWeekChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectSettings settings = (ProjectSettings)d;
            // A null new value is stored as is, because the cast targets DayOfWeek?.
            settings._firstDayOfWeek = (DayOfWeek?)e.NewValue;
            settings.NotifyPropertyChanged(e);
        }

        /// <summary>
        /// Gets or sets first day of the work week.
        /// </summary>
        /// <remarks>
        ///   This setting is donly used when displaying tasks in a grid or a chart. It does not affect the operations done on the backend.
        /// </remarks>
        /// <value>The value of the <see cref="DayOfWeek"/> representing the first day of the work week.</value>
        public DayOfWeek? FirstDayOfWeek
        {
            get { return _firstDayOfWeek; }
            set { this.SetValue(FirstDayOfWeekProperty, value); }
        }
        #endregion // FirstDayOfWeek

        #region IsRootTaskVisible

        /// <summary>
        /// IsRootTaskVisible defaults to false, so the constructor reads FalseBox from the
        /// registered metadata.
        /// </summary>
        private static void OnIsRootTaskVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectSettings settings = (ProjectSettings)d;
            settings._isRootTaskVisible = (bool)e.NewValue;
            settings.NotifyPropertyChanged(e);
        }

        /// <summary>
        /// Gets or sets a flag indicating if the root task should be displayed.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if the task is visible; otherwise, <c>false</c>. The default is <c>false</c>.
        /// </value>
        public bool IsRootTaskVisible
        {
            get { return _isRootTaskVisible; }
            set { this.SetValue(IsRootTaskVisibleProperty, value); }
        }
        #endregion // IsRootTaskVisible

        #region MinutesPerDay

        /// <summary>
        /// MinutesPerDay is one working day in minutes. The default 480 is 8 hours, so with
        /// defaults a 3-day duration is 3 × 480 = 1440 minutes.
        /// </summary>
        private static void OnMinutesPerDayChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectSettings settings = (ProjectSettings)d;
            int value = (int)e.NewValue;

            // Zero is accepted and only negative values are rejected. The throw comes before the
            // field is written, so no notification is raised for a negative value.
            if (value < 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            settings._minutesPerDay = value;
            settings.NotifyPropertyChanged(e);
        }

        /// <summary>
        /// Gets or sets the number of minutes per day as defined by the project calendar.
        /// </summary>
        /// <remarks>
        ///   This property is used to convert the task durations back and forth between minutes, days and weeks.
        /// </remarks>
        /// <value>The number of minutes in a day. The default is 480.</value>
        public int MinutesPerDay
        {
            get { return _minutesPerDay; }
            set { this.SetValue(MinutesPerDayProperty, value); }
        }
        #endregion

        #region MinutesPerWeek

        /// <summary>
        /// MinutesPerWeek is one working week in minutes. The default 2400 equals 5 days × 480
        /// minutes. Nothing here keeps it consistent with MinutesPerDay, so changing one leaves the
        /// other unchanged.
        /// </summary>
        private static void OnMinutesPerWeekChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectSettings settings = (ProjectSettings)d;
            int value = (int)e.NewValue;

            // As with MinutesPerDay, zero passes and a negative value throws before
            // _minutesPerWeek or any listener sees it.
            if (value < 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            settings._minutesPerWeek = value;
            settings.NotifyPropertyChanged(e);
        }

        /// <summary>
        /// Gets or sets the number of minutes per week as defined by the project calendar.
        /// </summary>
        /// <remarks>
        ///   This property is used to convert the task durations back and forth between minutes, days and weeks.
        /// </remarks>
        /// <value>The minutes per week. The default is 2400.</value>
        public int MinutesPerWeek
        {
            get { return _minutesPerWeek; }
            set { this.SetValue(MinutesPerWeekProperty, value); }
        }
        #endregion
        #region MissingResourceDefaultAction
        /// <summary>
        /// Gets or sets the default action taken when the specified task resource is missing in the project model.
        /// </summary>
        /// <value>The missing resource default action.</value>
        public MissingResourceWarningAction MissingResourceDefaultAction
        {
            // MissingResourceDefaultAction has no change callback and defaults to ThrowException.
            // The AutoAddNewResources remarks describe when this action decides the outcome.
            get { return (MissingResourceWarningAction)this.GetValue(MissingResourceDefaultActionProperty); }
            set { this.SetValue(MissingResourceDefaultActionProperty, value); }
        }
        #endregion

        #region NewTasksAreEstimated

        /// <summary>
        /// NewTasksAreEstimated is registered with TrueBox, so the cached value starts as true once
        /// the constructor has run.
        /// </summary>
        private static void OnNewTasksAreEstimatedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectSettings settings = (ProjectSettings)d;
            settings._newTasksAreEstimated = (bool)e.NewValue;
            settings.NotifyPropertyChanged(e);
        }

        /// <summary>
        /// Gets or sets a flag determining if newly created tasks have the <see cref="Task.IsEstimated"/> property set to true.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if the new tasks are estimated; otherwise, <c>false</c>.
        /// </value>
        public bool NewTasksAreEstimated
        {
            get { return _newTasksAreEstimated; }
            set { this.SetValue(NewTasksAreEstimatedProperty, value); }
        }
        #endregion

        #region NewTasksAreManual

        /// <summary>
        /// NewTasksAreManual is also registered with TrueBox, so new tasks are manual unless this
        /// is set to false.
        /// </summary>
        private static void OnNewTasksAreManualChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectSettings settings = (ProjectSettings)d;
            settings._newTasksAreManual = (bool)e.NewValue;
            settings.NotifyPropertyChanged(e);
        }

        /// <summary>
        /// Gets or sets a flag determining if newly created tasks have the <see cref="Task.IsManual"/> property set to true.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if the new tasks are manual; otherwise, <c>false</c>.
        /// </value>
        public bool NewTasksAreManual
        {
            get { return _newTasksAreManual; }
            set { this.SetValue(NewTasksAreManualProperty, value); }
        }
        #endregion

        /// <summary>
        /// Gets or sets the default action taken when a task constraint conflicts with a subtask constraint.
        /// </summary>
        /// <value>The action.</value>
        public ProjectTaskConstraintWarningAction PossibleFutureConflictDefaultAction
        {
            // PossibleFutureConflictDefaultAction is read through GetValue with no backing field
            // or change notification here. Its default is ModifyConstraint.
            get { return (ProjectTaskConstraintWarningAction)this.GetValue(PossibleFutureConflictDefaultActionProperty); }
            set { this.SetValue(PossibleFutureConflictDefaultActionProperty, value); }
        }

        #region ShouldCalculateAfterEachEdit
        /// <summary>
        /// Listeners are told about the change through NotifyPropertyChanged. Any recalculation
        /// that the flag controls happens outside this class.
        /// </summary>
        private static void OnShouldCalculateAfterEachEditChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectSettings settings = (ProjectSettings)d;
            settings._shouldCalculateAfterEachEdit = (bool)e.NewValue;
            settings.NotifyPropertyChanged(e);
        }

        /// <summary>
        /// Gets or sets a value indicating whether after each edit the project is recalculated.
        /// </summary>
        /// <remarks>
        /// The recalculation of the project involves recalculating the project including all timings, resource assignments, critical path, etc.
        /// Use this setting if regular recalculations of your project are not needed, and may be costly for real time action response.
        /// If this setting is set to <c>false</c> take care to recalculate the project manually by calling the <see cref="ProjectModel.CalculateProject"/> method to make sure that the results are consistent.
        /// </remarks>
        /// <value>
        /// 	<c>true</c> if the project will be recalculated after each edit; otherwise, <c>false</c>. The default is <c>true</c>.
        /// </value>
        public bool ShouldCalculateAfterEachEdit
        {
            get { return _shouldCalculateAfterEachEdit; }
            set { this.SetValue(ShouldCalculateAfterEachEditProperty, value); }
        }
        #endregion

        #region ShouldCalculateMultipleCriticalPaths

        /// <summary>
        /// Only the flag is cached and announced here. Whether multiple critical paths are traced
        /// is decided where the flag is read.
        /// </summary>
        private static void OnShouldCalculateMultipleCriticalPathsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectSettings settings = (ProjectSettings)d;
            settings._shouldCalculateMultipleCriticalPaths = (bool)e.NewValue;
            settings.NotifyPropertyChanged(e);
        }

        /// <summary>
        /// Gets or sets a value indicating whether multiple critical paths should be calculated for the project.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if multiple critical paths should be calculated; otherwise, <c>false</c>. The default value is <c>false</c>.
        /// </value>
        /// <remarks>
        /// <para class="body">
        /// 	If this property is set to <c>true</c> the project model will trace down every task dependency chain to determine the
        /// 	corresponding critical paths. Enabling multiple critical paths on a large project will cause a significant delay in calculations. In some cases, when
        /// 	the number of critical paths is extremely large, the exception will be thrown. Enabling multiple critical paths should be avoided on projects
        /// 	with a few hundred or more tasks.
        /// </para>
        /// </remarks>
        public bool ShouldCalculateMultipleCriticalPaths
        {
            get { return _shouldCalculateMultipleCriticalPaths; }
            set { this.SetValue(ShouldCalculateMultipleCriticalPathsProperty, value); }
        }
        #endregion

        #region ShouldUpdateManualTasksWhenEditingLinks

        /// <summary>
        /// ShouldUpdateManualTasksWhenEditingLinks follows the same pattern as the other flags:
        /// cache the new value, then notify.
        /// </summary>
        private static void OnShouldUpdateManualTasksWhenEditingLinksChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectSettings settings = (ProjectSettings)d;
            settings._shouldUpdateManualTasksWhenEditingLinks = (bool)e.NewValue;
            settings.NotifyPropertyChanged(e);
        }

        /// <summary>
        /// Gets or sets a value indicating if manual tasks should be updated when their date changes due to a task links.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if manual tasks should be updated when their date changes due to a task link; otherwise, <c>false</c>. The default is <c>true</c>.
        /// </value>
        public bool ShouldUpdateManualTasksWhenEditingLinks
        {
            get { return _shouldUpdateManualTasksWhenEditingLinks; }
            set { this.SetValue(ShouldUpdateManualTasksWhenEditingLinksProperty, value); }
        }
        #endregion

        /// <summary>
        /// Gets or sets the default action taken when the task's finish date is moved to a non-working day.
        /// </summary>
        /// <value>The task finish moved to non working day default action.</value>
        public ProjectTaskInNonWorkingDayWarningAction TaskFinishMovedToNonWorkingDayDefaultAction
        {
            // TaskFinishMovedToNonWorkingDayDefaultAction has no change callback. Its registered
            // default is MoveToWorkingDay.
            get { return (ProjectTaskInNonWorkingDayWarningAction)this.GetValue(TaskFinishMovedToNonWorkingDayDefaultActionProperty); }
            set { this.SetValue(TaskFinishMovedToNonWorkingDayDefaultActionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default action taken when tasks are moved past the project end date.
        /// </summary>
        /// <value>The task moved after project end default action.</value>
        public ProjectTaskWarningAction TaskMovedAfterProjectFinishDefaultAction
        {
            // TaskMovedAfterProjectFinishDefaultAction defaults to Continue and is read through
            // GetValue on each access.
            get { return (ProjectTaskWarningAction)this.GetValue(TaskMovedAfterProjectFinishDefaultActionProperty); }
            set { this.SetValue(TaskMovedAfterProjectFinishDefaultActionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default action taken when tasks are moved before the project start date.
        /// </summary>
        /// <value>The task moved before project start default action.</value>
        public ProjectTaskWarningAction TaskMovedBeforeProjectStartDefaultAction
        {
            get { return (ProjectTaskWarningAction)this.GetValue(TaskMovedBeforeProjectStartDefaultActionProperty); }
            set { this.SetValue(TaskMovedBeforeProjectStartDefaultActionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default action taken when the task's start date is moved to a non-working day.
        /// </summary>
        /// <value>The task start moved to non working day default action.</value>
        public ProjectTaskInNonWorkingDayWarningAction TaskStartMovedToNonWorkingDayDefaultAction
        {
            get { return (ProjectTaskInNonWorkingDayWarningAction)this.GetValue(TaskStartMovedToNonWorkingDayDefaultActionProperty); }
            set { this.SetValue(TaskStartMovedToNonWorkingDayDefaultActionProperty, value); }
        }

        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="ActualValuesLostDefaultAction"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ActualValuesLostDefaultActionProperty = DependencyPropertyUtilities.Register("ActualValuesLostDefaultAction",
            typeof(ActualValuesLostWarningAction), typeof(ProjectSettings),
            DependencyPropertyUtilities.CreateMetadata(ActualValuesLostWarningAction.Allow));

        /// <summary>
        /// Identifies the <see cref="AlwaysHonorTaskConstraintDates"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AlwaysHonorTaskConstraintDatesProperty =
            DependencyPropertyUtilities.Register("AlwaysHonorTaskConstraintDates",
            typeof(bool), typeof(ProjectSettings),
            DependencyPropertyUtilities.CreateMetadata(KnownBoxes.TrueBox, OnAlwaysHonorTaskConstraintDatesChanged));

        /// <summary>
        /// Identifies the <see cref="AutoAddNewResources"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoAddNewResourcesProperty =
            DependencyPropertyUtilities.Register("AutoAddNewResources",
            typeof(bool), typeof(ProjectSettings),
            DependencyPropertyUtilities.CreateMetadata(KnownBoxes.TrueBox, OnAutoAddNewResourcesChanged));

        /// <summary>
        /// Identifies the <see cref="ChangeConstraintTypeDefaultAction"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ChangeConstraintTypeDefaultActionProperty =
            DependencyPropertyUtilities.Register("ChangeConstraintTypeDefaultAction",
            typeof(ProjectTaskConstraintWarningAction), typeof(ProjectSettings),
            DependencyPropertyUtilities.CreateMetadata(ProjectTaskConstraintWarningAction.ModifyConstraint));

        /// <summary>
        /// Identifies the <see cref="ConstraintConflictsWithSubtaskConstraintDefaultAction"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ConstraintConflictsWithSubtaskConstraintDefaultActionProperty =
            DependencyPropertyUtilities.Register("ConstraintConflictsWithSubtaskConstraintDefaultAction",
            typeof(ProjectTaskConstraintWarningAction), typeof(ProjectSettings),
            DependencyPropertyUtilities.CreateMetadata(ProjectTaskConstraintWarningAction.ModifyConstraint));

        /// <summary>
        /// Identifies the <see cref="ConstraintOrDependencyCannotBeEnforcedDefaultAction"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ConstraintOrDependencyCannotBeEnforcedDefaultActionProperty =
            DependencyPropertyUtilities.Register("ConstraintOrDependencyCannotBeEnforcedDefaultAction",
            typeof(ProjectTaskWarningAction), typeof(ProjectSettings),
            DependencyPropertyUtilities.CreateMetadata(ProjectTaskWarningAction.Continue));

        /// <summary>
        /// Identifies the <see cref="CriticalSlackLimit"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CriticalSlackLimitProperty =
            DependencyPropertyUtilities.Register("CriticalSlackLimit",
            typeof(int), typeof(ProjectSettings),
            DependencyPropertyUtilities.CreateMetadata(0, OnCriticalSlackLimitChanged));

        /// <summary>
        /// Identifies the <see cref="DateStringFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DateStringFormatProperty =
            DependencyPropertyUtilities.Register("DateStringFormat",
            typeof(string), typeof(ProjectSettings),
            DependencyPropertyUtilities.CreateMetadata("g", OnDateStringFormatChanged));

        /// <summary>
        /// Identifies the <see cref="DaysPerMonth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DaysPerMonthProperty =
            DependencyPropertyUtilities.Register("DaysPerMonth",
            typeof(int), typeof(ProjectSettings),
            DependencyPropertyUtilities.CreateMetadata(20, OnDaysPerMonthChanged));

        /// <summary>
        /// Identifies the <see cref="DeleteRootTaskDefaultAction"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DeleteRootTaskDefaultActionProperty =
            DependencyPropertyUtilities.Register("DeleteRootTaskDefaultAction",
            typeof(ProjectTaskWarningAction), typeof(ProjectSettings),
            DependencyPropertyUtilities.CreateMetadata(ProjectTaskWarningAction.Continue));

        /// <summary>
        /// Identifies the <see cref="DeleteSummaryTaskDefaultAction"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DeleteSummaryTaskDefaultActionProperty =
            DependencyPropertyUtilities.Register("DeleteSummaryTaskDefaultAction",
            typeof(ProjectTaskWarningAction), typeof(ProjectSettings),
            DependencyPropertyUtilities.CreateMetadata(ProjectTaskWarningAction.Continue));

        /// <summary>
        /// Identifies the <see cref="DefaultFinishTime"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultFinishTimeProperty =
            DependencyPropertyUtilities.Register("DefaultFinishTime",
            typeof(TimeSpan), typeof(ProjectSettings),
            DependencyPropertyUtilities.CreateMetadata(TimeSpan.FromHours(17), OnDefaultFinishTimeChanged));

        /// <summary>
        /// Identifies the <see cref="DefaultStartTime"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultStartTimeProperty =
            DependencyPropertyUtilities.Register("DefaultStartTime",
            typeof(TimeSpan), typeof(ProjectSettings),
            DependencyPropertyUtilities.CreateMetadata(TimeSpan.FromHours(8), OnDefaultStartTimeChanged));

        /// <summary>
        /// Identifies the <see cref="DependencyCircularityDetectedDefaultAction"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DependencyCircularityDetectedDefaultActionProperty =
            DependencyPropertyUtilities.Register("DependencyCircularityDetectedDefaultAction",
            typeof(DependencyCircularityDetectedAction), typeof(ProjectSettings),
            DependencyPropertyUtilities.CreateMetadata(DependencyCircularityDetectedAction.ThrowException));

        /// <summary>
        /// Identifies the <see cref="DependencyCircularityDetectedWhenTaskReparentedDefaultAction"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DependencyCircularityDetectedWhenTaskReparentedDefaultActionProperty =
            DependencyPropertyUtilities.Register("DependencyCircularityDetectedWhenTaskReparentedDefaultAction",
            typeof(DependencyCircularityDetectedAction), typeof(ProjectSettings),
            DependencyPropertyUtilities.CreateMetadata(DependencyCircularityDetectedAction.RemoveDependency));

        /// <summary>
        /// Identifies the <see cref="DurationFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DurationFormatProperty =
            DependencyPropertyUtilities.Register("DurationFormat",
            typeof(ProjectDurationFormat), typeof(ProjectSettings),
            DependencyPropertyUtilities.CreateMetadata(ProjectDurationFormat.Days, OnDurationFormatChanged));

        /// <summary>
        /// Identifies the <see cref="DurationStringFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DurationStringFormatProperty =
            DependencyPropertyUtilities.Register("DurationStringFormat",
            typeof(string), typeof(ProjectSettings),
            DependencyPropertyUtilities.CreateMetadata("0.##", OnDurationStringFormatChanged));

        /// <summary>
        /// Identifies the <see cref="FirstDayOfWeek"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FirstDayOfWeekProperty = 
            DependencyPropertyUtilities.Register("FirstDayOfWeek",
            typeof(DayOfWeek?), typeof(ProjectSettings),
            DependencyPropertyUtilities.CreateMetadata(null, OnFirstDayOfWeekChanged));

        #region IsRootTaskVisibleProperty

        /// <summary>
        /// Identifies the <see cref="IsRootTaskVisible"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsRootTaskVisibleProperty =
            DependencyPropertyUtilities.Register("IsRootTaskVisible",
             typeof(bool), typeof(ProjectSettings),
             DependencyPropertyUtilities.CreateMetadata(KnownBoxes.FalseBox, OnIsRootTaskVisibleChanged));
        #endregion // IsRootTaskVisibleProperty

        /// <summary>
        /// Identifies the <see cref="MinutesPerDay"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinutesPerDayProperty =
            DependencyPropertyUtilities.Register("MinutesPerDay",
             typeof(int), typeof(ProjectSettings),
             DependencyPropertyUtilities.CreateMetadata(480, OnMinutesPerDayChanged));

        /// <summary>
        /// Identifies the <see cref="MinutesPerWeek"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinutesPerWeekProperty =
            DependencyPropertyUtilities.Register("MinutesPerWeek",
             typeof(int), typeof(ProjectSettings),
             DependencyPropertyUtilities.CreateMetadata(2400, OnMinutesPerWeekChanged));

        /// <summary>
        /// Identifies the <see cref="MissingResourceDefaultAction"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MissingResourceDefaultActionProperty =
            DependencyPropertyUtilities.Register("MissingResourceDefaultAction",
            typeof(MissingResourceWarningAction), typeof(ProjectSettings),
            DependencyPropertyUtilities.CreateMetadata(MissingResourceWarningAction.ThrowException));

        /// <summary>
        /// Identifies the <see cref="NewTasksAreEstimated"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NewTasksAreEstimatedProperty =
            DependencyPropertyUtilities.Register("NewTasksAreEstimated",
            typeof(bool), typeof(ProjectSettings),
            DependencyPropertyUtilities.CreateMetadata(KnownBoxes.TrueBox, OnNewTasksAreEstimatedChanged));

        /// <summary>
        /// Identifies the <see cref="NewTasksAreManual"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NewTasksAreManualProperty =
            DependencyPropertyUtilities.Register("NewTasksAreManual",
            typeof(bool), typeof(ProjectSettings),
            DependencyPropertyUtilities.CreateMetadata(KnownBoxes.TrueBox, OnNewTasksAreManualChanged));

        /// <summary>
        /// Identifies the <see cref="PossibleFutureConflictDefaultAction"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PossibleFutureConflictDefaultActionProperty =
            DependencyPropertyUtilities.Register("PossibleFutureConflictDefaultAction",
            typeof(ProjectTaskConstraintWarningAction), typeof(ProjectSettings),
            DependencyPropertyUtilities.CreateMetadata(ProjectTaskConstraintWarningAction.ModifyConstraint));

        #region ShouldCalculateAfterEachEdit

        /// <summary>
        /// Identifies the <see cref="ShouldCalculateAfterEachEdit"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShouldCalculateAfterEachEditProperty =
            DependencyPropertyUtilities.Register("ShouldCalculateAfterEachEdit",
       typeof(bool), typeof(ProjectSettings),
       DependencyPropertyUtilities.CreateMetadata(KnownBoxes.TrueBox, OnShouldCalculateAfterEachEditChanged));
        #endregion // ShouldCalculateAfterEachEdit

        #region ShouldCalculateMultipleCriticalPaths

        /// <summary>
        /// Identifies the <see cref="ShouldCalculateMultipleCriticalPaths"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShouldCalculateMultipleCriticalPathsProperty =
            DependencyPropertyUtilities.Register("ShouldCalculateMultipleCriticalPaths",
            typeof(bool), typeof(ProjectSettings),
            DependencyPropertyUtilities.CreateMetadata(KnownBoxes.FalseBox, OnShouldCalculateMultipleCriticalPathsChanged));
        #endregion

        #region ShouldUpdateManualTasksWhenEditingLinks

        /// <summary>
        /// Identifies the <see cref="ShouldUpdateManualTasksWhenEditingLinks"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShouldUpdateManualTasksWhenEditingLinksProperty =
            DependencyPropertyUtilities.Register("ShouldUpdateManualTasksWhenEditingLinks",
            typeof(bool), typeof(ProjectSettings),
            DependencyPropertyUtilities.CreateMetadata(KnownBoxes.TrueBox, OnShouldUpdateManualTasksWhenEditingLinksChanged));
        #endregion

        /// <summary>
        /// Identifies the <see cref="TaskFinishMovedToNonWorkingDayDefaultAction"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TaskFinishMovedToNonWorkingDayDefaultActionProperty =
            DependencyPropertyUtilities.Register("TaskFinishMovedToNonWorkingDayDefaultAction",
            typeof(ProjectTaskInNonWorkingDayWarningAction), typeof(ProjectSettings),
            DependencyPropertyUtilities.CreateMetadata(ProjectTaskInNonWorkingDayWarningAction.MoveToWorkingDay));

        /// <summary>
        /// Identifies the <see cref="TaskMovedAfterProjectFinishDefaultAction"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TaskMovedAfterProjectFinishDefaultActionProperty =
            DependencyPropertyUtilities.Register("TaskMovedAfterProjectFinishDefaultAction",
            typeof(ProjectTaskWarningAction), typeof(ProjectSettings),
            DependencyPropertyUtilities.CreateMetadata(ProjectTaskWarningAction.Continue));

        /// <summary>
        /// Identifies the <see cref="TaskMovedBeforeProjectStartDefaultAction"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TaskMovedBeforeProjectStartDefaultActionProperty =
            DependencyPropertyUtilities.Register("TaskMovedBeforeProjectStartDefaultAction",
            typeof(ProjectTaskWarningAction), typeof(ProjectSettings),
            DependencyPropertyUtilities.CreateMetadata(ProjectTaskWarningAction.Continue));

        /// <summary>
        /// Identifies the <see cref="TaskStartMovedToNonWorkingDayDefaultAction"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TaskStartMovedToNonWorkingDayDefaultActionProperty =
            DependencyPropertyUtilities.Register("TaskStartMovedToNonWorkingDayDefaultAction",
            typeof(ProjectTaskInNonWorkingDayWarningAction), typeof(ProjectSettings),
            DependencyPropertyUtilities.CreateMetadata(ProjectTaskInNonWorkingDayWarningAction.MoveToWorkingDay));

        #endregion
    }
}
