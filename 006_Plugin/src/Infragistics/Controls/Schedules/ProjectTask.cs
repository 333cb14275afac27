using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Infragistics;
using Infragistics.Collections;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// A task of a <see cref="Project"/>: a piece of work with a duration, placed in the project's outline
	/// (its <see cref="Parent"/> and subtasks), linked to other tasks by dependencies and scheduled by the
	/// project (automatically) or by the user (when <see cref="IsManual"/>).
	/// </summary>
	public partial class ProjectTask : PropertyChangeNotifierExtended, IProjectTask
	{
		#region Member Variables

		private Project _rootProject;
		private ProjectTask _parent;
		private ChildProjectTaskCollection _tasks;
		private ProjectTaskDependencyCollection _predecessors;
		private ProjectTaskDependencyCollection _successors;
		private ProjectTaskResourceCollection _resources;
		private ProjectTaskSettings _taskSettings;
		private int _id;
		private int _index;
		private bool _isSealed;
		private bool _isBeingRepositioned;
		private bool _rollup;
		private int _localTransactionCount;
		private bool _isLocalTransactionCancelling;

		// user values
		private string _taskName;
		private string _notes;
		private bool _isActive = true;
		private bool _isManual = true;
		private bool _isEstimated;
		private bool _isMarked;
		private bool _isMilestone;
		private bool _isBarHidden;
		private bool _isExpanded = true;
		private decimal _percentComplete;
		private ProjectTaskConstraintType _constraintType;
		private DateTime? _constraintDate;
		private DateTime? _deadline;
		private ProjectDurationFormat _durationFormat = ProjectDurationFormat.Days;
		private ProjectDuration _duration = new ProjectDuration(TimeSpan.Zero, ProjectDurationFormat.Days, false);
		private ManualDateTime _manualStart;
		private ManualDateTime _manualFinish;
		private ManualProjectDuration _manualDuration;
		private DateTime? _actualStart;
		private DateTime? _actualFinish;

		// stored ids (list backed projects) and data item
		private string _dataItemId;
		private string _taskIds;
		private string _dependencyIds;
		private string _resourceIds;
		private object _dataItem;
		private IPropertyStorage<ProjectTask, int> _storage;

		// calculated values
		private DateTime? _calculatedStart;
		private DateTime? _calculatedFinish;
		private DateTime? _earlyStart;
		private DateTime? _earlyFinish;
		private DateTime? _lateStart;
		private DateTime? _lateFinish;
		private ProjectDuration _startSlack = ProjectDuration.Null;
		private ProjectDuration _finishSlack = ProjectDuration.Null;
		private ProjectDuration _freeSlack = ProjectDuration.Null;
		private ProjectDuration _totalSlack = ProjectDuration.Null;
		private bool _isCritical;

		#endregion //Member Variables

		#region Constructor

		public ProjectTask()
		{
			_storage = StorageProps.Info.Instance._defaultStorage;
		}

		/// <summary>Creates the root task of the project.</summary>
		internal ProjectTask(Project project)
			: this()
		{
			_rootProject = project;
			_isManual = false;
		}

		#endregion //Constructor

		#region Outline

		/// <summary>The task this task is a subtask of (the project's root task for a top level task).</summary>
		public ProjectTask Parent
		{
			get { return _parent; }
			internal set
			{
				if (_parent == value)
					return;

				_parent = value;
				this.OnPropertyChanged("Parent");
				this.OnPropertyChanged("OutlineLevel");
			}
		}

		/// <summary>The subtasks of this task.</summary>
		public ObservableCollectionExtended<ProjectTask> Tasks
		{
			get
			{
				if (_tasks == null)
				{
					_tasks = new ChildProjectTaskCollection(this);
					_tasks.PropChangeListeners.Add(this, false);
				}

				return _tasks;
			}
		}

		/// <summary>The subtasks, or null when the collection was never made.</summary>
		internal ChildProjectTaskCollection TasksIfAllocated
		{
			get { return _tasks; }
		}

		/// <summary>Whether the task has subtasks.</summary>
		public bool HasTasks
		{
			get { return _tasks != null && _tasks.Count > 0; }
		}

		/// <summary>The project of the task (through its parents), or null while it is not in a project.</summary>
		public Project Project
		{
			get
			{
				for (ProjectTask t = this; t != null; t = t._parent)
				{
					if (t._rootProject != null)
						return t._rootProject;
				}

				return null;
			}
		}

		/// <summary>Whether this is the root task of its project.</summary>
		internal bool IsProjectRoot
		{
			get { return _rootProject != null; }
		}

		/// <summary>Makes the task the root task of the project, or (null) no root task.</summary>
		internal void SetRootProject(Project project)
		{
			_rootProject = project;
		}

		/// <summary>The position of the task in its parent's subtasks.</summary>
		internal int Index
		{
			get { return _index; }
			set { _index = value; }
		}

		/// <summary>The row number of the task in the project (the root task is 0).</summary>
		public int Id
		{
			get { return _id; }
			internal set
			{
				if (_id == value)
					return;

				_id = value;
				this.OnPropertyChanged("Id");

				if (_predecessors != null)
					_predecessors.OnIdChanged();

				if (_successors != null)
					_successors.OnIdChanged();
			}
		}

		/// <summary>The depth of the task in the outline (a top level task is 1; the root task 0).</summary>
		public int OutlineLevel
		{
			get
			{
				int level = 0;

				for (ProjectTask t = _parent; t != null; t = t._parent)
					level++;

				return level;
			}
		}

		/// <summary>Whether the task has subtasks (its dates then span theirs).</summary>
		public bool IsSummary
		{
			get { return this.HasTasks || _rollup; }
		}

		/// <summary>Set when the task becomes (or stops being) a summary task.</summary>
		internal bool Rollup
		{
			get { return _rollup; }
			set
			{
				if (_rollup == value)
					return;

				_rollup = value;
				this.OnPropertyChanged("IsSummary");
				this.OnScheduleInputChanged();
			}
		}

		/// <summary>Set while the task is moved within the outline (its dependencies are then not checked).</summary>
		internal bool IsBeingRepositioned
		{
			get { return _isBeingRepositioned; }
			set { _isBeingRepositioned = value; }
		}

		/// <summary>Whether the task is the given task or one of its ancestors.</summary>
		internal bool IsAncestorOf(ProjectTask task)
		{
			for (ProjectTask t = task; t != null; t = t._parent)
			{
				if (t == this)
					return true;
			}

			return false;
		}

		/// <summary>The task of the project tree (this task's tree) with the given row number, or null.</summary>
		internal ProjectTask TaskFromId(int id)
		{
			ProjectTask root = this;

			while (root._parent != null)
				root = root._parent;

			return root.GetDescendantsAndSelf().FirstOrDefault(t => t._id == id);
		}

		/// <summary>The task and its descendants, in outline order.</summary>
		internal IEnumerable<ProjectTask> GetDescendantsAndSelf()
		{
			yield return this;

			if (_tasks != null)
			{
				foreach (ProjectTask child in _tasks.ToArray())
				{
					foreach (ProjectTask t in child.GetDescendantsAndSelf())
						yield return t;
				}
			}
		}

		/// <summary>Called by the subtasks collection after an item was added or removed.</summary>
		internal void VerifySummary()
		{
			this.OnPropertyChanged("IsSummary");
			this.OnPropertyChanged("HasTasks");
			this.OnScheduleInputChanged();
		}

		/// <summary>Marks the task as added to a project tree.</summary>
		internal void Seal()
		{
			_isSealed = true;
		}

		/// <summary>Makes the task a subtask of the task above it.</summary>
		public void Indent()
		{
			ProjectTask parent = _parent;

			if (parent == null || this.IsProjectRoot)
				return;

			int index = parent.Tasks.IndexOf(this);

			if (index <= 0)
				return;

			ProjectTask newParent = parent.Tasks[index - 1];
			this.MoveTo(newParent, newParent.Tasks.Count);
		}

		/// <summary>Makes the task a sibling of its parent (placed after it).</summary>
		public void Outdent()
		{
			ProjectTask parent = _parent;

			if (parent == null || parent._parent == null)
				return;

			ProjectTask grandParent = parent._parent;
			int parentIndex = grandParent.Tasks.IndexOf(parent);
			int index = parent.Tasks.IndexOf(this);

			// the tasks below this one become its subtasks, as in an outline
			var followers = parent.Tasks.Skip(index + 1).ToList();

			using (ITransaction t = this.CreateTransaction())
			{
				this.MoveTo(grandParent, parentIndex + 1);

				foreach (ProjectTask follower in followers)
					follower.MoveTo(this, this.Tasks.Count);

				t.Commit();
			}
		}

		private void MoveTo(ProjectTask newParent, int index)
		{
			bool old = _isBeingRepositioned;
			_isBeingRepositioned = true;

			try
			{
				using (ITransaction t = this.CreateTransaction())
				{
					if (_parent != null)
						_parent.Tasks.Remove(this);

					newParent.Tasks.Insert(Math.Min(index, newParent.Tasks.Count), this);
					t.Commit();
				}
			}
			finally
			{
				_isBeingRepositioned = old;
			}
		}

		/// <summary>Removes the task (and its subtasks) from its parent, and its dependencies; returns false when the task may not be deleted.</summary>
		public bool Delete()
		{
			if (!this.VerifyCanDelete())
				return false;

			this.Delete(false);
			return true;
		}

		internal void Delete(bool verify)
		{
			if (verify && !this.VerifyCanDelete())
				throw new InvalidOperationException(SR.GetString(this.IsProjectRoot ? "LE_CannotDeleteRootTask" : "LE_CannotDeleteTask"));

			using (ITransaction t = this.CreateTransaction())
			{
				foreach (ProjectTask task in this.GetDescendantsAndSelf().ToList())
				{
					if (task._predecessors != null)
						task._predecessors.Clear();

					if (task._successors != null)
						task._successors.Clear();
				}

				if (_parent != null)
					_parent.Tasks.Remove(this);

				t.Commit();
			}
		}

		/// <summary>Returns whether the task may be deleted: not the root task, deleting allowed, the project not read-only.</summary>
		internal bool VerifyCanDelete()
		{
			if (this.IsProjectRoot || !this.AllowDeleteResolved)
				return false;

			Project project = this.Project;
			return project == null || !project.IsReadOnly;
		}

		#endregion //Outline

		#region Dependencies and resources

		/// <summary>The dependencies on tasks this task follows.</summary>
		public ProjectTaskDependencyCollection Predecessors
		{
			get
			{
				if (_predecessors == null)
				{
					_predecessors = new ProjectTaskDependencyCollection(this, true);
					_predecessors.PropChangeListeners.Add(this, false);
				}

				return _predecessors;
			}
		}

		/// <summary>The dependencies of the tasks that follow this task.</summary>
		public ProjectTaskDependencyCollection Successors
		{
			get
			{
				if (_successors == null)
				{
					_successors = new ProjectTaskDependencyCollection(this, false);
					_successors.PropChangeListeners.Add(this, false);
				}

				return _successors;
			}
		}

		/// <summary>The predecessors (or successors), or null when the collection was never made.</summary>
		internal ProjectTaskDependencyCollection GetDependenciesIfAllocated(bool predecessors)
		{
			return predecessors ? _predecessors : _successors;
		}

		internal bool HasPredecessorsOrSuccessors
		{
			get { return _predecessors != null && _predecessors.Count > 0 || _successors != null && _successors.Count > 0; }
		}

		/// <summary>Whether the task is linked with the other task in its predecessors (or successors).</summary>
		internal bool HasDependency(ProjectTask task, bool predecessors)
		{
			ProjectTaskDependencyCollection deps = this.GetDependenciesIfAllocated(predecessors);
			return deps != null && deps.IndexOf(task) >= 0;
		}

		/// <summary>The predecessors as text, e.g. "3FS+2 days;5".</summary>
		public string PredecessorsIdText
		{
			get { return _predecessors != null ? _predecessors.IdText : null; }
			set { this.Predecessors.IdText = value; }
		}

		/// <summary>The successors as text.</summary>
		public string SuccessorsIdText
		{
			get { return _successors != null ? _successors.IdText : null; }
			set { this.Successors.IdText = value; }
		}

		/// <summary>The resources assigned to the task.</summary>
		public ProjectTaskResourceCollection Resources
		{
			get
			{
				if (_resources == null)
				{
					_resources = new ProjectTaskResourceCollection(this);
					_resources.PropChangeListeners.Add(this, false);
				}

				return _resources;
			}
		}

		internal bool HasResources
		{
			get { return _resources != null && _resources.Count > 0; }
		}

		/// <summary>The resources as text, e.g. "Mason;Crane[50%]".</summary>
		public string ResourcesText
		{
			get { return _resources != null ? _resources.Names : null; }
			set { this.Resources.Names = value; }
		}

		/// <summary>Moves the manual task so that it starts (or ends) as its predecessors require.</summary>
		internal void RespectLinks()
		{
			if (!_isManual || _predecessors == null || _predecessors.Count == 0)
				return;

			DateTime? start = this.CalculatedStart;
			DateTime? finish = this.CalculatedFinish;

			if (start == null || finish == null)
				return;

			DateTime? required = ProjectScheduler.GetRequiredStart(this);

			if (required != null && required.Value > start.Value)
			{
				TimeSpan shift = required.Value - start.Value;
				this.ManualStart = new ManualDateTime(start.Value + shift);
				this.ManualFinish = new ManualDateTime(finish.Value + shift);
			}
		}

		#endregion //Dependencies and resources

		#region Transactions

		/// <summary>Opens a transaction on the task's project (the project is scheduled once it ends).</summary>
		internal ITransaction CreateTransaction(bool nested = false)
		{
			Project project = this.Project;

			if (project != null)
				return project.CreateTransaction(nested);

			_localTransactionCount++;
			return new TaskTransaction(this);
		}

		/// <summary>Whether the current transaction (the project's, or the task's own while it is in no project) is being cancelled.</summary>
		internal bool IsTransactionCancelling
		{
			get
			{
				Project project = this.Project;

				if (project != null)
					return project.IsTransactionCancelling;

				return _localTransactionCount > 0 && _isLocalTransactionCancelling;
			}
		}

		/// <summary>Whether the project of the task is loading data (changes are then not checked).</summary>
		internal bool IsInitializingData
		{
			get
			{
				Project project = this.Project;
				return project != null && project.IsInitializingData;
			}
		}

		/// <summary>Whether changes of the task raise warnings (not while its project loads data).</summary>
		internal bool ShouldFireEvents
		{
			get { return !this.IsInitializingData && this.Project != null; }
		}

		/// <summary>Throws when the task may not be changed (its project is read-only).</summary>
		internal void VerifyCanModify()
		{
			Project project = this.Project;

			if (project != null && project.IsReadOnly && !project.IsInitializingData && !project.IsCalculating)
				throw new InvalidOperationException(SR.GetString("LE_ProjectIsReadOnly"));
		}

		/// <summary>A transaction of a task in no project: one that ends without being committed cancels the task's open transactions.</summary>
		private class TaskTransaction : ITransaction
		{
			private ProjectTask _task;
			private bool _isCommitted;

			internal TaskTransaction(ProjectTask task)
			{
				_task = task;
			}

			public bool IsCancelling { get { return _task != null && _task._isLocalTransactionCancelling; } }

			public ITransaction RootTransaction { get { return this; } }

			public void Cancel()
			{
				if (_task != null)
					_task._isLocalTransactionCancelling = true;
			}

			public void Commit()
			{
				_isCommitted = true;
			}

			public bool OnTaskChanging(ProjectTask task) { return !this.IsCancelling; }

			public void Dispose()
			{
				if (_task != null)
				{
					if (!_isCommitted)
						this.Cancel();

					if (--_task._localTransactionCount == 0)
						_task._isLocalTransactionCancelling = false;

					_task = null;
				}
			}
		}

		#endregion //Transactions

		#region Settings

		/// <summary>The task's own settings (null: the project's task settings).</summary>
		public ProjectTaskSettings TaskSettings
		{
			get { return _taskSettings; }
			set
			{
				if (_taskSettings == value)
					return;

				PropertyChangeListenerList.ManageListenerHelper(ref _taskSettings, value, this, false);
				this.OnPropertyChanged("TaskSettings");
			}
		}

		private bool ResolveSetting(Func<ProjectTaskSettings, bool?> getter, bool defaultValue)
		{
			bool? value = _taskSettings != null ? getter(_taskSettings) : null;

			if (value == null)
			{
				Project project = this.Project;
				ProjectTaskSettings projectSettings = project != null ? project.TaskSettings : null;
				value = projectSettings != null ? getter(projectSettings) : null;
			}

			return value ?? defaultValue;
		}

		internal bool AllowInsertResolved
		{
			get { return this.ResolveSetting(s => s.AllowInsert, true); }
		}

		internal bool AllowDeleteResolved
		{
			get { return this.ResolveSetting(s => s.AllowDelete, true); }
		}

		internal bool AllowChangeIndentationResolved
		{
			get { return this.ResolveSetting(s => s.AllowChangeIndentation, true); }
		}

		#endregion //Settings

		#region Base class overrides

		internal override void OnSubObjectPropertyChanged(object sender, string property, object extraInfo)
		{
			if (sender == this)
				StorageProps.Info.Instance.SyncPropToStorage(this, property);
			else if (sender == _predecessors || sender == _successors)
			{
				this.RaisePropertyChangedEvent(sender == _predecessors ? "PredecessorsIdText" : "SuccessorsIdText");
				this.OnScheduleInputChanged();
			}
			else if (sender == _resources)
				this.RaisePropertyChangedEvent("ResourcesText");

			base.OnSubObjectPropertyChanged(sender, property, extraInfo);
		}

		/// <summary>Raises the change of a property of the task.</summary>
		internal void RaisePropertyChanged(string propertyName)
		{
			this.OnPropertyChanged(propertyName);
		}

		public override string ToString()
		{
			return _taskName ?? base.ToString();
		}

		#endregion //Base class overrides

		#region IProjectTask

		IEnumerable<IProjectTask> IProjectTask.Tasks
		{
			get { return this.Tasks; }
		}

		int? IProjectTask.Id
		{
			get { return this.Id; }
		}

		#endregion //IProjectTask
	}
}
