using System;
using System.Windows;
using System.Collections;
using Infragistics.Collections;
using System.Collections.Generic;
using Infragistics;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// A <see cref="Project"/> class that allows users to provide data sources for bound to mapping the the project data.
	/// </summary>
	public class ListBackedProject : Project
	{
		#region Static Members

		#region RootTaskDataItemId
		/// <summary>
		/// Identifies the <see cref="RootTaskDataItemId"/> dependency property.
		/// </summary>
		/// <seealso cref="RootTaskDataItemId"/>
		public static readonly DependencyProperty RootTaskDataItemIdProperty =
			DependencyPropertyUtilities.Register("RootTaskDataItemId",
			typeof(string), typeof(ListBackedProject),
			DependencyPropertyUtilities.CreateMetadata(null as string,
			new PropertyChangedCallback(OnRootTaskDataItemIdChanged))
		);

		/// <summary>
		/// This only notifies listeners. Nothing in this class rebuilds the task tree here. The
		/// task list manager reads RootTaskDataItemId only when it builds a new tree after its List
		/// changes.
		/// </summary>
		private static void OnRootTaskDataItemIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ListBackedProject project = (ListBackedProject)d;
			
			ScheduleUtilities.NotifyListenersHelper(d, e, project.Listeners, false, false);
		}

		/// <summary>
		/// Returns/sets the DataItem ID for the DataItem from which the RootTask
		/// will be generated.
		/// </summary>
		/// <seealso cref="RootTaskDataItemIdProperty"/>
		/// <seealso cref="DependencyProperty"/>
		public string RootTaskDataItemId
		{
			get { return (string)this.GetValue(RootTaskDataItemIdProperty); }
			set { this.SetValue(RootTaskDataItemIdProperty, value); }
		}
		#endregion //RootTaskDataItemId

		#region CalendarItemsSource
		/// <summary>
		/// Identifies the <see cref="CalendarItemsSource"/> dependency property.
		/// </summary>
		/// <seealso cref="CalendarItemsSource"/>
		public static readonly DependencyProperty CalendarItemsSourceProperty =
			DependencyPropertyUtilities.Register("CalendarItemsSource",
			typeof(IEnumerable), typeof(ListBackedProject),
			DependencyPropertyUtilities.CreateMetadata(null as IEnumerable,
			new PropertyChangedCallback(OnCalendarItemsSourceChanged))
		);

		private static void OnCalendarItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ListBackedProject project = (ListBackedProject)d;
			// A null value, or a value that is not an IEnumerable, reaches the manager as null,
			// which unbinds that list.
			project._calendarListManager.List = e.NewValue as IEnumerable;

			ScheduleUtilities.NotifyListenersHelper(d, e, project.Listeners, false, false);
		}

		/// <summary>
		/// Returns/sets the items source used to generate calendar data for the <see cref="ListBackedProject"/>.
		/// </summary>
		/// <seealso cref="CalendarItemsSourceProperty"/>
		/// <seealso cref="ListBackedProject.ResourceItemsSource"/>
		/// <seealso cref="ListBackedProject.TaskItemsSource"/>
		/// <seealso cref="DependencyProperty"/>
		public IEnumerable CalendarItemsSource
		{
			get { return (IEnumerable)this.GetValue(CalendarItemsSourceProperty); }
			set { this.SetValue(CalendarItemsSourceProperty, value); }
		}
		#endregion //CalendarItemsSource

		#region CalendarPropertyMappings
		/// <summary>
		/// Identifies the <see cref="CalendarPropertyMappings"/> dependency property.
		/// </summary>
		/// <seealso cref="CalendarPropertyMappings"/>
		public static readonly DependencyProperty CalendarPropertyMappingsProperty =
			DependencyPropertyUtilities.Register("CalendarPropertyMappings",
			typeof(ProjectCalendarPropertyMappingCollection), typeof(ListBackedProject),
			DependencyPropertyUtilities.CreateMetadata(null as ProjectCalendarPropertyMappingCollection,
			new PropertyChangedCallback(OnCalendarPropertyMappingsChanged))
		);

		private static void OnCalendarPropertyMappingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ListBackedProject project = (ListBackedProject)d;
			// The manager takes the same collection instance, so later edits to the collection are
			// seen through the manager rather than through this callback.
			project._calendarListManager.Mappings = e.NewValue as ProjectCalendarPropertyMappingCollection;

			ScheduleUtilities.NotifyListenersHelper(d, e, project.Listeners, false, false);
		}

		/// <summary>
		/// Returns/sets the collection that maps data source fields to calendar properties.
		/// </summary>
		/// <seealso cref="CalendarPropertyMappingsProperty"/>
		/// <seealso cref="ListBackedProject.CalendarItemsSource"/>
		/// <seealso cref="DependencyProperty"/>
		public ProjectCalendarPropertyMappingCollection CalendarPropertyMappings
		{
			get { return (ProjectCalendarPropertyMappingCollection)this.GetValue(CalendarPropertyMappingsProperty); }
			set { this.SetValue(CalendarPropertyMappingsProperty, value); }
		}
		#endregion //CalendarPropertyMappings

		#region ResourceItemsSource
		/// <summary>
		/// Identifies the <see cref="ResourceItemsSource"/> dependency property.
		/// </summary>
		/// <seealso cref="ResourceItemsSource"/>
		public static readonly DependencyProperty ResourceItemsSourceProperty =
			DependencyPropertyUtilities.Register("ResourceItemsSource",
			typeof(IEnumerable), typeof(ListBackedProject),
			DependencyPropertyUtilities.CreateMetadata(null as IEnumerable,
			new PropertyChangedCallback(OnResourceItemsSourceChanged))
		);

		private static void OnResourceItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ListBackedProject project = (ListBackedProject)d;
			project._resourceListManager.List = e.NewValue as IEnumerable;

			ScheduleUtilities.NotifyListenersHelper(d, e, project.Listeners, false, false);
		}

		/// <summary>
		/// Returns/sets the items source used to generate resource data for the <see cref="ListBackedProject"/>.
		/// </summary>
		/// <seealso cref="ResourceItemsSourceProperty"/>
		/// <seealso cref="ListBackedProject.CalendarItemsSource"/>
		/// <seealso cref="ListBackedProject.TaskItemsSource"/>
		/// <seealso cref="DependencyProperty"/>
		public IEnumerable ResourceItemsSource
		{
			get { return (IEnumerable)this.GetValue(ResourceItemsSourceProperty); }
			set { this.SetValue(ResourceItemsSourceProperty, value); }
		}
		#endregion //ResourceItemsSource

		#region ResourcePropertyMappings
		/// <summary>
		/// Identifies the <see cref="ResourcePropertyMappings"/> dependency property.
		/// </summary>
		/// <seealso cref="ResourcePropertyMappings"/>
		public static readonly DependencyProperty ResourcePropertyMappingsProperty =
			DependencyPropertyUtilities.Register("ResourcePropertyMappings",
			typeof(ProjectResourcePropertyMappingCollection), typeof(ListBackedProject),
			DependencyPropertyUtilities.CreateMetadata(null as ProjectResourcePropertyMappingCollection,
			new PropertyChangedCallback(OnResourcePropertyMappingsChanged))
		);

		private static void OnResourcePropertyMappingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ListBackedProject project = (ListBackedProject)d;
			project._resourceListManager.Mappings = e.NewValue as ProjectResourcePropertyMappingCollection;

			ScheduleUtilities.NotifyListenersHelper(d, e, project.Listeners, false, false);
		}

		/// <summary>
		/// Returns/sets the collection that maps data source fields to resource properties.
		/// </summary>
		/// <seealso cref="ResourcePropertyMappingsProperty"/>
		/// <seealso cref="ListBackedProject.CalendarPropertyMappings"/>
		/// <seealso cref="ListBackedProject.TaskPropertyMappings"/>
		/// <seealso cref="DependencyProperty"/>
		public ProjectResourcePropertyMappingCollection ResourcePropertyMappings
		{
			get { return (ProjectResourcePropertyMappingCollection)this.GetValue(ResourcePropertyMappingsProperty); }
			set { this.SetValue(ResourcePropertyMappingsProperty, value); }
		} 
		#endregion //ResourcePropertyMappings

		#region TaskItemsSource
		/// <summary>
		/// Identifies the <see cref="TaskItemsSource"/> dependency property.
		/// </summary>
		/// <seealso cref="TaskItemsSource"/>
		public static readonly DependencyProperty TaskItemsSourceProperty =
			DependencyPropertyUtilities.Register("TaskItemsSource",
			typeof(IEnumerable), typeof(ListBackedProject),
			DependencyPropertyUtilities.CreateMetadata(null as IEnumerable,
			new PropertyChangedCallback(OnTaskItemsSourceChanged))
		);

		private static void OnTaskItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ListBackedProject project = (ListBackedProject)d;
			project._taskListManager.List = e.NewValue as IEnumerable;

			ScheduleUtilities.NotifyListenersHelper(d, e, project.Listeners, false, false);
		}

		/// <summary>
		/// Returns/sets the items source used to generate task data for the <see cref="ListBackedProject"/>.
		/// </summary>
		/// <seealso cref="TaskItemsSourceProperty"/>
		/// <seealso cref="ListBackedProject.CalendarItemsSource"/>
		/// <seealso cref="ListBackedProject.ResourceItemsSource"/>
		/// <seealso cref="DependencyProperty"/>
		public IEnumerable TaskItemsSource
		{
			get { return (IEnumerable)this.GetValue(TaskItemsSourceProperty); }
			set { this.SetValue(TaskItemsSourceProperty, value); }
		}
		#endregion //TaskItemsSource

		#region TaskPropertyMappings
		/// <summary>
		/// Identifies the <see cref="TaskPropertyMappings"/> dependency property.
		/// </summary>
		/// <seealso cref="TaskPropertyMappings"/>
		public static readonly DependencyProperty TaskPropertyMappingsProperty =
			DependencyPropertyUtilities.Register("TaskPropertyMappings",
			typeof(ProjectTaskPropertyMappingCollection), typeof(ListBackedProject),
			DependencyPropertyUtilities.CreateMetadata(null as ProjectTaskPropertyMappingCollection,
			new PropertyChangedCallback(OnTaskPropertyMappingsChanged))
		);

		private static void OnTaskPropertyMappingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ListBackedProject project = (ListBackedProject)d;
			project._taskListManager.Mappings = e.NewValue as ProjectTaskPropertyMappingCollection;

			ScheduleUtilities.NotifyListenersHelper(d, e, project.Listeners, false, false);
		}

		/// <summary>
		/// Returns/sets the collection that maps data source fields to task properties.
		/// </summary>
		/// <seealso cref="TaskPropertyMappingsProperty"/>
		/// <seealso cref="ListBackedProject.CalendarPropertyMappings"/>
		/// <seealso cref="ListBackedProject.ResourcePropertyMappings"/>
		/// <seealso cref="DependencyProperty"/>
		public ProjectTaskPropertyMappingCollection TaskPropertyMappings
		{
			get { return (ProjectTaskPropertyMappingCollection)this.GetValue(TaskPropertyMappingsProperty); }
			set { this.SetValue(TaskPropertyMappingsProperty, value); }
		}
		#endregion //TaskPropertyMappings
		#endregion //Static Members

		#region Member Variables

		internal readonly ProjectTaskListManager _taskListManager;
		internal readonly ProjectResourceListManager _resourceListManager;
		internal readonly ProjectCalendarListManager _calendarListManager;
		private IPropertyChangeListener _listManagerListener;
		#endregion //Member Variables

		#region Constructor
		/// <summary>
		/// Creates a new <see cref="ListBackedProject"/> instance.
		/// </summary>
		public ListBackedProject()
		{
			// The callback gets the project as p instead of capturing this, so the delegate holds
			// no closure over the instance.
			_listManagerListener = new PropertyChangeListener<ListBackedProject>(this, (p, s, n, o) => p.OnListManagerSubObjPropChanged(s, n, o), false);

			// The three managers must exist before the mapping properties are set below. Each
			// mapping-changed callback writes straight into its manager's Mappings and would fail
			// on a null field.
			ScheduleUtilities.ManageListenerHelper(ref _taskListManager, new ProjectTaskListManager(this), _listManagerListener, false);
			ScheduleUtilities.ManageListenerHelper(ref _resourceListManager, new ProjectResourceListManager(this), _listManagerListener, false);
			ScheduleUtilities.ManageListenerHelper(ref _calendarListManager, new ProjectCalendarListManager(this), _listManagerListener, false);

			// Each assignment raises its changed callback, which passes the new collection to its
			// manager and notifies listeners. Every new project therefore starts with empty,
			// non-null mapping collections.
			this.CalendarPropertyMappings = new ProjectCalendarPropertyMappingCollection();
			this.ResourcePropertyMappings = new ProjectResourcePropertyMappingCollection();
			this.TaskPropertyMappings = new ProjectTaskPropertyMappingCollection();

			//Initialize Calendars and ResourceItems with the collection to Project's manager
			((ListBackedProjectResourceCollection)this.ResourceItems).Initialize();
			((ListBackedProjectCalendarCollection)this.Calendars).Initialize();

		}
		#endregion //Constructor

		#region Base class overrides

		#region CreateCalendars
		/// <summary>
		/// The constructor casts Calendars to ListBackedProjectCalendarCollection, so this override
		/// has to keep returning that type.
		/// </summary>
		internal override ProjectCalendarCollection CreateCalendars()
		{
			return new ListBackedProjectCalendarCollection(this);
		}
		#endregion //CreateCalendars

		#region CreateResources
		/// <summary>
		/// The constructor casts ResourceItems to ListBackedProjectResourceCollection, so this
		/// override has to keep returning that type.
		/// </summary>
		internal override ProjectResourceCollection CreateResources()
		{
			return new ListBackedProjectResourceCollection(this);
		}
		#endregion //CreateResources

		#region GetErrors
		/// <summary>
		/// Retrieves a complete list of the errors associated with the data in this object.
		/// </summary>
		/// <param name="errors">The list of errors to which the errors should be added.</param>
		/// <seealso cref="Project.GetErrors(List&lt;DataErrorInfo&gt;)"/>
		protected override void GetErrors(List<DataErrorInfo> errors)
		{
			// The base errors come first, then the blocking errors kept by the task, resource and
			// calendar managers, in that order. Each manager adds nothing if it has never recorded
			// a blocking error.
			base.GetErrors(errors);

			ProjectUtilities.GetListManagerErrors(_taskListManager, errors);
			ProjectUtilities.GetListManagerErrors(_resourceListManager, errors);
			ProjectUtilities.GetListManagerErrors(_calendarListManager, errors);
		}
		#endregion //GetErrors

		#region IsEditingAllowedOverride
		/// <summary>
		/// While a task list is bound, a property can only be edited if it is mapped to a field in
		/// the source. With no list, the base rules decide alone.
		/// </summary>
		internal override bool IsEditingAllowedOverride(ProjectTaskProperty property)
		{
			if (_taskListManager.List != null)
			{
				if (false == _taskListManager.HasMappedField(property, true, false))
					return false;
			}

			return base.IsEditingAllowedOverride(property);
		}
		#endregion //IsEditingAllowedOverride

		#region IsFeatureSupportedOverride
		/// <summary>
		/// While a task list is bound, each listed feature needs its backing fields mapped.
		/// Features not named in the switch, and every feature when no list is bound, fall through
		/// to the base result.
		/// </summary>
		internal override bool IsFeatureSupportedOverride(ProjectFeature feature)
		{
			if (_taskListManager.List != null)
			{
				switch (feature)
				{
					case ProjectFeature.ManualTasks:
						if (false == _taskListManager.HasMappedField(ProjectTaskProperty.IsManual, true, false))
							return false;

						break;

					case ProjectFeature.EstimatedTaskDurations:
						if (false == _taskListManager.HasMappedField(ProjectTaskProperty.IsEstimated, true, false))
							return false;

						break;

					// PercentComplete needs ActualStart plus either PercentComplete or
					// ActualDuration. For example, ActualStart with ActualDuration passes, while
					// PercentComplete without ActualStart fails.
					case ProjectFeature.PercentComplete:
						if (false == _taskListManager.HasMappedField(ProjectTaskProperty.ActualStart, true, false))
							return false;

						if (false == _taskListManager.HasMappedField(ProjectTaskProperty.PercentComplete, true, false))
							if (false == _taskListManager.HasMappedField(ProjectTaskProperty.ActualDuration, true, false))
								return false;
						break;

					case ProjectFeature.Predecessors:
						if (false == _taskListManager.HasMappedField(ProjectTaskProperty.Predecessors, true, false))
							return false;

						break;

					case ProjectFeature.Resources:
						if (false == _taskListManager.HasMappedField(ProjectTaskProperty.Resources, true, false))
							return false;

						break;
				}
			}

			return base.IsFeatureSupportedOverride(feature);
		}
		#endregion //IsFeatureSupportedOverride

		#region OnTaskDataItemIdInitializing
		/// <summary>
		/// Raises the <see cref="TaskDataItemIdInitializing"/> event.
		/// </summary>
		/// <param name="e">The <see cref="TaskDataItemIdInitializingEventArgs"/> that contains the event details.</param>
		protected virtual void OnTaskDataItemIdInitializing(TaskDataItemIdInitializingEventArgs e)
		{
			this.RaiseEventWithoutDeferRefresh(this.TaskDataItemIdInitializing, e);
		}

		/// <summary>
		/// Event Notifier
		/// </summary>
		public event EventHandler<TaskDataItemIdInitializingEventArgs> TaskDataItemIdInitializing;

		/// <summary>
		/// Returns whatever id the args hold after all handlers have run. The createNewId delegate
		/// is handed to the args and is not called here.
		/// </summary>
		internal object RaiseTaskDataItemIdInitializing(ProjectTask task, object dataItem, Func<object> createNewId)
		{
			TaskDataItemIdInitializingEventArgs args = new TaskDataItemIdInitializingEventArgs(task, dataItem, createNewId);
			this.OnTaskDataItemIdInitializing(args);
			return args.DataItemIdInternal;
		}
		#endregion //OnTaskDataItemIdInitializing

		#region ProcessEndLoadData
		internal override void ProcessEndLoadData()
		{
			// Because we are telling the managers to be passive we need to mark
			// clean any active changes that we got after the first load (the load we did with no
			// list, which could dirty all the data).  When we mark the data clean, we need to
			// mark any pending actions as clean since they forced the first load which is
			// now entirely irrelevant since we have a list.
			_calendarListManager.MarkCleanPendingDirtyResults();
			_resourceListManager.MarkCleanPendingDirtyResults();
			_taskListManager.MarkCleanPendingDirtyResults();
		}
		#endregion //ProcessEndLoadData

		#endregion //Base class overrides

		#region Methods

		/// <summary>
		/// This receives notifications from the three list managers. Senders that are not an
		/// IListManager, and property names other than the three below, are ignored.
		/// </summary>
		private void OnListManagerSubObjPropChanged(object sender, string property, object extraInfo)
		{
			if (sender is IListManager)
			{
				switch (property)
				{
					// ProjectListManager.ClearErrors raises this when it drops its stored blocking
					// errors, so the project's cached error list must be rebuilt.
					case "InvalidateErrors":
						this.InvalidateErrors();
						break;
					case "Error":
						// Every error a manager reports comes through here and is logged, whether
						// or not it is blocking. Only blocking errors are also kept for GetErrors.
						DataErrorInfo error = extraInfo as DataErrorInfo;
						if (null != error)
							ScheduleUtilities.LogDebuggerError("Data Binding", error);
						break;
					case "FieldValueAccessors":
						// Only the task manager's mappings feed IsEditingAllowedOverride and
						// IsFeatureSupportedOverride. Accessor changes on the resource or calendar
						// managers therefore need no re-evaluation.
						if (sender is ProjectTaskListManager)
						{
							// We don't need to pass an argument to DirtyIsEditingAllowed and DirtyIsFeatureSupported, because there
							// are no other properties on the manager that would change the results of those methods anymore.
							this.DirtyIsEditingAllowed();
							this.DirtyIsFeatureSupported();
						}
						break;
				}
			}
		}
		#endregion //Methods
	}
}
