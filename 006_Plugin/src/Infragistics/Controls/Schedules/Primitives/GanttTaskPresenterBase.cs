using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Infragistics.AutomationPeers;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Primitives;
using Infragistics.Controls.Schedules;
namespace Infragistics.Controls.Schedules.Primitives
{
    /// <summary>
    /// Base class for a control that presents the placeholder/progress/baseline elements of a <i>XamGantt</i> task.
    /// </summary>
    [TemplatePart(Name = "ContentPanel", Type = typeof(GanttTaskContentPanel))]
    [TemplateVisualState(Name = StateManual, GroupName = GroupManual)]
    [TemplateVisualState(Name = StateAutomatic, GroupName = GroupManual)]
    [TemplateVisualState(Name = StateNotPlaceholder, GroupName = GroupPlaceholder)]
    [TemplateVisualState(Name = StateStartOnly, GroupName = GroupPlaceholder)]
    [TemplateVisualState(Name = StateFinishOnly, GroupName = GroupPlaceholder)]
    [TemplateVisualState(Name = StateDurationOnly, GroupName = GroupPlaceholder)]
    [TemplateVisualState(Name = StateEmptyPlaceholder, GroupName = GroupPlaceholder)]
    [TemplateVisualState(Name = "Inactive", GroupName = "ActiveStates")]
    [TemplateVisualState(Name = "Active", GroupName = "ActiveStates")]
    [TemplateVisualState(Name = "Dragging", GroupName = "DragStates")]
    [TemplateVisualState(Name = "NotDragging", GroupName = "DragStates")]
    [TemplateVisualState(Name = "DragSource", GroupName = "DragStates")]
    public abstract class GanttTaskPresenterBase : Control, ISupportPropertyChangeNotifications, ITypedSupportPropertyChangeNotifications<object, string>
    {
        #region Member Variables

        private GanttTaskContentPanel _contentPanel;
        private IProjectTask _task;
        private object _listeners;
        private GanttTaskContentPositionInfo _positionInfo;
        private Point? _mouseDownPoint;
        private Size _lastMeasureSize;
        private AllowedGanttTaskDragAreaTypes? _mouseDownAreaType;
        private CustomCursorHelper _cursorHelper;

        #endregion // Member Variables

        #region Constants

        /// <summary>
        /// Name of the state group containing the manual/automatic task mode states.
        /// </summary>
        internal const string GroupManual = "ManualStates";

        /// <summary>
        /// Name of the manually scheduled task visual state.
        /// </summary>
        internal const string StateManual = "Manual";

        /// <summary>
        /// Name of the automatically scheduled task visual state.
        /// </summary>
        internal const string StateAutomatic = "Automatic";

        /// <summary>
        /// Name of the state group containing the placeholder task visual states.
        /// </summary>
        internal const string GroupPlaceholder = "PlaceholderStates";

        /// <summary>
        /// Name of the not placeholder visual state.
        /// </summary>
        internal const string StateNotPlaceholder = "NotPlaceholder";

        /// <summary>
        /// Name of the start only placeholder visual state.
        /// </summary>
        internal const string StateStartOnly = "StartOnly";

        /// <summary>
        /// Name of the finish only placeholder visual state.
        /// </summary>
        internal const string StateFinishOnly = "FinishOnly";

        /// <summary>
        /// Name of the duration only placeholder visual state.
        /// </summary>
        internal const string StateDurationOnly = "DurationOnly";

        /// <summary>
        /// Name of the empty placeholder visual state.
        /// </summary>
        internal const string StateEmptyPlaceholder = "EmptyPlaceholder";

        private const string ContentPanelPart = "ContentPanel";

        #endregion // Constants

        #region Constructor

        /// <summary>
        /// Initializes a new <see cref="GanttTaskPresenterBase"/>.
        /// </summary>
        protected GanttTaskPresenterBase()
        {
            _cursorHelper = new CustomCursorHelper(this, true);
        }

        #endregion // Constructor

        #region Dependency Properties

        #region AllowedDragAreaTypes

        private static readonly DependencyPropertyKey AllowedDragAreaTypesPropertyKey = DependencyPropertyUtilities.RegisterReadOnly("AllowedDragAreaTypes", typeof(AllowedGanttTaskDragAreaTypes), typeof(GanttTaskPresenterBase), AllowedGanttTaskDragAreaTypes.None, OnAllowedDragAreaTypesChanged);
        /// <summary>
        /// Identifies the <see cref="AllowedDragAreaTypes"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowedDragAreaTypesProperty = AllowedDragAreaTypesPropertyKey.DependencyProperty;

        private static void OnAllowedDragAreaTypesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// Get the type of drag areas that this task would allow to be dragged from, based on the task's states.
        /// </summary>
        /// <seealso cref="AllowedDragAreaTypesProperty"/>
        public AllowedGanttTaskDragAreaTypes AllowedDragAreaTypes
        {
            get
            {
                return (AllowedGanttTaskDragAreaTypes)this.GetValue(AllowedDragAreaTypesProperty);
            }
            internal set
            {
                this.SetValue(AllowedDragAreaTypesPropertyKey, value);
            }
        }

        #endregion // AllowedDragAreaTypes

        #region BarHeight

        /// <summary>
        /// Identifies the <see cref="BarHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BarHeightProperty = DependencyPropertyUtilities.Register("BarHeight",
                typeof(double), typeof(GanttTaskPresenterBase),
                DependencyPropertyUtilities.CreateMetadata(12.0));

        /// <summary>
        /// Gets or sets the height of the bars that the task to be displayed by this control are associated with.
        /// </summary>
        /// <seealso cref="BarHeightProperty"/>
        public double BarHeight
        {
            get
            {
                return (double)this.GetValue(GanttTaskPresenterBase.BarHeightProperty);
            }
            set
            {
                this.SetValue(GanttTaskPresenterBase.BarHeightProperty, value);
            }
        }

        #endregion // BarHeight

        #region IsDragPreview

        // Added more states to the XamGantt's drag panel. Prior to this, the drag panel would
        // always show the preview bar when dragging across the row areas. And it would stick
        // around if one dragged the bar past the plotting area. Here based on perf team's
        // feedback added IsDragPreview property on the task presenter to display the preview
        // bar even when dragging above/below rows. This property is used by the visual state
        // manager to put the bar into draggin states. When the bar is being dragged normally,
        // it'll only be displayed in the placeholder and actual representation of this task in
        // the row area. IsDragSource property is used to determine whether to display the
        // bar in the source placeholder area.

        private static readonly DependencyPropertyKey IsDragPreviewPropertyKey =
            DependencyPropertyUtilities.RegisterReadOnly("IsDragPreview",
            typeof(bool), typeof(GanttTaskPresenterBase),
            KnownBoxes.FalseBox, null);

        /// <summary>
        /// Identifies the <see cref="IsDragPreview"/> dependency property.
        /// </summary>
        /// <seealso cref="IsDragPreview"/>
        /// <seealso cref="GanttTaskPresenterBase.IsDragSource"/>
        public static readonly DependencyProperty IsDragPreviewProperty = IsDragPreviewPropertyKey.DependencyProperty;

        /// <summary>
        /// Gets a value specifying whether this presenter is in a drag preview state.
        /// </summary>
        /// <value>
        /// <para class="body">Specifies whether the presenter is associated with a preview bar that's being dragged across the placeholder and progress areas. This would be false otherwise. </para>
        /// </value>
        public bool IsDragPreview
        {
            get
            {
                return (bool)this.GetValue(GanttTaskPresenterBase.IsDragPreviewProperty);
            }
            internal set
            {
                this.SetValue(GanttTaskPresenterBase.IsDragPreviewPropertyKey, value);
            }
        }

        #endregion // IsDragPreview

        #region IsDragSource

        internal static readonly DependencyPropertyKey IsDragSourcePropertyKey =
            DependencyPropertyUtilities.RegisterReadOnly("IsDragSource",
            typeof(bool), typeof(GanttTaskPresenterBase),
            KnownBoxes.FalseBox, OnIsDragSourceChanged);

        /// <summary>
        /// Identifies the <see cref="IsDragSource"/> dependency property.
        /// </summary>
        /// <seealso cref="IsDragSource"/>
        public static readonly DependencyProperty IsDragSourceProperty = IsDragSourcePropertyKey.DependencyProperty;

        private static void OnIsDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var presenter = d as GanttTaskPresenterBase;
            presenter.UpdateVisualState();
        }

        /// <summary>
        /// Gets a value specifying whether this presenter is in a drag source state.
        /// </summary>
        /// <value>
        /// <para class="body">
        /// Specifies whether the presenter is associated with a task that's being dragged.
        /// </para>
        /// </value>
        public bool IsDragSource
        {
            get
            {
                return (bool)this.GetValue(GanttTaskPresenterBase.IsDragSourceProperty);
            }
            internal set
            {
                this.SetValue(GanttTaskPresenterBase.IsDragSourcePropertyKey, value);
            }
        }

        #endregion // IsDragSource

        #region IsMouseOverRow

        private static readonly DependencyPropertyKey IsMouseOverRowPropertyKey =
            DependencyPropertyUtilities.RegisterReadOnly("IsMouseOverRow",
            typeof(bool), typeof(GanttTaskPresenterBase),
            KnownBoxes.FalseBox, OnIsMouseOverRowChanged);

        /// <summary>
        /// Identifies the <see cref="IsMouseOverRow"/> dependency property.
        /// </summary>
        /// <seealso cref="IsMouseOverRow"/>
        public static readonly DependencyProperty IsMouseOverRowProperty = IsMouseOverRowPropertyKey.DependencyProperty;

        private static void OnIsMouseOverRowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// Gets a value indicating whether the mouse is over an area associated with the row displaying this presenter.
        /// </summary>
        public bool IsMouseOverRow
        {
            get
            {
                return (bool)this.GetValue(GanttTaskPresenterBase.IsMouseOverRowProperty);
            }
            internal set
            {
                this.SetValue(GanttTaskPresenterBase.IsMouseOverRowPropertyKey, value);
            }
        }

        #endregion // IsMouseOverRow

        #region Task

        /// <summary>
        /// Identifies the <see cref="Task"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TaskProperty = DependencyPropertyUtilities.Register("Task",
            typeof(IProjectTask), typeof(GanttTaskPresenterBase),
            DependencyPropertyUtilities.CreateMetadata((IProjectTask)null, OnTaskChanged));

        private static void OnTaskChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GanttTaskPresenterBase presenter = (GanttTaskPresenterBase)d;

            presenter._task = (IProjectTask)e.NewValue;

            presenter.UpdateVisualState();
        }

        /// <summary>
        /// Returns or sets the task whose placholder/progress/baseline parts are being presented.
        /// </summary>
        public IProjectTask Task
        {
            get { return (IProjectTask)this.GetValue(TaskProperty); }
            set { this.SetValue(TaskProperty, value); }
        }

        #endregion // Task

        #region TaskAdornmentVisibility

        /// <summary>
        /// Identifies the <see cref="TaskAdornmentVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TaskAdornmentVisibilityProperty = DependencyPropertyUtilities.Register("TaskAdornmentVisibility",
            typeof(Visibility), typeof(GanttTaskPresenterBase),
            DependencyPropertyUtilities.CreateMetadata(KnownBoxes.VisibilityVisibleBox));

        /// <summary>
        /// Returns or sets a value that determines whether or not visual indicators for cutoffs and continuations should be displayed.
        /// </summary>
        public Visibility TaskAdornmentVisibility
        {
            get { return (Visibility)this.GetValue(GanttTaskPresenterBase.TaskAdornmentVisibilityProperty); }
            set { this.SetValue(GanttTaskPresenterBase.TaskAdornmentVisibilityProperty, value); }
        }

        #endregion // TaskAdornmentVisibility

        #region TaskStates

        /// <summary>
        /// Identifies the <see cref="TaskStates"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TaskStatesProperty = DependencyPropertyUtilities.Register("TaskStates",
            typeof(ProjectTaskStates), typeof(GanttTaskPresenterBase),
            DependencyPropertyUtilities.CreateMetadata(ProjectTaskStates.None, new PropertyChangedCallback(OnTaskStatesChanged)));

        private static void OnTaskStatesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GanttTaskPresenterBase presenter = (GanttTaskPresenterBase)d;
            presenter.OnTaskStatesChanged((ProjectTaskStates)e.OldValue, (ProjectTaskStates)e.NewValue);
        }

        internal virtual void OnTaskStatesChanged(ProjectTaskStates oldValue, ProjectTaskStates newValue)
        {
            this.UpdateVisualState();
        }

        /// <summary>
        /// Returns or sets the states of the task.
        /// </summary>
        public ProjectTaskStates TaskStates
        {
            get { return (ProjectTaskStates)this.GetValue(GanttTaskPresenterBase.TaskStatesProperty); }
            set { this.SetValue(GanttTaskPresenterBase.TaskStatesProperty, value); }
        }

        #endregion //TaskStates

        #endregion // Dependency Properties

        #region Protected methods

        #region OnApplyTemplate

        /// <summary>
        /// Invoked while applying a new template to the control.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _contentPanel = this.GetTemplateChild(ContentPanelPart) as GanttTaskContentPanel;
            this.PositionInfo = _contentPanel == null ? null : _contentPanel.PositionInfo;

            this.SetBinding(GanttTaskPresenterBase.CurrentMarginProperty, new Binding("Margin") { Source = this });

            this.ChangeVisualState(false);
        }

        #endregion // OnApplyTemplate

        #region OnLostMouseCapture

        /// <summary>
        /// Raised when the mouse capture for this element is lost.
        /// </summary>
        /// <param name="e">The event args.</param>
        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);

            _cursorHelper.HideTemplate();
            _cursorHelper.Clear();

            _mouseDownPoint = null;
        }

        #endregion // OnLostMouseCapture

        #region OnMouseLeftButtonDown

        /// <summary>
        /// Called when the left mouse button is pressed while the mouse pointer is over this element.
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (!e.Handled)
            {
                XamGantt gantt = PresentationUtilities.GetVisualAncestor<XamGantt>(this);
                if (null != gantt && gantt.ShouldQueueTouchActions)
                {
                    gantt.EnqueueTouchAction((action) => this.ProcessDeferredDown(action, e));
                    e.Handled = true;
                    return;
                }

                _mouseDownPoint = e.GetPosition(this);
                var dragArea = PresentationUtilities.GetVisualAncestor<GanttTaskDragAreaBase>(e.OriginalSource as DependencyObject);
                _mouseDownAreaType = dragArea != null ? new Nullable<AllowedGanttTaskDragAreaTypes>(dragArea.CurrentAreaType) : new Nullable<AllowedGanttTaskDragAreaTypes>();

                if (_mouseDownAreaType != null)
                {
                    GanttCursors.InitializeCursorHelper(_mouseDownAreaType.Value, _cursorHelper);
                    _cursorHelper.ProcessMouseMove(e);
                }

                if (!CaptureMouse())
                    _mouseDownPoint = null;

                e.Handled = true;
            }

            base.OnMouseLeftButtonDown(e);
        }
        #endregion // OnMouseLeftButtonDown

        #region OnMouseMove

        /// <summary>
        /// Called when the mouse pointer moves while over the this element.
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (_mouseDownPoint != null)
            {
                Point currentPoint = e.GetPosition(this);
                Point originalPoint = _mouseDownPoint.Value;

                if (_mouseDownAreaType != null)
                {
                    if (Math.Abs(currentPoint.X - originalPoint.X) > 4 || Math.Abs(currentPoint.Y - originalPoint.Y) > 4)
                    {
                        this.ReleaseMouseCapture();

                        InitiateDrag(originalPoint, _mouseDownAreaType.Value);
                    }
                }
            }
        }

        #endregion // OnMouseMove

        #region OnMouseLeftButtonUp

        /// <summary>
        /// Called when the left mouse button is released while the mouse pointer is over this element.
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            Point? mouseDownPoint = _mouseDownPoint;
            EndMouseCapture();

            if (mouseDownPoint != null)
            {
                e.Handled = true;

                Point currentPoint = e.GetPosition(this);
                if (Math.Abs(currentPoint.X - mouseDownPoint.Value.X) <= 4 && Math.Abs(currentPoint.Y - mouseDownPoint.Value.Y) <= 4)
                {
                    XamGantt gantt = PresentationUtilities.GetVisualAncestor<XamGantt>(this);
                    if (gantt != null)
                        gantt.SelectRow(this.Task, InvokeAction.MouseClick);
                }
            }

            base.OnMouseLeftButtonUp(e);
        }

        #endregion // OnMouseLeftButtonUp

        #endregion // Protected methods

        #region Internal methods

        #region CloneForDragOperation
        internal GanttTaskPresenterBase CloneForDragOperation()
        {
            GanttTaskPresenterBase presenter = Activator.CreateInstance(this.GetType()) as GanttTaskPresenterBase;

            presenter.Task = this.Task;
            presenter.TaskStates = this.TaskStates;

            presenter.BarHeight = this.BarHeight;

            return presenter;
        }
        #endregion // CloneForDragOperation

        #region NotifyListeners
        internal virtual void NotifyListeners(object sender, string property, object extraInfo)
        {
            if (_listeners != null)
            {
                ListenerList.RaisePropertyChanged<object, string>(_listeners, sender, property, extraInfo);
            }
        }
        #endregion // NotifyListeners

        #region ChangeVisualState
        internal virtual void ChangeVisualState(bool useTransitions)
        {
            ProjectTaskStates taskStates = this.TaskStates;
            if ((taskStates & ProjectTaskStates.ManuallyScheduled) != ProjectTaskStates.None)
                VisualStateUtilities.GoToState(this, useTransitions, StateManual, StateAutomatic);
            else
                VisualStateManager.GoToState(this, StateAutomatic, useTransitions);

    
            if ((taskStates & ProjectTaskStates.Active) == ProjectTaskStates.None)
                VisualStateUtilities.GoToState(this, useTransitions, "Inactive", "Active");
            else
                VisualStateManager.GoToState(this, "Active", useTransitions);

            // A drag preview presenter goes into the dragging state, while the presenter of
            // the task being dragged goes into the drag source state.
            if (this.IsDragPreview)
                VisualStateUtilities.GoToState(this, useTransitions, "Dragging", "NotDragging");
            else if (this.IsDragSource)
                VisualStateUtilities.GoToState(this, useTransitions, "DragSource", "NotDragging");
            else
                VisualStateManager.GoToState(this, "NotDragging", useTransitions);

            if ((taskStates & ProjectTaskStates.PlaceholderStart) != ProjectTaskStates.None)
                VisualStateUtilities.GoToState(this, useTransitions, StateStartOnly, StateNotPlaceholder);
            else if ((taskStates & ProjectTaskStates.PlaceholderFinish) != ProjectTaskStates.None)
                VisualStateUtilities.GoToState(this, useTransitions, StateFinishOnly, StateNotPlaceholder);
            else if ((taskStates & ProjectTaskStates.PlaceholderDuration) != ProjectTaskStates.None)
                VisualStateUtilities.GoToState(this, useTransitions, StateDurationOnly, StateNotPlaceholder);
            else if ((taskStates & ProjectTaskStates.Placeholder) != ProjectTaskStates.None)
                VisualStateUtilities.GoToState(this, useTransitions, StateEmptyPlaceholder, StateNotPlaceholder);
            else
                VisualStateManager.GoToState(this, StateNotPlaceholder, useTransitions);
        }
        #endregion // ChangeVisualState

        #endregion // Internal methods

        #region Private methods
        private void EndMouseCapture()
        {
            if (_mouseDownPoint != null)
            {
                ReleaseMouseCapture();
            }
        }
        #endregion //EndMouseCapture

        #region InitiateDrag

        internal bool InitiateDrag(Point mouseDownPoint, AllowedGanttTaskDragAreaTypes areaType, 
            bool isAutomationPeerMove = false, double deltaX = 0, double deltaY = 0)
        {
            XamGantt gantt = PresentationUtilities.GetVisualAncestor<XamGantt>(this);
            return gantt != null && gantt.BeginDrag(this, areaType, mouseDownPoint, isAutomationPeerMove, deltaX, deltaY);
        }

        #endregion // InitiateDrag

        #region ProcessDeferredDown

        private void ProcessDeferredDown(ScrollInfoTouchAction action, MouseButtonEventArgs e)
        {
            this.ReleaseMouseCapture();

            XamGantt gantt = PresentationUtilities.GetVisualAncestor<XamGantt>(this);
            if (null == gantt)
                return;

            if (ScrollInfoTouchAction.Scroll != action)
            {
                gantt.SelectRow(this.Task, InvokeAction.MouseClick);
            }
            else
            {
                var dragArea = PresentationUtilities.GetVisualAncestor<GanttTaskDragAreaBase>(e.OriginalSource as DependencyObject);

                if (null != dragArea)
                    InitiateDrag(e.GetPosition(this), dragArea.CurrentAreaType);
            }
        }

        #endregion // ProcessDeferredDown

        #region UpdateVisualState

        internal void UpdateVisualState()
        {
            this.ChangeVisualState(true);
        }

        #endregion // UpdateVisualState

        #region ContentPanel

        internal GanttTaskContentPanel ContentPanel
        {
            get
            {
                return _contentPanel;
            }
        }

        #endregion // ContentPanel

        #region OnCurrentMarginChanged
        private static void OnCurrentMarginChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GanttTaskPresenterBase presenter = (GanttTaskPresenterBase)d;
            presenter.NotifyListeners(presenter, DependencyPropertyUtilities.GetName(e.Property), e.OldValue);
        }
        #endregion // OnCurrentMarginChanged

        #region CurrentMargin
        /// <summary>
        /// Identifies the <see cref="CurrentMargin"/> dependency property.
        /// </summary>
        internal static readonly DependencyProperty CurrentMarginProperty = DependencyPropertyUtilities.Register("CurrentMargin",
            typeof(Thickness), typeof(GanttTaskPresenterBase),
            DependencyPropertyUtilities.CreateMetadata(new Thickness(), OnCurrentMarginChanged));

        internal Thickness CurrentMargin
        {
            get { return (Thickness)this.GetValue(GanttTaskPresenterBase.CurrentMarginProperty); }
            private set { this.SetValue(GanttTaskPresenterBase.CurrentMarginProperty, value); }
        }
        #endregion // CurrentMargin

        #region LastMeasureSize

        internal Size LastMeasureSize
        {
            get
            {
                return _lastMeasureSize;
            }
        }
        #endregion

        #region PositionInfo

        /// <summary>
        /// Provides information about the location and alignment of placeholder, progress, and baseline content based on the total available span in the plotting area.
        /// </summary>
        internal GanttTaskContentPositionInfo PositionInfo
        {
            get { return _positionInfo; }
            private set
            {
                if (value != _positionInfo)
                {
                    GanttTaskContentPositionInfo oldValue = _positionInfo;
                    _positionInfo = value;
                    this.NotifyListeners(this, "PositionInfo", oldValue);
                }
            }
        }

        #endregion //PositionInfo

        #region OnMeasureOverride

        /// <summary>
        /// Caches the available size and measures the presenter.
        /// </summary>
        /// <param name="availableSize">The available size for this presenter.</param>
        /// <returns>The size of the presenter.</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            _lastMeasureSize = availableSize;

            return base.MeasureOverride(availableSize);
        }

        #endregion // OnMeasureOverride

        #region OnCreateAutomationPeer
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new GanttTaskPresenterBaseAutomationPeer(this);
        }
        #endregion // OnCreateAutomationPeer

        #region AutomationName

        internal abstract string DefaultAutomationNameResourceId
        {
            get;
        }
        #endregion // AutomationName

        #region ISupportPropertyChangeNotifications Members

        void ITypedSupportPropertyChangeNotifications<object, string>.AddListener(ITypedPropertyChangeListener<object, string> listener, bool useWeakReference)
        {
            _listeners = ListenerList.Add(_listeners, listener, useWeakReference);
        }

        void ITypedSupportPropertyChangeNotifications<object, string>.RemoveListener(ITypedPropertyChangeListener<object, string> listener)
        {
            _listeners = ListenerList.Remove(_listeners, listener);
        }

        #endregion
    }
}
