using System.Windows;

namespace Infragistics.Controls.Schedules
{
    /// <summary>
    /// Provides common task settings for tasks in LightweightProject instances.
    /// </summary>
    public class ProjectTaskSettings : ProjectSettingsBase
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectTaskSettings"/> class.
        /// </summary>
        public ProjectTaskSettings()
        {
            // The getters read these cached fields, not the dependency properties. Each field is
            // seeded here with the current value, null by default. Every cached property must be
            // listed, or its getter returns null until the first change.
            _allowDragDeadline = (bool?)this.GetValue(AllowDragDeadlineProperty);
            _allowDragMilestone = (bool?)this.GetValue(AllowDragMilestoneProperty);
            _allowDragPercentComplete = (bool?)this.GetValue(AllowDragPercentCompleteProperty);
            _allowDragSummary = (AllowDragSummaryTask?)this.GetValue(AllowDragSummaryProperty);
            _allowDragTask = (bool?)this.GetValue(AllowDragTaskProperty);
            _allowResizeSummary = (AllowDragSummaryTask?)this.GetValue(AllowResizeSummaryProperty);
            _allowResizeTask = (bool?)this.GetValue(AllowResizeTaskProperty);
        }
        #endregion Constructor

        #region Member Variables

        /// <summary>
        /// These fields mirror their dependency properties. Only the property-changed callbacks
        /// keep them in sync, whatever the source of the value: SetValue, a binding or a style.
        /// </summary>
        private bool? _allowDragDeadline;
        private bool? _allowDragMilestone;
        private bool? _allowDragPercentComplete;
        private AllowDragSummaryTask? _allowDragSummary;
        private bool? _allowDragTask;
        private AllowDragSummaryTask? _allowResizeSummary;
        private bool? _allowResizeTask;

        #endregion Member Variables

        #region Properties

        #region Public Properties

        #region AllowChangeIndentation

        /// <summary>
        /// Identifies the <see cref="AllowChangeIndentation"/> property.
        /// </summary>
        public static readonly DependencyProperty AllowChangeIndentationProperty =
            DependencyPropertyUtilities.Register("AllowChangeIndentation",
                                                 typeof(bool?),
                                                 typeof(ProjectTaskSettings),
                                                 DependencyPropertyUtilities.CreateMetadata(null, 
                                                    OnPropertyChanged));

        /// <summary>
        /// Returns or sets a <see cref="Boolean"/> value to indicate whether tasks can be indented using key commands and pressing the toolbar buttons.
        /// </summary>
        public bool? AllowChangeIndentation
        {
            // AllowChangeIndentation, AllowDelete and AllowInsert are not cached. They read the
            // dependency property directly and use the shared OnPropertyChanged callback.
            set
            {
                this.SetValue(AllowChangeIndentationProperty, value);
            }
            get
            {
                return (bool?)this.GetValue(AllowChangeIndentationProperty);
            }
        }
        #endregion AllowChangeIndentation
        #region AllowDelete

        /// <summary>
        /// Identifies the <see cref="AllowDelete"/> property.
        /// </summary>
        public static readonly DependencyProperty AllowDeleteProperty =
            DependencyPropertyUtilities.Register("AllowDelete",
                                                 typeof(bool?),
                                                 typeof(ProjectTaskSettings),
                                                 DependencyPropertyUtilities.CreateMetadata(null, 
                                                    OnPropertyChanged));

        /// <summary>
        /// Returns or sets a <see cref="Boolean"/> value to indicate whether a task can be deleted using key gestures.
        /// </summary>
        public bool? AllowDelete
        {
            set
            {
                this.SetValue(AllowDeleteProperty, value);
            }
            get
            {
                return (bool?)this.GetValue(AllowDeleteProperty);
            }
        }
        #endregion AllowDelete
        #region AllowDragDeadline

        /// <summary>
        /// Identifies the <see cref="AllowDragDeadline"/> property.
        /// </summary>
        public static readonly DependencyProperty AllowDragDeadlineProperty =
            DependencyPropertyUtilities.Register("AllowDragDeadline",
                                                 typeof(bool?),
                                                 typeof(ProjectTaskSettings),
                                                 DependencyPropertyUtilities.CreateMetadata(null, 
                                                    OnAllowDragDeadlineChanged));

        /// <summary>
        /// The field is written before listeners are notified, so a listener reading
        /// AllowDragDeadline already sees the new value.
        /// </summary>
        private static void OnAllowDragDeadlineChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectTaskSettings that = (ProjectTaskSettings)d;

            // directly assign in case we are called during the ctor
            that._allowDragDeadline = (bool?)e.NewValue;

            OnPropertyChanged(d, e);
        }

        /// <summary>
        /// Returns or sets a <see cref="Boolean"/> value indicating whether tasks can change their deadline in the Gantt chart using drag and drop.
        /// </summary>
        public bool? AllowDragDeadline
        {
            set
            {
                this.SetValue(AllowDragDeadlineProperty, value);
            }
            // Returns the cached value. Null, the registered default, means the setting was not
            // given here.
            get
            {
                return _allowDragDeadline;
            }
        }
        #endregion AllowDragDeadline
        #region AllowDragMilestone

        /// <summary>
        /// Identifies the <see cref="AllowDragMilestone"/> property.
        /// </summary>
        public static readonly DependencyProperty AllowDragMilestoneProperty =
            DependencyPropertyUtilities.Register("AllowDragMilestone",
                                                 typeof(bool?),
                                                 typeof(ProjectTaskSettings),
                                                 DependencyPropertyUtilities.CreateMetadata(null, 
                                                    OnAllowDragMilestoneChanged));

        /// <summary>
        /// As with the other cached properties, the field is updated first and listeners after.
        /// </summary>
        private static void OnAllowDragMilestoneChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectTaskSettings that = (ProjectTaskSettings)d;

            // directly assign in case we are called during the ctor
            that._allowDragMilestone = (bool?)e.NewValue;

            OnPropertyChanged(d, e);
        }

        /// <summary>
        /// Returns or sets a <see cref="Boolean"/> value indicating whether milestone tasks can change their start date in the Gantt chart via drag and drop.
        /// </summary>
        public bool? AllowDragMilestone
        {
            set
            {
                this.SetValue(AllowDragMilestoneProperty, value);
            }
            get
            {
                return _allowDragMilestone;
            }
        }
        #endregion AllowDragMilestone
        #region AllowDragPercentComplete

        /// <summary>
        /// Identifies the <see cref="AllowDragPercentComplete"/> property.
        /// </summary>
        public static readonly DependencyProperty AllowDragPercentCompleteProperty =
            DependencyPropertyUtilities.Register("AllowDragPercentComplete",
                                                 typeof(bool?),
                                                 typeof(ProjectTaskSettings),
                                                 DependencyPropertyUtilities.CreateMetadata(null, 
                                                    OnAllowDragPercentCompleteChanged));

        /// <summary>
        /// The field is updated before notifying, so listeners reading the getter see the new
        /// value.
        /// </summary>
        private static void OnAllowDragPercentCompleteChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectTaskSettings that = (ProjectTaskSettings)d;

            // directly assign in case we are called during the ctor
            that._allowDragPercentComplete = (bool?)e.NewValue;

            OnPropertyChanged(d, e);
        }

        /// <summary>
        /// Returns or sets a <see cref="Boolean"/> value indicating whether a task’s progress bar rate can be changed in the Gantt chart using drag and drop.
        /// </summary>
        public bool? AllowDragPercentComplete
        {
            set
            {
                this.SetValue(AllowDragPercentCompleteProperty, value);
            }
            get
            {
                return _allowDragPercentComplete;
            }
        }
        #endregion AllowDragPercentComplete
        #region AllowDragSummary

        /// <summary>
        /// Identifies the <see cref="AllowDragSummary"/> property.
        /// </summary>
        public static readonly DependencyProperty AllowDragSummaryProperty =
            DependencyPropertyUtilities.Register("AllowDragSummary",
                                                 typeof(AllowDragSummaryTask?),
                                                 typeof(ProjectTaskSettings),
                                                 DependencyPropertyUtilities.CreateMetadata(null, 
                                                    OnAllowDragSummaryChanged));

        /// <summary>
        /// Stored as nullable AllowDragSummaryTask, not bool. Null means no value was set here.
        /// </summary>
        private static void OnAllowDragSummaryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectTaskSettings that = (ProjectTaskSettings)d;

            // directly assign in case we are called during the ctor
            that._allowDragSummary = (AllowDragSummaryTask?)e.NewValue;

            OnPropertyChanged(d, e);
        }

        /// <summary>
        /// Returns or sets a value indicating whether summary tasks can be dragged or resized in the Gantt chart.
        /// </summary>
        /// <remarks>
        /// Summary tasks always inherit the <see cref="AllowDragPercentComplete"/> and <see cref="AllowDragDeadline"/> properties. If the <see cref="AllowDragSummary"/> property is <b>True</b>, summary tasks may be dragged or resized in the Gantt chart. If <b>False</b>, summary tasks may be only resized.
        /// </remarks>
        public AllowDragSummaryTask? AllowDragSummary
        {
            set
            {
                this.SetValue(AllowDragSummaryProperty, value);
            }
            get
            {
                return _allowDragSummary;
            }
        }
        #endregion AllowDragSummary
        #region AllowDragTask

        /// <summary>
        /// Identifies the <see cref="AllowDragTask"/> property.
        /// </summary>
        public static readonly DependencyProperty AllowDragTaskProperty =
            DependencyPropertyUtilities.Register("AllowDragTask",
                                                 typeof(bool?),
                                                 typeof(ProjectTaskSettings),
                                                 DependencyPropertyUtilities.CreateMetadata(null, 
                                                    OnAllowDragTaskChanged));

        /// <summary>
        /// The field is updated before notifying, so the getter and listeners agree.
        /// </summary>
        private static void OnAllowDragTaskChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectTaskSettings that = (ProjectTaskSettings)d;

            // directly assign in case we are called during the ctor
            that._allowDragTask = (bool?)e.NewValue;

            OnPropertyChanged(d, e);
        }

        /// <summary>
        /// Returns or sets a <see cref="Boolean"/> value indicating whether a task’s start and finish dates can be changed in the Gantt chart using drag and drop.
        /// </summary>
        public bool? AllowDragTask
        {
            set
            {
                this.SetValue(AllowDragTaskProperty, value);
            }
            get
            {
                return _allowDragTask;
            }
        }
        #endregion AllowDragTask
        #region AllowInsert

        /// <summary>
        /// Identifies the <see cref="AllowInsert"/> property.
        /// </summary>
        public static readonly DependencyProperty AllowInsertProperty =
            DependencyPropertyUtilities.Register("AllowInsert",
                                                 typeof(bool?),
                                                 typeof(ProjectTaskSettings),
                                                 DependencyPropertyUtilities.CreateMetadata(null, 
                                                    OnPropertyChanged));

        /// <summary>
        /// Returns or sets a <see cref="Boolean"/> value indicating whether new tasks can be inserted using key gestures.
        /// </summary>
        public bool? AllowInsert
        {
            set
            {
                this.SetValue(AllowInsertProperty, value);
            }
            get
            {
                return (bool?)this.GetValue(AllowInsertProperty);
            }
        }
        #endregion AllowInsert
        #region AllowResizeSummary

        /// <summary>
        /// Identifies the <see cref="AllowResizeSummary"/> property.
        /// </summary>
        public static readonly DependencyProperty AllowResizeSummaryProperty =
            DependencyPropertyUtilities.Register("AllowResizeSummary",
                                                 typeof(AllowDragSummaryTask?),
                                                 typeof(ProjectTaskSettings),
                                                 DependencyPropertyUtilities.CreateMetadata(null, 
                                                    OnAllowResizeSummaryChanged));

        /// <summary>
        /// Shares the AllowDragSummaryTask type with AllowDragSummary but keeps its own field and
        /// notification.
        /// </summary>
        private static void OnAllowResizeSummaryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectTaskSettings that = (ProjectTaskSettings)d;

            // directly assign in case we are called during the ctor
            that._allowResizeSummary = (AllowDragSummaryTask?)e.NewValue;

            OnPropertyChanged(d, e);
        }

        /// <summary>
        /// Returns or sets a value indicating whether summary tasks can be resized in the Gantt chart.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// Summary tasks always inherit the <see cref="AllowDragPercentComplete"/> and <see cref="AllowDragDeadline"/> properties. 
        /// </para>
        /// <para class="body">
        /// If the <see cref="AllowDragSummary"/> property is <b>True</b>, summary tasks may be dragged or resized in the Gantt chart. If <b>False</b>, summary tasks may be only resized.
        /// </para>
        /// </remarks>
        public AllowDragSummaryTask? AllowResizeSummary
        {
            set
            {
                this.SetValue(AllowResizeSummaryProperty, value);
            }
            get
            {
                return _allowResizeSummary;
            }
        }
        #endregion AllowResizeSummary
        #region AllowResizeTask

        /// <summary>
        /// Identifies the <see cref="AllowResizeTask"/> property.
        /// </summary>
        public static readonly DependencyProperty AllowResizeTaskProperty =
            DependencyPropertyUtilities.Register("AllowResizeTask",
                                                 typeof(bool?),
                                                 typeof(ProjectTaskSettings),
                                                 DependencyPropertyUtilities.CreateMetadata(null, 
                                                    OnAllowResizeTaskChanged));

        /// <summary>
        /// The field is updated before notifying, so the getter and listeners agree.
        /// </summary>
        private static void OnAllowResizeTaskChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectTaskSettings that = (ProjectTaskSettings)d;

            // directly assign in case we are called during the ctor
            that._allowResizeTask = (bool?)e.NewValue;

            OnPropertyChanged(d, e);
        }

        /// <summary>
        /// Returns or sets a <see cref="Boolean"/> value indicating whether tasks can be resized in the Gantt chart.
        /// </summary>
        public bool? AllowResizeTask
        {
            set
            {
                this.SetValue(AllowResizeTaskProperty, value);
            }
            get
            {
                return _allowResizeTask;
            }
        }
        #endregion AllowResizeTask

        #endregion Public Properties

        #region Internal Properties

        /// <summary>
        /// The cast assumes the property is registered on ProjectTaskSettings. Use it only as the
        /// callback for this class's properties.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectTaskSettings that = (ProjectTaskSettings)d;
            that.NotifyPropertyChanged(e);
        }

        #endregion Internal Properties

        #endregion Properties
    }
}
