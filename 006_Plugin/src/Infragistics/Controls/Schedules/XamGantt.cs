/*
 * Hosts a project grid and a timescale chart side by side, moving both into panels taken from the
 * control template and tying the template's horizontal and vertical scroll bars to them. The
 * constructor builds a timescale manager whose ScrollInfo is shared by the chart scroll bar
 * adapter, the scroll arrow helper and the touch helper, so all three drive the same timeline.
 * Changes to the project, views, settings, columns and row extents arrive through
 * OnSubObjectPropertyChanged, which only queues InternalFlags bits with QueueInvalidation.
 * IsVerifyStateNeeded reports those pending flags, and OnApplyTemplate calls VerifyState directly
 * after queuing a view change. Public state is exposed through registered dependency properties
 * with change callbacks, and events are stored in private delegate fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Infragistics.AutomationPeers;
using Infragistics.Collections;
using Infragistics.Controls;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Controls.Primitives;
using Infragistics.Controls.Schedules;
using Infragistics.Controls.Schedules.Primitives;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// An Infragistics control that displays a project as a chart of related tasks.
	/// </summary>
	/// <seealso cref="XamGantt.VisibleDateRange"/>
	[System.Windows.TemplatePartAttribute(Name = PartGridSite, Type = typeof(System.Windows.Controls.Panel))]
	[System.Windows.TemplatePartAttribute(Name = PartChartSite, Type = typeof(System.Windows.Controls.Panel))]
	[System.Windows.TemplatePartAttribute(Name = PartGridChartSplitter, Type = typeof(ProjectGridSplitter))]
	[System.Windows.TemplatePartAttribute(Name = PartGridHorizontalScrollBar, Type = typeof(ScrollBar))]
	[System.Windows.TemplatePartAttribute(Name = PartChartHorizontalScrollBar, Type = typeof(ScrollBar))]
	[System.Windows.TemplatePartAttribute(Name = PartVerticalScrollBar, Type = typeof(ScrollBar))]
	[System.Windows.StyleTypedPropertyAttribute(Property = "ExpansionIndicatorStyle", StyleTargetType = typeof(ExpansionIndicator))]
	[System.Windows.StyleTypedPropertyAttribute(Property = "ManualValueTextBlockStyle", StyleTargetType = typeof(TextBlock))]
	public partial class XamGantt : ProjectControlBase, ICommandTarget
	{
		#region Member Variables

		/// <summary>
		/// Template part names that OnApplyTemplate passes to GetTemplateChild; they must match the
		/// TemplatePart attributes on the class and the names in the template, otherwise the
		/// matching field stays null.
		/// </summary>
		private const string PartGridSite = "GridSite";
		private const string PartChartSite = "ChartSite";
		private const string PartGridChartSplitter = "GridChartSplitter";
		private const string PartGridHorizontalScrollBar = "GridHorizontalScrollBar";
		private const string PartChartHorizontalScrollBar = "ChartHorizontalScrollBar";
		private const string PartVerticalScrollBar = "VerticalScrollBar";

		/// <summary>
		/// Panel from the current template that hosts the grid; OnApplyTemplate uses the old value
		/// to take the grid out before it reads the new panel.
		/// </summary>
		private System.Windows.Controls.Panel _gridSite;
		private System.Windows.Controls.Panel _chartSite;
		/// <summary>
		/// Grid instance that moves between template panels; OnApplyTemplate reads its
		/// HorizontalScrollBar and VerticalScrollBar and allows it to be null.
		/// </summary>
		private ProjectTableGrid _grid;
		/// <summary>
		/// Chart area placed in the chart site; it receives the new Project in OnProjectChanged and
		/// its VerticalScrollOffset from the shared vertical scroll bar.
		/// </summary>
		private GanttTimescaleArea _chart;
		private ProjectGridSplitter _gridChartSplitter;
		/// <summary>
		/// Template horizontal scroll bar for the grid, bound to the grid's own horizontal bar and
		/// unhooked each time a new template is applied.
		/// </summary>
		private ScrollBar _gridScrollBar;
		private ScrollBar _chartScrollBar;
		/// <summary>
		/// Single vertical scroll bar shared by grid and chart; its value is also pushed into the
		/// chart's VerticalScrollOffset.
		/// </summary>
		private ScrollBar _verticalScrollBar;

		private GanttCommandsHelper _commands;

		/// <summary>
		/// Owns the timeline ScrollInfo that the constructor hands to the scroll bar adapter, the
		/// arrow helper and the touch helper.
		/// </summary>
		private GanttTimescaleManager _timescaleManager;
		private ContextMenuHelper _contextMenuHelper;
		private UnusedTableColumns _unusedTaskColumns;
		/// <summary>
		/// Task selection, emptied in OnProjectChanged so no task from a previous project stays
		/// selected.
		/// </summary>
		private SelectedProjectTaskCollection _selectedTasks;
		/// <summary>
		/// Connects the chart's horizontal scroll bar to the timescale ScrollInfo and calls
		/// VerifyTimelineVisibility when the bar's visibility must be decided.
		/// </summary>
		private ScrollBarInfoMediator _timelineScrollBarAdapter;
		/// <summary>
		/// Desired extent per task row; cleared when the template is reapplied, and any change
		/// reported by an ExtentTracker queues RowHeights.
		/// </summary>
		private ExtentTracker<IProjectTask> _rowDesiredExtents;
		
		/// <summary>
		/// Held as a WeakReference, so the stored cell can still be garbage collected while only
		/// this field refers to it.
		/// </summary>
		private WeakReference _lastGridActiveCellBeforeMouseDown;

		/// <summary>
		/// Nullable, so null means that no point is currently stored.
		/// </summary>
		private Point? _lastGridUnhandledMouseDownPoint;

		private AdapterNotifyCollection<GanttGridCell, Infragistics.Controls.Grids.Cell> _selectedCells;
		private AdapterNotifyCollection<GanttGridRow, Infragistics.Controls.Grids.Row> _selectedRows;
		private AdapterNotifyCollection<GanttGridColumn, Infragistics.Controls.Grids.Column> _selectedColumns;

		private BindingCache _bindingCache;
		/// <summary>
		/// Also held as a WeakReference, so this field alone does not keep the timescale alive.
		/// </summary>
		private WeakReference _fallbackTimescale;

		private GridScrollInfoTouchHelper _chartTouchHelper;

		/// <summary>
		/// Starts with every verify-state flag set, so IsVerifyStateNeeded reports true before
		/// anything has been queued and the first verification covers every kind of state.
		/// </summary>
		private InternalFlags _flags = InternalFlags.AllVerifyStateFlags;

		/// <summary>
		/// Receives the vertical scroll bar in OnApplyTemplate, including null when the template
		/// has no such part.
		/// </summary>
		private ScrollBarToScrollInfoManager _verticalScrollInfoManager;

		private GanttGridCellChangedEventArgs _nextCellChangedArgs;

		/// <summary>
		/// Column settings keyed by their ColumnKey and compared with
		/// Project.KeyCollectionComparer; a change to an item or to the list queues
		/// KeyedColumnSettings and ColumnSettings.
		/// </summary>
		private KeyedObservableCollection<ProjectKeyedColumnSettings, string> _columnSettings;
		private ProjectColumnSettings _defaultColumnSettings;

		/// <summary>
		/// Forwards extended scroll bar actions to OnChartScrollBarExtendedAction and works on the
		/// same timescale ScrollInfo as the adapter.
		/// </summary>
		private ExtendedScrollArrowHelper _timelineScrollArrowHelper;
		#endregion //Member Variables

		#region Constructor
		/// <summary>
		/// Initializes a new instance of <see cref="XamGantt"/>.
		/// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		public XamGantt()
		{
			// Makes the theme look up the default style and template keyed by XamGantt rather than
			// by the base type.
			this.DefaultStyleKey = typeof(XamGantt);

			_commands = new GanttCommandsHelper();
			// Must be created before the adapter, the arrow helper and the touch helper, because
			// each of them reads _timescaleManager.ScrollInfo during construction and would get a
			// null reference otherwise.
			_timescaleManager = new GanttTimescaleManager(this);
			_rowDesiredExtents = new ExtentTracker<IProjectTask>();
			// The adapter gets its scroll bar later in OnApplyTemplate; here it only learns which
			// ScrollInfo it mirrors and which callback decides visibility.
			_timelineScrollBarAdapter = new ScrollBarInfoMediator(_timescaleManager.ScrollInfo)
				{
					ScrollBarVisibilityAction = this.VerifyTimelineVisibility
				};

			_contextMenuHelper = new ContextMenuHelper(this);
			_unusedTaskColumns = new UnusedTableColumns(this);
			_selectedTasks = new SelectedProjectTaskCollection(this);

			_bindingCache = new BindingCache(this);

			_verticalScrollInfoManager = new ScrollBarToScrollInfoManager();
			// Like the adapter, this gets its ScrollBar only in OnApplyTemplate.
			_timelineScrollArrowHelper = new ExtendedScrollArrowHelper(this.OnChartScrollBarExtendedAction)
				{
					ScrollInfo = _timescaleManager.ScrollInfo
				};

			// Keyed by the "ColumnKey" property through the given selector, using the project's
			// key comparer so lookups compare keys the same way the project does.
			_columnSettings = new KeyedObservableCollection<ProjectKeyedColumnSettings, string>(
				"ColumnKey", s => s.ColumnKey, null, Project.KeyCollectionComparer);
			// Registers this control's Listener on the settings collection;
			// OnSubObjectPropertyChanged handles both a keyed settings item and the keyed list
			// itself.
			ScheduleUtilities.AddListener(_columnSettings, this.Listener, false);

			// Reads the current DefaultColumnSettingsProperty value, which its registration
			// defaults to null unless a value is already present at this point.
			_defaultColumnSettings = (ProjectColumnSettings)this.GetValue(DefaultColumnSettingsProperty);

			// Touch scrolling on the chart uses pixel scrolling over the timescale ScrollInfo,
			// takes the first interval width from the manager, and calls GetScrollModeFromPoint to
			// choose a mode for each touch point.
			this._chartTouchHelper = new GridScrollInfoTouchHelper(
				Tuple.Create<ScrollInfo, ScrollType, Func<double>>(this._timescaleManager.ScrollInfo, ScrollType.PixelScroll, this._timescaleManager.GetTouchFirstIntervalWidth),
				this.GetScrollModeFromPoint);

			// Uses ContextMenuProvider when one is set, otherwise a new GanttContextMenuProvider,
			// so the resolved provider is not null once construction ends.
			this.ContextMenuProviderResolved = this.ContextMenuProvider ?? new GanttContextMenuProvider();

			// Registers the control with CommandSourceManager so commands can be routed to it as
			// an ICommandTarget.
			CommandSourceManager.RegisterCommandTarget(this);
		}
		#endregion //Constructor

		#region Base class overrides

		#region OnCreateAutomationPeer
		/// <summary>
		/// Returns the automation peer for the XamGantt.
		/// </summary>
		/// <returns>An instance of a <see cref="XamGanttAutomationPeer"/> for this instance.</returns>
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new XamGanttAutomationPeer(this);
		}
		#endregion //OnCreateAutomationPeer

		#region EnqueueTouchAction
		/// <summary>
		/// Touch actions for this control go to the chart touch helper, whose
		/// ShouldDeferMouseActions also answers ShouldQueueTouchActions.
		/// </summary>
		internal override void EnqueueTouchAction(Action<ScrollInfoTouchAction> action)
		{
			_chartTouchHelper.EnqueuePendingAction(action);
		}
		#endregion //EnqueueTouchAction

		#region IsVerifyStateNeeded
		/// <summary>
		/// True when GetFlag finds the verify-state flags of this class set; otherwise the answer
		/// comes from the base class.
		/// </summary>
		internal override bool IsVerifyStateNeeded
		{
			get
			{
				return this.GetFlag(InternalFlags.AllVerifyStateFlags) ||
					base.IsVerifyStateNeeded;
			}
		}
		#endregion //IsVerifyStateNeeded

		#region OnApplyTemplate
		/// <summary>
		/// Called when the visual tree for this control has been generated.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// The grid is first taken out of the previous template's panel, which is null on the
			// first apply, so the same grid instance moves to the new panel instead of sitting in
			// two parents.
			PresentationUtilities.ReparentElement(_gridSite, _grid, false);

			_gridSite = GetTemplateChild(PartGridSite) as Panel;

			PresentationUtilities.ReparentElement(_gridSite, Grid, true);

			// Cleared so that row extents measured under the previous template are not carried
			// over.
			_rowDesiredExtents.Clear();

			// The chart moves between panels the same way the grid does.
			PresentationUtilities.ReparentElement(_chartSite, _chart, false);

			_chartSite = GetTemplateChild(PartChartSite) as Panel;

			PresentationUtilities.ReparentElement(_chartSite, Chart, true);

			_gridChartSplitter = GetTemplateChild(PartGridChartSplitter) as ProjectGridSplitter;

			_chartScrollBar = GetTemplateChild(PartChartHorizontalScrollBar) as ScrollBar;
			// Either helper may be given null here when the template has no chart scroll bar.
			_timelineScrollBarAdapter.ScrollBar = _chartScrollBar;
			this._timelineScrollArrowHelper.ScrollBar = _chartScrollBar;

			// Before the new part is read, the old grid scroll bar is unhooked and unbound by
			// passing null, so a replaced template's bar no longer drives the grid.
			if (null != _gridScrollBar)
            {
				_gridScrollBar.ValueChanged -= OnGridScrollBarValueChanged;
                BindGridScrollBars(_gridScrollBar, null, false);
            }

			_gridScrollBar = GetTemplateChild(PartGridHorizontalScrollBar) as ScrollBar;

			if (null != _gridScrollBar)
			{
				// The last argument is false for this horizontal pairing and true for the vertical
				// one; with no grid yet, the bar is bound to null.
				BindGridScrollBars(_gridScrollBar, _grid == null ? null : _grid.HorizontalScrollBar, false);
				_gridScrollBar.ValueChanged += OnGridScrollBarValueChanged;
			}

            if (null != _verticalScrollBar)
            {
                _verticalScrollBar.ValueChanged -= OnVerticalScrollBarValueChanged;
                BindGridScrollBars(_verticalScrollBar, null, true);
            }

			// The old vertical bar was unhooked above in the same way as the grid bar, before this
			// lookup.
			_verticalScrollBar = GetTemplateChild(PartVerticalScrollBar) as ScrollBar;

            if (null != _verticalScrollBar)
            {
                BindGridScrollBars(_verticalScrollBar, _grid == null ? null : _grid.VerticalScrollBar, true);
                _verticalScrollBar.ValueChanged += OnVerticalScrollBarValueChanged;

                // ValueChanged only reports later changes, so the chart's offset is set once here
                // from the bar's current value.
                if (null != _chart)
                    _chart.VerticalScrollOffset = _verticalScrollBar.Value;
            }

            _verticalScrollInfoManager.ScrollBar = _verticalScrollBar;

			_contextMenuHelper.RootElement = GetTemplateChild(PartRootPanel) as FrameworkElement;

			// A view change is queued and VerifyState runs at once, so the new parts are brought
			// up to date before the visual state is applied.
			QueueInvalidation(InternalFlags.ViewChanged);
			this.VerifyState();

			// False applies the visual state without transitions.
			ChangeVisualState(false);
		}
		#endregion //OnApplyTemplate

		#region OnIsTouchSupportEnabledChanged
		internal override void OnIsTouchSupportEnabledChanged(bool oldValue, bool newValue)
		{
			base.OnIsTouchSupportEnabledChanged(oldValue, newValue);

			// Touch handling on the chart follows the control's touch support setting.
			this._chartTouchHelper.IsEnabled = newValue;
		}
		#endregion //OnIsTouchSupportEnabledChanged

		#region OnKeyDown
		/// <summary>
		/// Invoked when a key is depressed.
		/// </summary>
		/// <param name="e">Event args</param>
        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
		{
			// The control's own key handling runs first; the base class only sees the key when
			// ProcessKeyDown leaves it unhandled.
			this.ProcessKeyDown(e);

			// do this after handling the key
			if (e.Handled == false)
				base.OnKeyDown(e);
		}
		#endregion //OnKeyDown

		#region OnProjectChanged
		internal override void OnProjectChanged(Project oldValue, Project newValue)
		{
			// The old project's root task is unhooked and the new one hooked, so only the current
			// project's root task reports changes here.
			if (null != oldValue)
				this.HookUnhookTask(oldValue.RootTask, false);

			if (null != newValue)
				this.HookUnhookTask(newValue.RootTask, true);

			_selectedTasks.Clear();

			// Project dates and timescale information are queued as well, because both depend on
			// the new project.
			QueueInvalidation(InternalFlags.ProjectChanged | InternalFlags.ProjectDates | InternalFlags.TimescaleInfo);

			if (null != _chart)
				_chart.Project = newValue;

			_unusedTaskColumns.Project = newValue;

			// The collection view is cleared only when it belongs to the old project; for example,
			// a view built for a third project, or when oldValue is null, is kept.
			ProjectTaskCollectionView view = this.CollectionView;

			if (null != oldValue && null != view && oldValue == view.Project)
				this.CollectionView = null;
		}
		#endregion //OnProjectChanged

		#region OnViewProviderChanged
		internal override void OnViewProviderChanged()
		{
			base.OnViewProviderChanged();

			// A new view provider can change which view the key resolves to, so ViewKeyChanged is
			// queued.
			QueueInvalidation(InternalFlags.ViewKeyChanged);
		} 
		#endregion //OnViewProviderChanged

		#region OnRootPanelChanged
		internal override void OnRootPanelChanged(System.Windows.Controls.Grid oldValue, System.Windows.Controls.Grid newValue)
		{
			base.OnRootPanelChanged(oldValue, newValue);
		}
		#endregion //OnRootPanelChanged

		#region OnSubObjectPropertyChanged
		/// <summary>
		/// Tests dataItem against each type in turn and takes only the first matching branch, so
		/// the order of the branches matters; every branch only queues flags, and the base handler
		/// always runs afterwards.
		/// </summary>
		internal override void OnSubObjectPropertyChanged(object dataItem, string propertyName, object extraInfo)
		{
			#region View Collection
			if (dataItem is ICollection<ProjectView>)
			{
				QueueInvalidation(InternalFlags.ViewKeyChanged);
			}
			#endregion //View Collection
			#region View
			else if (dataItem is ProjectView)
			{
				switch (propertyName)
				{
					// Changes to views other than the current View are ignored.
					case "TableKey":
						// the view was changed
						if (dataItem == this.View)
							QueueInvalidation(InternalFlags.ViewChanged);

						break;
					case "Settings":
						// the view was changed
						if (dataItem == this.View)
							QueueInvalidation(InternalFlags.TimescaleChanged);

						break;
				}
			}
			#endregion //View
			#region ViewSettings
			else if (dataItem is ProjectViewSettings)
			{
				switch (propertyName)
				{
					case "Timescale":
						QueueInvalidation(InternalFlags.TimescaleChanged);
						break;
				}
			}
			#endregion //ViewSettings
			#region Project
			else if (dataItem is Project)
			{
				// The is test above guarantees that this cast yields a non-null project.
				Project project = dataItem as Project;

				switch (propertyName)
				{
					case "Start":
					case "Finish":
					case "IsScheduledFromStart":
						QueueInvalidation(InternalFlags.ProjectDates);
						break;
					case "SettingsResolved":
						QueueInvalidation(InternalFlags.TimescaleInfo);
						break;
					case "IsReadOnly":
					case "IsEditingAllowed":
					case "IsFeatureSupported":
						QueueInvalidation(InternalFlags.NotifyCanExecuteChanged);
						break;
					// extraInfo carries the previous root task, which is unhooked before the new
					// root task is hooked, keeping exactly one root task hooked.
					case "RootTask":
						this.HookUnhookTask(extraInfo as ProjectTask, false);
						this.HookUnhookTask(project.RootTask, true);

						QueueInvalidation(InternalFlags.ProjectDates);
						break;
				}
			}
			#endregion //Project
			#region ProjectTask
			else if (dataItem is ProjectTask)
			{
				ProjectTask task = dataItem as ProjectTask;

				switch (propertyName)
				{
					case "Start":
					case "Finish":
						// we need to re-verify the min/max date if we're the ProjectRoot
						if (task.IsProjectRoot)
							QueueInvalidation(InternalFlags.ProjectDates);
						break;
				}
			}
			#endregion //ProjectTask
			#region Project Settings
			else if (dataItem is ProjectSettings)
			{
				switch (propertyName)
				{
					case "FirstDayOfWeek":
						QueueInvalidation(InternalFlags.TimescaleInfo);
						break;
				}
			}
			#endregion //Project Settings
			#region TimeZoneInfoProvider
			else if (dataItem is TimeZoneInfoProvider)
			{
				switch (propertyName)
				{
					case "LocalToken":
						QueueInvalidation(InternalFlags.ProjectDates);
						break;
				}
			}
			#endregion //TimeZoneInfoProvider
			#region This
			else if (dataItem == this)
			{
				switch (propertyName)
				{
					case "DefaultColumnSettings":
						QueueInvalidation(InternalFlags.ColumnSettings);
						break;

					case "TimeZoneInfoProviderResolved":
						QueueInvalidation(InternalFlags.ProjectDates);
						break;
				}
			}
			#endregion //This
			#region ExtentTracker
			else if (dataItem is ExtentTracker<IProjectTask>)
			{
				// Any change reported by an extent tracker may alter row sizes, so row heights are
				// queued.
				QueueInvalidation(InternalFlags.RowHeights);
			}
			#endregion //ExtentTracker
			#region Table Columns
			else if (dataItem is IList<ProjectColumn>
				&& extraInfo is NotifyCollectionChangedEventArgs)
			{
				var table = this.Table;

				if (null != table && dataItem == table.Columns)
				{
					QueueInvalidation(InternalFlags.TableColumnsChanged);
				}
			}
			#endregion //Table Columns
			#region ProjectColumnSettings
			else if (dataItem is ProjectKeyedColumnSettings
				|| dataItem is IKeyedList<ProjectKeyedColumnSettings, string>)
			{
				// Keyed settings are tested before ProjectColumnSettingsBase, so a keyed item or
				// keyed list queues both flags rather than ColumnSettings alone.
				QueueInvalidation(InternalFlags.KeyedColumnSettings | InternalFlags.ColumnSettings);
			}
			else if (dataItem is ProjectColumnSettingsBase)
			{
				QueueInvalidation(InternalFlags.ColumnSettings);
			}
			#endregion //ProjectColumnSettings

			// Runs for every dataItem, matched or not.
			base.OnSubObjectPropertyChanged(dataItem, propertyName, extraInfo);
		}
		#endregion //OnSubObjectPropertyChanged

		#region ShouldQueueTouchActions
		internal override bool ShouldQueueTouchActions
		{
			get
			{
				return _chartTouchHelper.ShouldDeferMouseActions;
			}
		}
		#endregion //ShouldQueueTouchActions

		#endregion //Base class overrides

		#region Properties

			#region Public

				#region ActiveCell

		/// <summary>
		/// Identifies the <see cref="ActiveCell"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ActiveCellProperty = 
			DependencyPropertyUtilities.Register("ActiveCell",
				typeof(GanttGridCell?), typeof(XamGantt),
				DependencyPropertyUtilities.CreateMetadata(null, OnActiveCellChanged));

				#endregion //ActiveCell	
    
                #region ActiveColumn

		/// <summary>
		/// Identifies the <see cref="ActiveColumn"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ActiveColumnProperty = 
			DependencyPropertyUtilities.Register("ActiveColumn",
				typeof(GanttGridColumn?), typeof(XamGantt),
				DependencyPropertyUtilities.CreateMetadata(null, OnActiveColumnChanged));

				#endregion //ActiveColumn	
    
                #region ActiveRow

		/// <summary>
		/// Identifies the <see cref="ActiveRow"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ActiveRowProperty = 
			DependencyPropertyUtilities.Register("ActiveRow",
				typeof(GanttGridRow?), typeof(XamGantt),
				DependencyPropertyUtilities.CreateMetadata(null, OnActiveRowChanged));

				#endregion //ActiveRow	

				#region AreSelectedTasksActive

		/// <summary>
		/// The key stays private so only this class can set the value, while the public field
		/// exposes it read-only; the nullable bool can hold null as well as true or false.
		/// </summary>
		private static readonly DependencyPropertyKey AreSelectedTasksActivePropertyKey = 
			DependencyPropertyUtilities.RegisterReadOnly("AreSelectedTasksActive",
				typeof(bool?), typeof(XamGantt), null, null);

		/// <summary>
		/// Identifies the <see cref="AreSelectedTasksActive"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AreSelectedTasksActiveProperty =
			AreSelectedTasksActivePropertyKey.DependencyProperty;

				#endregion //AreSelectedTasksActive	
    
                #region AreSelectedTasksManual

		/// <summary>
		/// Read-only in the same way, with a nullable bool and no default or callback.
		/// </summary>
		private static readonly DependencyPropertyKey AreSelectedTasksManualPropertyKey = 
			DependencyPropertyUtilities.RegisterReadOnly("AreSelectedTasksManual",
				typeof(bool?), typeof(XamGantt), null, null);

		/// <summary>
		/// Identifies the <see cref="AreSelectedTasksManual"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AreSelectedTasksManualProperty =
			AreSelectedTasksManualPropertyKey.DependencyProperty;

				#endregion //AreSelectedTasksManual
    
    			#region ContextMenuProvider

		/// <summary>
		/// Identifies the <see cref="ContextMenuProvider"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ContextMenuProviderProperty = 
			DependencyPropertyUtilities.Register("ContextMenuProvider",
				typeof(GanttContextMenuProvider), typeof(XamGantt),
				DependencyPropertyUtilities.CreateMetadata(null, OnContextMenuProviderChanged));

				#endregion //ContextMenuProvider	
    
    			#region ContextMenuProviderResolved

		/// <summary>
		/// Set through this key in the constructor, so it holds either the assigned
		/// ContextMenuProvider or a default instance.
		/// </summary>
		private static readonly DependencyPropertyKey ContextMenuProviderResolvedPropertyKey = 
			DependencyPropertyUtilities.RegisterReadOnly("ContextMenuProviderResolved",
				typeof(GanttContextMenuProvider), typeof(XamGantt),
				null, OnContextMenuProviderResolvedChanged);

		/// <summary>
		/// Identifies the <see cref="ContextMenuProviderResolved"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ContextMenuProviderResolvedProperty =
			ContextMenuProviderResolvedPropertyKey.DependencyProperty;

		#endregion //ContextMenuProviderResolved	
    
                #region DefaultColumnSettings

		/// <summary>
		/// Identifies the <see cref="DefaultColumnSettings"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DefaultColumnSettingsProperty = 
			DependencyPropertyUtilities.Register("DefaultColumnSettings",
				typeof(ProjectColumnSettings), typeof(XamGantt),
				DependencyPropertyUtilities.CreateMetadata(null, OnDefaultColumnSettingsChanged));

				#endregion //DefaultColumnSettings

				#region ExpansionIndicatorStyle

		/// <summary>
		/// Identifies the <see cref="ExpansionIndicatorStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ExpansionIndicatorStyleProperty = 
			DependencyPropertyUtilities.Register("ExpansionIndicatorStyle",
				typeof(Style), typeof(XamGantt),
				null, null
			);

				#endregion //ExpansionIndicatorStyle	
    
                #region ManualValueTextBlockStyle

		/// <summary>
		/// Identifies the <see cref="ManualValueTextBlockStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ManualValueTextBlockStyleProperty = 
			DependencyPropertyUtilities.Register("ManualValueTextBlockStyle",
				typeof(Style), typeof(XamGantt),
				null, null
			);

				#endregion //ManualValueTextBlockStyle	
    
    			#region Table
    
		/// <summary>
		/// The columns of this table are the only column list whose collection changes queue
		/// TableColumnsChanged.
		/// </summary>
		private static readonly DependencyPropertyKey TablePropertyKey = 
			DependencyPropertyUtilities.RegisterReadOnly("Table",
				typeof(ProjectTable), typeof(XamGantt),
				null,
                OnTableChanged
				);

		/// <summary>
		/// Identifies the <see cref="Table"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TableProperty = TablePropertyKey.DependencyProperty;

		#endregion //Table	

				#region TaskBarHeight

		/// <summary>
		/// Identifies the <see cref="TaskBarHeight"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TaskBarHeightProperty = 
			DependencyPropertyUtilities.Register("TaskBarHeight",
				typeof(double), typeof(XamGantt),
				DependencyPropertyUtilities.CreateMetadata(12d, OnTaskBarHeightChanged));

				#endregion //TaskBarHeight	
    
    			#region TaskBarRoundingBehavior

		/// <summary>
		/// Identifies the <see cref="TaskBarRoundingBehavior"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TaskBarRoundingBehaviorProperty = 
			DependencyPropertyUtilities.Register("TaskBarRoundingBehavior",
				typeof(GanttTaskBarRoundingBehavior), typeof(XamGantt),
				DependencyPropertyUtilities.CreateMetadata(GanttTaskBarRoundingBehavior.WhenProjectTimeZoneMatchesLocal, OnTaskBarRoundingBehaviorChanged));

				#endregion //TaskBarRoundingBehavior	
    
                #region TaskDependencyLineType

		/// <summary>
		/// Identifies the <see cref="TaskDependencyLineType"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TaskDependencyLineTypeProperty = 
			DependencyPropertyUtilities.Register("TaskDependencyLineType",
				typeof(ProjectTaskDependencyLineType), typeof(XamGantt),
				DependencyPropertyUtilities.CreateMetadata(
					ProjectTaskDependencyLineType.Direct,
					OnTaskDependencyLineTypeChanged
					)
				);

				#endregion //TaskDependencyLineType	
    
                #region TaskModeResourceProvider

		/// <summary>
		/// Identifies the <see cref="TaskModeResourceProvider"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TaskModeResourceProviderProperty = 
			DependencyPropertyUtilities.Register("TaskModeResourceProvider",
				typeof(ProjectTaskModeResourceProvider), typeof(XamGantt),
				DependencyPropertyUtilities.CreateMetadata(null, OnTaskModeResourceProviderChanged));

				#endregion //TaskModeResourceProvider	
    
                #region TimescaleResolved

		/// <summary>
		/// Read-only and changed only through its private key, with a change callback.
		/// </summary>
		private static readonly DependencyPropertyKey TimescaleResolvedPropertyKey = 
			DependencyPropertyUtilities.RegisterReadOnly("TimescaleResolved",
				typeof(TimescaleBase), typeof(XamGantt),
				null, OnTimescaleResolvedChanged);

		/// <summary>
		/// Identifies the <see cref="TimescaleResolved"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TimescaleResolvedProperty =
			TimescaleResolvedPropertyKey.DependencyProperty;

		#endregion //TimescaleResolved	

				#region View

		/// <summary>
		/// OnSubObjectPropertyChanged compares notifying views against this value, so only the
		/// current view's TableKey or Settings changes queue work.
		/// </summary>
		private static readonly DependencyPropertyKey ViewPropertyKey = 
			DependencyPropertyUtilities.RegisterReadOnly("View",
				typeof(ProjectView), typeof(XamGantt),
				null,
                OnViewChanged
				);

		/// <summary>
		/// Identifies the <see cref="View"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ViewProperty = ViewPropertyKey.DependencyProperty;

		#endregion //View	
    
                #region ViewKey

		/// <summary>
		/// Identifies the <see cref="ViewKey"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ViewKeyProperty = 
			DependencyPropertyUtilities.Register("ViewKey",
				typeof(string), typeof(XamGantt),
				DependencyPropertyUtilities.CreateMetadata(null, OnViewKeyChanged));

				#endregion //ViewKey	
    
                #region ViewSettings

		/// <summary>
		/// Identifies the <see cref="ViewSettings"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ViewSettingsProperty = 
			DependencyPropertyUtilities.Register("ViewSettings",
				typeof(ProjectViewSettings), typeof(XamGantt),
				DependencyPropertyUtilities.CreateMetadata(null, OnViewSettingsChanged));

				#endregion //ViewSettings	
    
                #region VisibleDateRange

		/// <summary>
		/// Identifies the <see cref="VisibleDateRange"/> dependency property
		/// </summary>
		public static readonly DependencyProperty VisibleDateRangeProperty = 
			DependencyPropertyUtilities.Register("VisibleDateRange",
				typeof(DateRange?), typeof(XamGantt),
				DependencyPropertyUtilities.CreateMetadata(null, OnVisibleDateRangeChanged));

				#endregion //VisibleDateRange

				#region CollectionView

		/// <summary>
		/// Internal and read-only; OnProjectChanged resets it to null when it was built for the
		/// project being replaced.
		/// </summary>
		private static readonly DependencyPropertyKey CollectionViewPropertyKey =
			DependencyPropertyUtilities.RegisterReadOnly("CollectionView",
				typeof(ProjectTaskCollectionView), typeof(XamGantt),
				null, OnCollectionViewChanged);

		/// <summary>
		/// Identifies the <see cref="CollectionView"/> dependency property.
		/// </summary>
		/// <seealso cref="CollectionView"/>
		internal static readonly DependencyProperty CollectionViewProperty =
			CollectionViewPropertyKey.DependencyProperty;

		#endregion //CollectionView

			#endregion //Public

			#region Private/Internal

				#region GridActiveItem

		/// <summary>
		/// Private dependency property; setting it runs OnGridActiveItemChanged.
		/// </summary>
		private static readonly DependencyProperty GridActiveItemProperty = DependencyPropertyUtilities.Register("GridActiveItem",
				typeof(object), typeof(XamGantt),
				DependencyPropertyUtilities.CreateMetadata(null, OnGridActiveItemChanged)
			);

				#endregion //GridActiveItem

				#region GridScrollBarVisibility

		/// <summary>
		/// Starts as Visible using a shared boxed value; changes run
		/// OnGridScrollBarVisibilityChanged.
		/// </summary>
		private static readonly DependencyProperty GridScrollBarVisibilityProperty = DependencyPropertyUtilities.Register("GridScrollBarVisibility",
				typeof(Visibility), typeof(XamGantt),
				DependencyPropertyUtilities.CreateMetadata(KnownBoxes.VisibilityVisibleBox, OnGridScrollBarVisibilityChanged)
			);

				#endregion //GridScrollBarVisibility

			#endregion //Private/Internal

		#endregion //Properties	

        #region Events

        #region ActiveCellChanged

        /// <summary>
        /// Backing delegate for ActiveCellChanged; like the other handler fields below, it is null
        /// until a handler is attached.
        /// </summary>
        private EventHandler<EventArgs> _activeCellChanged;

        #endregion //ActiveCellChanged

        #region GridCellChanged

        private EventHandler<GanttGridCellChangedEventArgs> _gridCellChanged;

        #endregion //GridCellChanged	
    
        #region GridCellChanging

        /// <summary>
        /// Changing and changed pairs, such as cell and column visibility changes, each have a
        /// separate delegate field.
        /// </summary>
        private EventHandler<GanttGridCellChangingEventArgs> _gridCellChanging;

        #endregion //GridCellChanging	
    
        #region ContextMenuOpening

        private EventHandler<GanttContextMenuOpeningEventArgs> _contextMenuOpening;

        #endregion //ContextMenuOpening	
    
        #region GridColumnVisibilityChanged

        private EventHandler<GanttGridColumnVisibilityChangedEventArgs> _gridColumnVisibilityChanged;

        #endregion //GridColumnVisibilityChanged

        #region GridColumnVisibilityChanging

        private EventHandler<GanttGridColumnVisibilityChangingEventArgs> _gridColumnVisibilityChanging;

        #endregion //GridColumnVisibilityChanging	
    
        #region CommandExecuted

        private EventHandler<GanttCommandExecutedEventArgs> _commandExecuted;

        #endregion //CommandExecuted	
    
        #region CommandExecuting

        private EventHandler<GanttCommandExecutingEventArgs> _commandExecuting;

        #endregion //CommandExecuting	
    
        #region GridSelectedCellsChanged

        /// <summary>
        /// The three selection delegates share one generic argument type, with cells, columns and
        /// rows as the item type.
        /// </summary>
        private EventHandler<GanttGridSelectionChangedEventArgs<GanttGridCell>> _gridSelectedCellsChanged;

        #endregion //GridSelectedCellsChanged	
    
        #region GridSelectedColumnsChanged

        private EventHandler<GanttGridSelectionChangedEventArgs<GanttGridColumn>> _gridSelectedColumnsChanged;

        #endregion //GridSelectedColumnsChanged	
    
        #region GridSelectedRowsChanged

        private EventHandler<GanttGridSelectionChangedEventArgs<GanttGridRow>> _gridSelectedRowsChanged;

        #endregion //GridSelectedRowsChanged	
    
        #region TaskBarDragCompleted

        /// <summary>
        /// Task bar drag events keep separate delegates for starting, dragging and completion.
        /// </summary>
        private EventHandler<GanttTaskBarDragCompletedEventArgs> _taskBarDragCompleted;

        #endregion //TaskBarDragCompleted	
    
        #region TaskBarDragging

        private EventHandler<GanttTaskBarDraggingEventArgs> _taskBarDragging;

        #endregion //TaskBarDragging	
    
        #region TaskBarDragStarting

        private EventHandler<GanttTaskBarDragStartingEventArgs> _taskBarDragStarting;

        #endregion //TaskBarDragStarting	
    
        #region TaskDependencyDragCompleted

        /// <summary>
        /// Last delegate field; it holds handlers for completed dependency drags.
        /// </summary>
        private EventHandler<GanttTaskDependencyDragCompletedEventArgs> _taskDependencyDragCompleted;

        #endregion //TaskDependencyDragCompleted	

        #endregion //Events

    }
}
