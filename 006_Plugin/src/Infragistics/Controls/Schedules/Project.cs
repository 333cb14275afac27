using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using Infragistics;
using Infragistics.Collections;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// A project plan: its tasks (under <see cref="RootTask"/>), calendars and resources, its start (or finish)
	/// and its settings. It schedules the automatically scheduled tasks: each starts as soon as its predecessors,
	/// constraints and the project calendar's working time allow, summary tasks span their subtasks, and the
	/// critical path is found from the slack of each task.
	/// </summary>
	/// <remarks>
	/// <para class="body">All dates of the project and its tasks are kept in UTC; the schedule is worked out in
	/// the time zone of <see cref="CalculationTimeZoneToken"/> (the local time zone by default).</para>
	/// </remarks>
	public class Project : FrameworkElement, ISupportPropertyChangeNotifications
	{
		#region Member Variables

		/// <summary>The comparer of the keys of the project's keyed collections (columns, tables, views, calendars).</summary>
		public static readonly StringComparer KeyCollectionComparer = StringComparer.InvariantCultureIgnoreCase;

		private readonly PropertyChangeListenerList _listeners = new PropertyChangeListenerList();
		private readonly PropertyChangeListener<Project> _subObjectListener;
		private ProjectTask _rootTask;
		private ProjectCalendarCollection _calendars;
		private ProjectResourceCollection _resources;
		private ProjectCalendar _defaultCalendar;
		private string _calendarId;
		private DateTime _start;
		private DateTime _finish;
		private bool _isScheduledFromStart = true;
		private bool _isReadOnly;
		private ProjectSettings _settings;
		private ProjectSettings _defaultSettings;
		private ProjectTaskSettings _taskSettings;
		private TimeZoneInfoProvider _timeZoneInfoProvider;
		private DateCalculator _dateCalculator;
		private TaskCollectionViewManager _taskCollectionViewManager;
		private TableHelper _tableHelper;
		private int _loadDataCount;
		private int _deferRecalculateCount;
		private bool _isRecalculatePending;
		private bool _isCalculating;
		private int _transactionCount;
		private ProjectTransaction _transaction;
		private readonly List<ProjectTaskDependency> _pendingRespectLinks = new List<ProjectTaskDependency>();
		private DataErrorInfo _blockingError;

		#endregion //Member Variables

		#region Constructor

		public Project()
		{
			_subObjectListener = new PropertyChangeListener<Project>(this, OnSubObjectPropertyChanged, false);

			DateTime today = DateTime.Today;
			_start = _finish = today.ToUniversalTime();

			_rootTask = new ProjectTask(this);
			_rootTask.TaskName = SR.GetString("DefaultRootTaskName");
			_rootTask.IsManual = false;
			_rootTask.AddListener(_subObjectListener, false);
		}

		#endregion //Constructor

		#region Properties

		#region Public Properties

		/// <summary>The task whose subtasks are the tasks of the project; it summarizes the whole project.</summary>
		public ProjectTask RootTask
		{
			get { return _rootTask; }
			// a list backed project takes its root task from its data source
			internal set
			{
				if (value == _rootTask || value == null)
					return;

				_rootTask.RemoveListener(_subObjectListener);
				_rootTask.SetRootProject(null);

				_rootTask = value;
				_rootTask.SetRootProject(this);
				_rootTask.AddListener(_subObjectListener, false);

				this.RaisePropertyChanged("RootTask");
				this.TryRecalculateOnEdit();
			}
		}

		/// <summary>The start of the project (UTC): the tasks scheduled from start begin no earlier.</summary>
		public DateTime Start
		{
			get { return _start; }
			set
			{
				if (_start == value)
					return;

				_start = value;
				this.RaisePropertyChanged("Start");
				this.TryRecalculateOnEdit();
			}
		}

		/// <summary>The finish of the project (UTC): the latest finish of its tasks (or the date it is scheduled back from).</summary>
		public DateTime Finish
		{
			get { return _finish; }
			set
			{
				if (_finish == value)
					return;

				_finish = value;
				this.RaisePropertyChanged("Finish");

				if (!_isScheduledFromStart)
					this.TryRecalculateOnEdit();
			}
		}

		/// <summary>Whether the tasks are scheduled forward from <see cref="Start"/> (true) or back from <see cref="Finish"/>.</summary>
		public bool IsScheduledFromStart
		{
			get { return _isScheduledFromStart; }
			set
			{
				if (_isScheduledFromStart == value)
					return;

				_isScheduledFromStart = value;
				this.RaisePropertyChanged("IsScheduledFromStart");
				this.TryRecalculateOnEdit();
			}
		}

		/// <summary>Whether the tasks of the project may not be changed.</summary>
		public bool IsReadOnly
		{
			get { return _isReadOnly; }
			set
			{
				if (_isReadOnly == value)
					return;

				_isReadOnly = value;
				this.RaisePropertyChanged("IsReadOnly");
			}
		}

		/// <summary>The calendars of the project.</summary>
		public ProjectCalendarCollection Calendars
		{
			get
			{
				if (_calendars == null)
				{
					_calendars = this.CreateCalendars();
					_calendars.PropChangeListeners.Add(_subObjectListener, false);
				}

				return _calendars;
			}
		}

		/// <summary>The <see cref="ProjectCalendar.UniqueId"/> of the calendar the project is scheduled with.</summary>
		public string CalendarId
		{
			get { return _calendarId; }
			set
			{
				if (_calendarId == value)
					return;

				_calendarId = value;
				this.RaisePropertyChanged("CalendarId");
				this.RaisePropertyChanged("CalendarResolved");
				this.TryRecalculateOnEdit();
			}
		}

		/// <summary>The calendar the project is scheduled with: the one of <see cref="CalendarId"/>, else the first, else a standard calendar.</summary>
		public ProjectCalendar CalendarResolved
		{
			get
			{
				var calendars = this.Calendars;
				ProjectCalendar calendar = null;

				if (_calendarId != null)
					calendar = calendars.FirstOrDefault(c => KeyCollectionComparer.Equals(c.UniqueId, _calendarId));

				if (calendar == null && calendars.Count > 0 && _calendarId == null)
					calendar = calendars[0];

				if (calendar == null)
				{
					if (_defaultCalendar == null)
						_defaultCalendar = ProjectCalendar.CreateStandardCalendar();

					calendar = _defaultCalendar;
				}

				return calendar;
			}
		}

		/// <summary>The resources of the project.</summary>
		public ProjectResourceCollection Resources
		{
			get
			{
				if (_resources == null)
				{
					_resources = this.CreateResources();
					_resources.PropChangeListeners.Add(_subObjectListener, false);
				}

				return _resources;
			}
		}

		internal ProjectResourceCollection ResourceItems
		{
			get { return this.Resources; }
		}

		/// <summary>The settings of the project (null: the defaults).</summary>
		public ProjectSettings Settings
		{
			get { return _settings; }
			set
			{
				if (_settings == value)
					return;

				PropertyChangeListenerList.ManageListenerHelper(ref _settings, value, _subObjectListener, false);
				this.RaisePropertyChanged("Settings");
				this.RaisePropertyChanged("SettingsResolved");
				this.TryRecalculateOnEdit();
			}
		}

		/// <summary>The settings in effect: <see cref="Settings"/> or the defaults.</summary>
		public ProjectSettings SettingsResolved
		{
			get
			{
				if (_settings != null)
					return _settings;

				if (_defaultSettings == null)
					_defaultSettings = new ProjectSettings();

				return _defaultSettings;
			}
		}

		/// <summary>The settings of the tasks that have none of their own.</summary>
		public ProjectTaskSettings TaskSettings
		{
			get { return _taskSettings; }
			set
			{
				if (_taskSettings == value)
					return;

				PropertyChangeListenerList.ManageListenerHelper(ref _taskSettings, value, _subObjectListener, false);
				this.RaisePropertyChanged("TaskSettings");
			}
		}

		/// <summary>The provider of the time zones (null: the default provider).</summary>
		public TimeZoneInfoProvider TimeZoneInfoProvider
		{
			get { return _timeZoneInfoProvider; }
			set
			{
				if (_timeZoneInfoProvider == value)
					return;

				_timeZoneInfoProvider = value;
				this.RaisePropertyChanged("TimeZoneInfoProvider");
				this.RaisePropertyChanged("TimeZoneInfoProviderResolved");
				this.TryRecalculateOnEdit();
			}
		}

		/// <summary>The provider of the time zones in effect.</summary>
		public TimeZoneInfoProvider TimeZoneInfoProviderResolved
		{
			get { return _timeZoneInfoProvider ?? TimeZoneInfoProvider.DefaultProvider; }
		}

		/// <summary>The errors that keep the project from being shown (e.g. a bad data binding), or null.</summary>
		public DataErrorInfo BlockingError
		{
			get { return _blockingError; }
			private set
			{
				if (_blockingError == value)
					return;

				_blockingError = value;
				this.RaisePropertyChanged("BlockingError");
			}
		}

		#endregion //Public Properties

		#region Internal Properties

		/// <summary>The time zone the schedule is worked out in.</summary>
		internal TimeZoneToken CalculationTimeZoneToken
		{
			get { return this.TimeZoneInfoProviderResolved.LocalToken; }
		}

		/// <summary>Adds and subtracts working time with the project calendar.</summary>
		internal DateCalculator DateCalculator
		{
			get
			{
				if (_dateCalculator == null)
					_dateCalculator = new DateCalculator(this);

				return _dateCalculator;
			}
		}

		internal TaskCollectionViewManager TaskCollectionViewManager
		{
			get
			{
				if (_taskCollectionViewManager == null)
					_taskCollectionViewManager = new TaskCollectionViewManager(this);

				return _taskCollectionViewManager;
			}
		}

		/// <summary>The columns the task grid can show: the built-in task properties and the custom columns.</summary>
		internal IKeyedList<ProjectColumnDefinition, string> AllTaskColumns
		{
			get { return this.TableHelper.AllColumns; }
		}

		private TableHelper TableHelper
		{
			get
			{
				if (_tableHelper == null)
				{
					_tableHelper = new TableHelper();
					ProjectUtilities.AddBuiltInTaskColumns(_tableHelper.BuiltInColumns);
					_tableHelper.AddListener(_subObjectListener, false);
				}

				return _tableHelper;
			}
		}

		/// <summary>The listeners of this project's changes.</summary>
		internal PropertyChangeListenerList Listeners
		{
			get { return _listeners; }
		}

		/// <summary>Whether data is being loaded (between <see cref="BeginLoadData"/> and <see cref="EndLoadData"/>).</summary>
		internal bool IsInitializingData
		{
			get { return _loadDataCount > 0; }
		}

		internal bool IsInitializing
		{
			get { return this.IsInitializingData; }
		}

		internal bool IsCalculating
		{
			get { return _isCalculating; }
		}

		#endregion //Internal Properties

		#endregion //Properties

		#region Methods

		#region Public Methods

		/// <summary>Starts loading data: changes are not checked nor scheduled until <see cref="EndLoadData"/>.</summary>
		public void BeginLoadData()
		{
			_loadDataCount++;
		}

		/// <summary>Ends loading data and schedules the project.</summary>
		public void EndLoadData()
		{
			if (_loadDataCount == 0)
				return;

			_loadDataCount--;

			if (_loadDataCount == 0)
			{
				this.ProcessEndLoadData();
				this.Calculate();
			}
		}

		/// <summary>Schedules the project now.</summary>
		public void Calculate()
		{
			if (_isCalculating)
				return;

			_isCalculating = true;
			_isRecalculatePending = false;

			try
			{
				new ProjectScheduler(this).Calculate();
				this.ProcessPendingRespectLinks();
			}
			finally
			{
				_isCalculating = false;
			}

			this.RaisePropertyChanged("Finish");
			this.RaisePropertyChanged("CalculationVersion");
		}

		/// <summary>Suspends the scheduling until the returned object is disposed.</summary>
		public IDisposable DeferRecalculate()
		{
			_deferRecalculateCount++;
			return new ProjectUtilities.DisposableAction(() =>
			{
				_deferRecalculateCount--;

				if (_deferRecalculateCount == 0 && _isRecalculatePending)
					this.TryRecalculateOnEdit();
			});
		}

		/// <summary>
		/// Writes the project as a Microsoft Project XML document: its calendars, tasks (with their outline,
		/// dates, durations, constraints and predecessors) and resources.
		/// </summary>
		public void SaveAsProjectXml(Stream stream)
		{
			CoreUtilities.ValidateNotNull(stream, "stream");
			ProjectXmlWriter.Write(this, stream);
		}

		/// <summary>Returns the start or finish of the project in the time zone of the token.</summary>
		internal DateTime GetLocal(ProjectDateProperty property, TimeZoneToken token)
		{
			return ScheduleUtilities.ConvertFromUtc(token, property == ProjectDateProperty.Finish ? this.Finish : this.Start);
		}

		/// <summary>Returns the localized string of the given name, formatted with the arguments.</summary>
		public static string GetString(string name, params object[] args)
		{
			return SR.GetString(name, args);
		}

		#endregion //Public Methods

		#region Protected/Internal Overridables

		internal virtual ProjectCalendarCollection CreateCalendars()
		{
			return new ProjectCalendarCollection(this);
		}

		internal virtual ProjectResourceCollection CreateResources()
		{
			return new ProjectResourceCollection(this);
		}

		/// <summary>Adds the errors of the project (e.g. of its data bindings).</summary>
		protected virtual void GetErrors(List<DataErrorInfo> errors)
		{
		}

		internal virtual bool IsEditingAllowedOverride(ProjectTaskProperty property)
		{
			return !_isReadOnly;
		}

		internal virtual bool IsFeatureSupportedOverride(ProjectFeature feature)
		{
			return true;
		}

		/// <summary>Called when the loading of data ends, before the project is scheduled.</summary>
		internal virtual void ProcessEndLoadData()
		{
		}

		#endregion //Protected/Internal Overridables

		#region Internal Methods

		internal bool IsEditingAllowed(ProjectTaskProperty property)
		{
			return this.IsEditingAllowedOverride(property);
		}

		internal bool IsFeatureSupported(ProjectFeature feature)
		{
			return this.IsFeatureSupportedOverride(feature);
		}

		/// <summary>Collects the errors again and updates <see cref="BlockingError"/>.</summary>
		internal void InvalidateErrors()
		{
			var errors = new List<DataErrorInfo>();
			this.GetErrors(errors);
			this.BlockingError = DataErrorInfo.CreateFromList(errors.Where(e => e.Severity >= ErrorSeverity.Blocking).ToList());
		}

		internal void DirtyIsEditingAllowed()
		{
			this.RaisePropertyChanged("IsEditingAllowed");
		}

		internal void DirtyIsFeatureSupported()
		{
			this.RaisePropertyChanged("IsFeatureSupported");
		}

		/// <summary>Raises an event with the scheduling deferred until the handlers are done.</summary>
		internal void RaiseEventWithoutDeferRefresh<T>(EventHandler<T> handler, T args) where T : EventArgs
		{
			if (handler == null)
				return;

			using (this.DeferRecalculate())
				handler(this, args);
		}

		/// <summary>Schedules the project after an edit, unless scheduling is deferred or turned off in the settings.</summary>
		internal void TryRecalculateOnEdit()
		{
			if (_isCalculating)
				return;

			if (_loadDataCount > 0 || _deferRecalculateCount > 0 || _transactionCount > 0)
			{
				_isRecalculatePending = true;
				return;
			}

			if (!this.SettingsResolved.ShouldCalculateAfterEachEdit)
				return;

			this.Calculate();
		}

		/// <summary>Opens a transaction: the project is scheduled once when the outermost transaction ends.</summary>
		internal ITransaction CreateTransaction(bool nested = false)
		{
			_transactionCount++;
			ProjectTransaction transaction = new ProjectTransaction(this, _transaction);

			if (_transaction == null)
				_transaction = transaction;

			return transaction;
		}

		/// <summary>Whether the open transaction is being cancelled (one of its transactions was cancelled or ended without being committed).</summary>
		internal bool IsTransactionCancelling
		{
			get { return _transaction != null && _transaction.IsCancelling; }
		}

		private void OnTransactionEnded(ProjectTransaction transaction)
		{
			_transactionCount--;

			if (_transactionCount == 0)
				_transaction = null;

			if (_transactionCount == 0 && _isRecalculatePending)
				this.TryRecalculateOnEdit();
		}

		/// <summary>
		/// Applies the project setting for a circular dependency; returns true when the error is to be thrown,
		/// false when the dependency is to be removed.
		/// </summary>
		internal bool FireDependencyCircularityDetectedEvent(ProjectTaskDependency dependency, DependencyCircularityType type, bool isDuringReparenting, IList<ProjectTask> tasks)
		{
			return this.FireDependencyCircularityDetectedEvent(tasks, dependency != null ? new[] { dependency } : new ProjectTaskDependency[0], type, isDuringReparenting);
		}

		internal bool FireDependencyCircularityDetectedEvent(IList<ProjectTask> tasks, IList<ProjectTaskDependency> dependencies, DependencyCircularityType type, bool isDuringReparenting)
		{
			ProjectSettings settings = this.SettingsResolved;
			DependencyCircularityDetectedAction action = isDuringReparenting
				? settings.DependencyCircularityDetectedWhenTaskReparentedDefaultAction
				: settings.DependencyCircularityDetectedDefaultAction;

			return action == DependencyCircularityDetectedAction.ThrowException;
		}

		/// <summary>Applies the project setting for removing a task with actual values; false when the removal is cancelled.</summary>
		internal bool FireActualValuesLostWarning(ProjectTask task)
		{
			return this.FireActualValuesLostWarning(new ReadOnlyCollection<ProjectTask>(new[] { task }));
		}

		internal bool FireActualValuesLostWarning(ReadOnlyCollection<ProjectTask> tasks)
		{
			bool hasActuals = tasks.Any(t => t != null && (t.ActualStart != null || t.ActualFinish != null || t.PercentComplete > 0));

			return !hasActuals || this.SettingsResolved.ActualValuesLostDefaultAction == ActualValuesLostWarningAction.Allow;
		}

		/// <summary>
		/// Applies the project setting for a resource name the project does not have: the returned arguments tell whether to
		/// cancel, to skip the name, or which resource to use (null: none, the caller throws).
		/// </summary>
		internal MissingResourceWarningEventArgs FireMissingResourceWarningEvent(ProjectTask task, string resourceId)
		{
			MissingResourceWarningEventArgs args = new MissingResourceWarningEventArgs(task, resourceId, this.SettingsResolved.MissingResourceDefaultAction);

			// UseResource uses the resource an application sets on the arguments; none is set here, so the name is refused
			if (args.Action == MissingResourceWarningAction.AddResource)
			{
				args.Resource = new ProjectResource { UniqueId = Guid.NewGuid().ToString(), DisplayName = resourceId };
				this.ResourceItems.Add(args.Resource);
			}

			return args;
		}

		/// <summary>Queues a new dependency whose successor's manual dates should follow it (see the settings).</summary>
		internal void AddPendingRespectLinksDependency(ProjectTaskDependency dependency)
		{
			if (dependency != null && !_pendingRespectLinks.Contains(dependency))
				_pendingRespectLinks.Add(dependency);
		}

		private void ProcessPendingRespectLinks()
		{
			if (_pendingRespectLinks.Count == 0)
				return;

			var pending = _pendingRespectLinks.ToArray();
			_pendingRespectLinks.Clear();

			if (!this.SettingsResolved.ShouldUpdateManualTasksWhenEditingLinks)
				return;

			foreach (ProjectTaskDependency dependency in pending)
			{
				if (dependency.To.Project == this && dependency.To.IsManual)
					dependency.To.RespectLinks();
			}
		}

		/// <summary>Throws when tasks cannot be inserted under the task.</summary>
		internal void VerifyCanInsert(ProjectTask parent)
		{
			if (_isReadOnly)
				throw new InvalidOperationException(SR.GetString("LE_ProjectIsReadOnly"));

			if (parent != null && parent.Project != this)
				throw new InvalidOperationException(SR.GetString("LE_InvalidNewLinkToTaskOutsideProject"));
		}

		/// <summary>Inserts a new task at the position and returns it.</summary>
		internal ProjectTask InsertTask(ProjectTask relativeTo, ProjectTaskRelativePosition position)
		{
			ProjectTask task = new ProjectTask();
			ProjectSettings settings = this.SettingsResolved;
			task.IsManual = settings.NewTasksAreManual;
			task.IsEstimated = settings.NewTasksAreEstimated;

			relativeTo = relativeTo ?? _rootTask;

			switch (position)
			{
				case ProjectTaskRelativePosition.FirstChild:
					relativeTo.Tasks.Insert(0, task);
					break;
				case ProjectTaskRelativePosition.LastChild:
					relativeTo.Tasks.Add(task);
					break;
				case ProjectTaskRelativePosition.BeforeTask:
				case ProjectTaskRelativePosition.AfterTask:
					{
						ProjectTask parent = relativeTo.Parent ?? _rootTask;
						int index = parent.Tasks.IndexOf(relativeTo);

						if (index < 0)
							index = parent.Tasks.Count;
						else if (position == ProjectTaskRelativePosition.AfterTask)
							index++;

						parent.Tasks.Insert(index, task);
					}
					break;
			}

			return task;
		}

		/// <summary>Tells the listeners (and the bindings) that a property of the project changed.</summary>
		internal void RaisePropertyChanged(string propertyName)
		{
			_listeners.OnPropertyValueChanged(this, propertyName, null);
		}

		private static void OnSubObjectPropertyChanged(Project project, object sender, string property, object extraInfo)
		{
			if (sender is ProjectCalendar || sender is ProjectCalendarCollection || sender is ProjectSettings)
			{
				project._dateCalculator = null;
				project.TryRecalculateOnEdit();
			}

			project._listeners.OnPropertyValueChanged(sender, property, extraInfo);
		}

		#endregion //Internal Methods

		#endregion //Methods

		#region ISupportPropertyChangeNotifications

		void ITypedSupportPropertyChangeNotifications<object, string>.AddListener(ITypedPropertyChangeListener<object, string> listener, bool useWeakReference)
		{
			_listeners.Add(listener, useWeakReference);
		}

		void ITypedSupportPropertyChangeNotifications<object, string>.RemoveListener(ITypedPropertyChangeListener<object, string> listener)
		{
			_listeners.Remove(listener);
		}

		#endregion //ISupportPropertyChangeNotifications

		#region ProjectTransaction

		/// <summary>
		/// A transaction of the project: the project is scheduled when the outermost transaction ends. A transaction
		/// that is cancelled, or ends without being committed, cancels the outermost one.
		/// </summary>
		private class ProjectTransaction : ITransaction
		{
			private Project _project;
			private ProjectTransaction _root;
			private bool _isCancelling;
			private bool _isCommitted;

			internal ProjectTransaction(Project project, ProjectTransaction root)
			{
				_project = project;
				_root = root ?? this;
			}

			public bool IsCancelling
			{
				get { return _root._isCancelling; }
			}

			public ITransaction RootTransaction
			{
				get { return _root; }
			}

			public void Cancel()
			{
				_root._isCancelling = true;
			}

			public void Commit()
			{
				_isCommitted = true;
			}

			public bool OnTaskChanging(ProjectTask task)
			{
				return !this.IsCancelling;
			}

			public void Dispose()
			{
				Project project = _project;
				_project = null;

				if (project != null)
				{
					if (!_isCommitted)
						this.Cancel();

					project.OnTransactionEnded(this);
				}
			}
		}

		#endregion //ProjectTransaction
	}
}
