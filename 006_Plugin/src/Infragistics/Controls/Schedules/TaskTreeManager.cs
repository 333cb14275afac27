/*
 * Keeps a tree of ProjectTask objects in step with a flat task list whose items hold their child
 * ids, dependency ids and resource ids as comma-separated strings. PopulateTree rebuilds the whole
 * tree from those strings: it fills resources, then child links, then picks the roots, then fills
 * predecessors. Edits made on the tree come back through the property-change listener. Changes to
 * a task's Tasks, Predecessors or Resources are queued in _updateList and written back as id
 * strings when CommitPendingUpdates runs, after list items are first added or removed to match the
 * tree. The _inPopulateTree flag and the _modifyingDataSource counter stop each direction from
 * feeding back into the other.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using Infragistics.Internal;
using System.Collections.Specialized;
using System.Linq;

namespace Infragistics.Controls.Schedules
{
	internal class TaskTreeManager: IPropertyChangeListener, ITypedPropertyChangeListener<object, string>
	{
		/// <summary>
		/// One queued write-back of a tree-side collection for one task. As a struct in a HashSet,
		/// two changes with the same task and prop compare equal, so repeated edits collapse into
		/// one entry.
		/// </summary>
		private struct Change
		{
			internal ProjectTask _task;
			internal int _prop;
		}

		#region Member Variables

		/// <summary>
		/// Storage prop keys for the raw data-source values: the id, and the id lists for child
		/// tasks, dependencies and resources.
		/// </summary>
		private const int IdProp = 0;
		private const int TaskIdsProp = 1;
		private const int DependencyIdsProp = 2;
		private const int ResourceIdsProp = 3;
		/// <summary>
		/// Keys for the tree-side collections; UpdateDataItemHelper maps Tasks to TaskIds,
		/// Predecessors to DependencyIds and Resources to ResourceIds.
		/// </summary>
		private const int TasksProp = 29;
		private const int PredecessorsProp = 30;
		private const int ResourcesProp = 31;

		readonly int[] ASYNC_UPDATE_PROPS = { TasksProp, ResourcesProp, PredecessorsProp };
		readonly CultureInfo _culture = CultureInfo.InvariantCulture;
		/// <summary>
		/// Ids are compared ordinally under the invariant culture and case-sensitively; the index,
		/// the root-finding set and the parent search all use this comparer.
		/// </summary>
		readonly StringComparer _idComparer = StringComparer.InvariantCulture;
		readonly ProjectTaskListManager	_listManager;
		readonly Project				_project;
		ProjectTask						_root;
		/// <summary>
		/// True when _root is a list item chosen by _projectRootId, and false when it is a
		/// ProjectTask created here; only a created root gets this manager as a listener.
		/// </summary>
		bool							_isRootFromDataSource;
		readonly IList<ProjectTask>		_tasks;
		readonly string					_projectRootId;
		readonly ListParser				_listParser;
		/// <summary>
		/// Parsed TaskIds per task, filled lazily by GetChildTasksIds; an entry must be removed
		/// whenever that task's TaskIds string changes, or stale ids are reused.
		/// </summary>
		Dictionary<ProjectTask, string[]> _childTaskIds = new Dictionary<ProjectTask, string[]>();
		Index<ProjectTask, string>		_taskIndex;
		bool							_hasBlockingError;
		/// <summary>
		/// Set while the tree is built from the id strings, so the collection changes this causes
		/// are not queued as write-backs.
		/// </summary>
		bool							_inPopulateTree;
		/// <summary>
		/// Counter rather than flag so nested writes work; while above zero, list notifications and
		/// id-string changes come from this manager's own writes and are ignored.
		/// </summary>
		int								_modifyingDataSource;
		HashSet<Change>					_updateList = new HashSet<Change>();
		static readonly string[]		g_EmptyList = new string[0];

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// The index is keyed on each task's id string, and the listener is hooked before any
		/// PopulateTree; _root starts as the project's current root.
		/// </summary>
		internal TaskTreeManager(ProjectTaskListManager listManager, Project project, IList<ProjectTask> tasks, string projectRootId)
		{
			this._listManager = listManager;
			this._project = project;
			this._root = project.RootTask;
			this._tasks = tasks;
			this._projectRootId = projectRootId;
			this._taskIndex = new Index<ProjectTask, string>(tasks, t => this.GetDataItemId(t), this._idComparer, null);
			this._listParser = ListParser.CreateDefault(',');

			this.HookUnhook(true);
		}

		#endregion //Constructor

		#region Properties

		#region Public Properties

		#region Root

		internal ProjectTask Root
		{
			get { return this._root; }
		}

		#endregion //Root

		#endregion //Public Properties

		#endregion //Properties

		#region Methods

		#region Private/Internal Methods

		#region AddNewTask
		/// <summary>
		/// Only parents whose child ids are already cached are searched; if no cached list names
		/// the task, it goes under the root.
		/// </summary>
		private void AddNewTask(ProjectTask task)
		{
			ProjectTask parent = this.FindParentViaChildTaskIds(task) ?? this._root;

			if (null != parent)
				parent.Tasks.Add(task);
		}
		#endregion //AddNewTask	

		#region ClearTasks
		/// <summary>
		/// Depth-first: every descendant's child collection is emptied before its parent's, so no
		/// part of the old tree keeps its links.
		/// </summary>
		private void ClearTasks(ProjectTask task)
		{
			if (null != task && task.HasTasks)
			{
				var tasks = task.Tasks;
				foreach (ProjectTask item in tasks)
					this.ClearTasks(item);

				tasks.Clear();
			}
		}
		#endregion //ClearTasks	
    
		#region CommitAllPendingUpdates
		/// <summary>
		/// The queue is copied and cleared before anything is written, so notifications raised by
		/// the writes cannot change the list being walked. Tasks changes go first because
		/// committing added items can change their ids, and the id strings written afterwards must
		/// hold the new ids. A blocking error stops all further writes.
		/// </summary>
		private void CommitAllPendingUpdates()
		{
			if (this._updateList.Count > 0)
			{
				this._modifyingDataSource++;

				try
				{
					var updates = this._updateList.ToList();
					this._updateList.Clear();

					bool hasTasksChanges = updates.Any(ii => TasksProp == ii._prop);
					if (hasTasksChanges)
						this.UpdateDataSourceWithAddedAndRemovedTasks();
					
					if (!this._hasBlockingError)
					{
						foreach (Change change in updates)
							this.UpdateDataItemHelper(change._task, change._prop, false);
					}
				}
				finally
				{
					this._modifyingDataSource--;
				}
			}
		}
		#endregion //CommitAllPendingUpdates

		#region ConstructPredecessorsText
		/// <summary>
		/// Returns null when there are no predecessors, so the stored value becomes null rather
		/// than an empty list; each dependency is written with its task's data-item id.
		/// </summary>
		private string ConstructPredecessorsText(ProjectTask task)
		{
			if (!task.HasPredecessorsOrSuccessors || task.Predecessors.Count <= 0)
				return null;

			return _listParser.ConstructList(from pred in task.Predecessors 
													 select this.ToString(pred), true);
		}
		#endregion //ConstructPredecessorsText	
    
		#region ConstructResourcesText
		private string ConstructResourcesText(ProjectTask task)
		{
			if (!task.HasResources)
				return null;

			return _listParser.ConstructList(from res in task.Resources
													 select this.ToString(res), true);
		}
		#endregion //ConstructResourcesText	
    
		#region ConstructTasksText
		private string ConstructTasksText(ProjectTask task)
		{
			if (!task.HasTasks)
				return null;

			// Ids are listed in the current child order, so the order in the tree is kept in the
			// stored string.
			return _listParser.ConstructList(from t in task.Tasks select this.GetDataItemId(t), true);
		}
		#endregion //ConstructTasksText

		#region FindParentViaChildTaskIds
		/// <summary>
		/// Linear scan over every cached child-id array; if several tasks list the id, the first
		/// one found in dictionary order is returned.
		/// </summary>
		private ProjectTask FindParentViaChildTaskIds(ProjectTask task)
		{
			string taskId = this.GetDataItemId(task);
			foreach (var kvp in _childTaskIds)
			{
				var childIds = kvp.Value; 
				if (null != childIds && 0 < childIds.Length)
				{
					foreach (var childId in childIds)
					{
						if (this._idComparer.Equals(taskId, childId))
							return kvp.Key;
					}
				}
			}

			return null;
		}
		#endregion //FindParentViaChildTaskIds

		#region FindRootProjectTask
		/// <summary>
		/// Returns null when no root id is set, or when the id matches no task or more than one;
		/// either failure is reported as Critical, which sets _hasBlockingError.
		/// </summary>
		private ProjectTask FindRootProjectTask()
		{
			if (!string.IsNullOrEmpty(this._projectRootId))
			{
				var foundTasks = this._taskIndex.GetMatchingItems(this._projectRootId);
				var rootTask = foundTasks.FirstOrDefault();
				if (null == rootTask)
				{
					this.OnError(ErrorSeverity.Critical, string.Format("Root task with the id of {0} is not found in the data source. If ListBackedProject's RootTaskProjectId is set, a task with that id must exist in the data source.", this._projectRootId));
					return null;
				}
				else if (1 < foundTasks.Count())
				{
					this.OnError(ErrorSeverity.Critical, string.Format("Multiple tasks with the root project id of {0} encountered in the data source.", this._projectRootId));
					return null;
				}

				return rootTask;
			}
			return null;
		}
		#endregion //FindRootProjectTask

		#region GetChildTasksIds
		/// <summary>
		/// For example, a TaskIds value of "3,4" is parsed into ["3","4"] and cached; a null or
		/// empty value caches the shared empty array, so later calls skip parsing.
		/// </summary>
		private string[] GetChildTasksIds(ProjectTask task)
		{
			string[] ids;
			if (!this._childTaskIds.TryGetValue(task, out ids))
			{
				var str = task.GetStoragePropValue<string>(TaskIdsProp);
				this._childTaskIds[task] = (ids = !string.IsNullOrEmpty(str) 
														? this._listParser.ParseList(str, true).ToArray()
														: g_EmptyList);
			}
			return ids;
		}
		#endregion //GetChildTasksIds	
	
		#region GetDataItemId
		private string GetDataItemId(ProjectTask task)
		{
			return task.GetStoragePropValue<string>(IdProp);
		}

		#endregion //GetDataItemId	

		#region GetDescendantTasks
		/// <summary>
		/// Pre-order: each task is added before its children, so reversing the list puts the
		/// deepest children ahead of their parents.
		/// </summary>
		private void GetDescendantTasks(ProjectTask task, ICollection<ProjectTask> destList)
		{
			destList.Add(task);
			if (task.HasTasks)
			{
				foreach (ProjectTask item in task.Tasks)
					this.GetDescendantTasks(item, destList);
			}
		}
		#endregion //GetDescendantTasks	
    
		#region GetRootTasks
		/// <summary>
		/// With a root id, the result is a one-item sequence that holds null if the lookup failed;
		/// PopulateTree reads it only when no blocking error was raised. Without one, the roots are
		/// the tasks whose id no task lists as a child. Example: A with TaskIds "B", plus B and C,
		/// gives roots A and C.
		/// </summary>
		private IEnumerable<ProjectTask> GetRootTasks()
		{
			if (!string.IsNullOrEmpty(this._projectRootId))
			{
				var task = this.FindRootProjectTask();
				return new [] { task};
			}
			else
			{
				var childIds = new HashSet<string>(this._tasks.SelectMany(ii => this.GetChildTasksIds(ii)), this._idComparer);

				return this._tasks.Where(ii => !childIds.Contains(this.GetDataItemId(ii)));
			}
		}
		#endregion //GetRootTasks

		#region GetTasksWithIds
		/// <summary>
		/// Ids with no matching task are dropped without error; where several tasks share an id,
		/// any one of them is returned.
		/// </summary>
		private IEnumerable<ProjectTask> GetTasksWithIds(IEnumerable<string> ids)
		{
			return
				from id in ids
				select new { id, task = this._taskIndex.GetAnyMatchingItem(id) } into a
				where null != a.task
				select a.task;
		}
		#endregion //GetTasksWithIds

		#region HookUnhook
		private void HookUnhook(bool hook)
		{
			ISupportPropertyChangeNotifications scn = this._tasks as ISupportPropertyChangeNotifications;
			if (null != scn)
			{
				if (hook)
					scn.AddListener(this, true);
				else
					scn.RemoveListener(this);
			}
		}
		#endregion //HookUnhook	

		#region IsTaskInItemsSource
		/// <summary>
		/// A task counts as in the source only if the index returns this same instance for its id,
		/// so a task with no id, or one sharing an id with another item, is treated as added.
		/// </summary>
		private bool IsTaskInItemsSource(ProjectTask task)
		{
			string taskId = this.GetDataItemId(task);
			var found = !string.IsNullOrEmpty(taskId) ? this._taskIndex.GetAnyMatchingItem(taskId) : null;
			return object.ReferenceEquals(task, found);
		}
		#endregion //IsTaskInItemsSource

		#region OnError
		private void OnError(ErrorSeverity severity, string errorMessage)
		{
			var error = new DataErrorInfo(errorMessage);
			error.Severity = severity;

			this.OnError(error);
		}

		/// <summary>
		/// A Critical error blocks by itself; other errors block only when FindBlockingErrors finds
		/// a blocking one. Once set, the flag stops commits and the choice of roots.
		/// </summary>
		private void OnError(DataErrorInfo error)
		{
			var foundErr = ErrorSeverity.Critical == error.Severity ? error : ScheduleUtilities.FindBlockingErrors(error);
			if (null != foundErr)
				this._hasBlockingError = true;

			this._listManager.RaiseError(error);
		}
		#endregion //OnError

		#region OnTaskChanged
		/// <summary>
		/// Changes on the task itself are mapped to a key through its property name; changes on its
		/// collections map to the collection keys. Only the three collection keys are queued
		/// downstream, so other keys end there.
		/// </summary>
		private void OnTaskChanged(ProjectTask task, object sender, string propertyName, object extraInfo)
		{
			if (this._inPopulateTree)
				return;

			int prop = -1;
			if (task == sender)
			{
				StoragePropsInfo.PropInfo info = ProjectTask.StorageProps.Info.Instance.GetPropInfoFromName(propertyName);
				if (null != info)
					prop = info._key;
			}
			else if (sender == task.Predecessors)
				prop = PredecessorsProp;
			else if (sender == task.Resources)
				prop = ResourcesProp;
			else if (sender == task.TasksIfAllocated)
				prop = TasksProp;

			if (prop >= 0)
				this.UpdateDataItemHelper(task, prop, true);
		}
		#endregion //OnTaskChanged

		#region OnTasksCollectionChanged
		/// <summary>
		/// Single adds and removes patch the tree in place; Replace and Reset rebuild it, except a
		/// Reset raised while the list manager has view list verification suspended.
		/// </summary>
		private void OnTasksCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
		{
			// skip the event if we're modifing the data source
			if (this._modifyingDataSource > 0)
				return;

			bool populate = false;

			switch (args.Action)
			{
				case NotifyCollectionChangedAction.Add:
					{
						// AddNewTask only updates the internal data structures and does not modify the underlying data source
						// thus no need to increment the _modifyingDataSource counter
						foreach (ProjectTask task in args.NewItems)
							this.AddNewTask(task);
						break;
					}
				case NotifyCollectionChangedAction.Remove:
					{
						// RemoveTaskFromTree only updates the internal data structures and does not modify the underlying data source
						// thus no need to increment the _modifyingDataSource counter
						foreach (ProjectTask task in args.OldItems)
							this.RemoveTaskFromTree(task);
						break;
					}
				case NotifyCollectionChangedAction.Replace:
				case NotifyCollectionChangedAction.Reset:
					{
						// when the listmanager is updating the data source for notify type events, we need to ignore the events
						bool isEventProducedByUs = this._listManager.IsViewListVerificationSuspended &&
													NotifyCollectionChangedAction.Reset == args.Action;
						if (!isEventProducedByUs)
							populate = true;
					}
					break;
			}

			// if we couldn't handle it on a case-by-case basis, repopulate everything from scractch.
			if (populate)
				this.PopulateTree();
		}
		#endregion //OnTasksCollectionChanged

		#region PopulateChildTasks Overloads
		/// <summary>
		/// Cleared and refilled in one pass so the child order matches the id string; ids without a
		/// matching task are left out.
		/// </summary>
		private void PopulateChildTasks(ProjectTask task)
		{
			var childIds = this.GetChildTasksIds(task);
			var allocatedTasks = this.GetTasksWithIds(childIds);
			task.Tasks.Clear();
			task.Tasks.AddRange(allocatedTasks);
		}

		private void PopulateChildTasks()
		{
			foreach (ProjectTask task in this._tasks)
				this.PopulateChildTasks(task);
		}
		#endregion //PopulateChildTasks Overloads	
    
		#region PopulatePredecessors Overloads
		/// <summary>
		/// Each entry is parsed with the index resolving ids to tasks; entries that parse to null
		/// are skipped.
		/// </summary>
		private void PopulatePredecessors(ProjectTask task)
		{
			var str = task.GetStoragePropValue<string>(DependencyIdsProp);

			var predecessors = !string.IsNullOrEmpty(str)
									? _listParser.ParseList(str, true)
									: null;

			if (null != predecessors)
			{
				for (int i = 0, count = predecessors.Count; i < count; i++)
				{							
					string predecessor = predecessors[i];

					var dep = ProjectTaskDependency.Parse(predecessor, task, true, this._culture, 
						idToTaskRetriever: id => this._taskIndex.GetAnyMatchingItem(id));

					if (null != dep)
						task.Predecessors.Add(dep);
				}
			}
		}

		private void PopulatePredecessors()
		{
			foreach (ProjectTask task in this._tasks)
				this.PopulatePredecessors(task);
		}
		#endregion //PopulatePredecessors Overloads

		#region PopulateResources Overloads
		private void PopulateResources(ProjectTask task)
		{
			var str = task.GetStoragePropValue<string>(ResourceIdsProp);

			var resources = !string.IsNullOrEmpty(str)
								? this._listParser.ParseList(str, true)
								: null;

			if (null != resources)
			{
				for (int i = 0, count = resources.Count; i < count; i++)
				{
					var resource = resources[i];
					var dep = ProjectTaskResource.Parse(resource, culture: this._culture);

					if (null != dep)
						task.Resources.Add(dep);
				}
			}
		}
		
		private void PopulateResources()
		{
			foreach (var task in this._tasks)
				this.PopulateResources(task);
		}
		#endregion //PopulateResources Overloads	
    
		#region ProcessDataSourceIdsPropChange
		/// <summary>
		/// Runs when a raw id string changes on a data item. It is skipped during a rebuild or this
		/// manager's own writes, and sets _inPopulateTree so the collection changes it makes are
		/// not queued back. The TaskIds cache entry is dropped first so the new string is parsed.
		/// </summary>
		internal void ProcessDataSourceIdsPropChange(ProjectTask task, int prop)
		{
			if (this._inPopulateTree || 0 < this._modifyingDataSource)
				return;

			this._inPopulateTree = true;
			try
			{
				switch (prop)
				{
					case (TaskIdsProp):
						this._childTaskIds.Remove(task);
						this.PopulateChildTasks(task);
						break;
					case (ResourceIdsProp):
						this.PopulateResources(task);
						break;
					case (DependencyIdsProp):
						this.PopulatePredecessors(task);
						break;
				}
			}
			finally
			{
				this._inPopulateTree = false;
			}
		}
		#endregion //ProcessDataSourceIdsPropChange

		#region RemoveTaskFromTree
		/// <summary>
		/// Only detaches the task from its parent; its own children stay attached beneath it.
		/// </summary>
		private void RemoveTaskFromTree(ProjectTask task)
		{
			var parent = task.Parent;
			if (null != parent)
				parent.Tasks.Remove(task);
		}
		#endregion //RemoveTaskFromTree

		#region ToString Overloads
		private string ToString(ProjectTaskDependency predecessor)
		{
			StringBuilder sb = new StringBuilder();

			predecessor.ToString(true, sb, this._culture, idProvider: GetDataItemId);

			return sb.ToString();
		}

		/// <summary>
		/// Resources are written by their ResourceId.
		/// </summary>
		private string ToString(ProjectTaskResource taskResource)
		{
			StringBuilder sb = new StringBuilder();
			taskResource.ToString(sb, ii => ii.ResourceId);
			return sb.ToString();
		}
		#endregion //ToString Overloads

		#region UpdateDataItemHelper
		/// <summary>
		/// The async path queues only the three collection keys and tells the list manager work is
		/// pending; other keys are dropped. The sync path rebuilds the string and stores it in the
		/// matching id prop, for example TasksProp through ConstructTasksText into TaskIdsProp.
		/// </summary>
		private void UpdateDataItemHelper(ProjectTask task, int prop, bool async = true)
		{
			if (async)
			{
				switch (prop)
				{
					case PredecessorsProp:
					case ResourcesProp:
					case TasksProp:
						{
							var change = new Change { _task = task, _prop = prop };
							this._updateList.Add(change);

							// also notify the manager that there are pended updates
							this._listManager.EnqueuePendingUpdate(task);
						}
						break;
				}
				return;
			}

			int pos = -1;
			object value = null;

			switch (prop)
			{
				case PredecessorsProp:
					pos = DependencyIdsProp;
					value = this.ConstructPredecessorsText(task);
					break;
				case ResourcesProp:
					pos = ResourceIdsProp;
					value = this.ConstructResourcesText(task);
					break;
				case TasksProp:
					pos = TaskIdsProp;
					value = this.ConstructTasksText(task);
					break;
			}

			if (pos >= 0)
			{
				var setter = ProjectTask.StorageProps.Info.Instance._storageRetriever(task);
				setter.SetValue(task, pos, value);
			}
		}
		#endregion //UpdateDataItemHelper

		#region UpdateDataSourceWithAddedAndRemovedTasks
		/// <summary>
		/// Compares the tree with the indexed list: tree tasks missing from the list are added, and
		/// indexed tasks missing from the tree are removed.
		/// </summary>
		private void UpdateDataSourceWithAddedAndRemovedTasks()
		{
			var allTasksFromTreeRev = new List<ProjectTask>();
			this.GetDescendantTasks(this._root, allTasksFromTreeRev);

			// Find tasks that should be deleted from the collection.
			// reverse the list so that the child items will be deleted before the parent list is updated
			allTasksFromTreeRev.Reverse();
			var addedTasks = new List<ProjectTask>(from ii in allTasksFromTreeRev 
												   where ii != this._root && !IsTaskInItemsSource(ii) 
												   select ii);

			// Five or fewer tasks are searched linearly; larger trees get a HashSet for the
			// lookups.
			ICollection<ProjectTask> currentTasksSet = allTasksFromTreeRev.Count <= 5
															? allTasksFromTreeRev
															: new HashSet<ProjectTask>(allTasksFromTreeRev);
			var removedTasks = new List<ProjectTask>(
				this._taskIndex.Where(ii => !currentTasksSet.Contains(ii)));

			// remove the removed tasks first
			DataErrorInfo error;
			foreach (var removedTask in removedTasks)
			{
				if (!this._hasBlockingError && !this._listManager.Remove(removedTask, out error))
					this.OnError(error);
			}

			#region Remove

			// track which tasks have already been updated in order to minimize the number of xml modifications
			var tasksChanged = new HashSet<ProjectTask>();
			// When committing an added task changes its id, its parent's TaskIds and its
			// successors' DependencyIds hold the old id. If such a task is itself added later in
			// the loop, it is rewritten just before its own EndEdit. Example: new child C under
			// new parent P; C comes first, its commit changes its id, P is marked, and P's TaskIds
			// is rewritten before P commits.
			var dependenciesChanged = new HashSet<ProjectTask>();
			foreach (var addedTask in addedTasks)
			{
				if (this._hasBlockingError)
					break;

				var taskId = this.GetDataItemId(addedTask);

				// we need to update some stuff associated with the old items as appropraite
				if (tasksChanged.Contains(addedTask))
				{
					this.UpdateDataItemHelper(addedTask, TasksProp, false);
					tasksChanged.Remove(addedTask);
				}

				if (dependenciesChanged.Contains(addedTask))
				{
					this.UpdateDataItemHelper(addedTask, PredecessorsProp, false);
					dependenciesChanged.Remove(addedTask);
				}

				// commit the parent properties so the id order is in sync
				if (!this._listManager.EndEdit(addedTask, out error))
					this.OnError(error);
				else
				{
					var idPostCommit = this.GetDataItemId(addedTask);

					// if the id changed as a result of the commit, we need to update the prop stuff
					if (taskId != idPostCommit)
					{
						tasksChanged.Add(addedTask.Parent);
						if (addedTask.HasPredecessorsOrSuccessors)
							dependenciesChanged.AddRange(from i in addedTask.Successors select i.To);
					}
				}
			}
			#endregion //Remove

			// update any task whose predecessors changed because its successor changed
			foreach (ProjectTask task in tasksChanged)
				this.UpdateDataItemHelper(task, TasksProp, false);

			// Rewrites whatever was marked but was not itself an added task handled in the loop.
			foreach (ProjectTask task in dependenciesChanged)
				this.UpdateDataItemHelper(task, PredecessorsProp, false);
		}
		#endregion //UpdateDataSourceWithAddedAndRemovedTasks

		#region Internal Methods

		#region CommitPendingUpdates
		/// <summary>
		/// Commits every pending update, not only the given task's.
		/// </summary>
		internal void CommitPendingUpdates(ProjectTask task)
		{
			this.CommitAllPendingUpdates();
		}
		#endregion //CommitPendingUpdates

		#region Dispose
		/// <summary>
		/// With clearTree, the root's children and predecessors are cleared before the listener is
		/// unhooked.
		/// </summary>
		internal void Dispose(bool clearTree)
		{
			if (clearTree)
			{
				this._root.Tasks.Clear();
				this._root.Predecessors.Clear();
			}

			this.HookUnhook(false);
		}
		#endregion //Dispose

		#region PopulateTree
		/// <summary>
		/// Runs between BeginLoadData and EndLoadData, with _inPopulateTree set so the collection
		/// changes below are not queued as write-backs. A new created root replaces the old one
		/// even when root lookup fails, so the project still gets a root. The listener is moved
		/// from an old created root to the new one; a root taken from the list is not listened to
		/// here.
		/// </summary>
		internal void PopulateTree()
		{
			if (this._inPopulateTree)
				return;

			this._project.BeginLoadData();
			this._inPopulateTree = true;

			try
			{
				this.ClearTasks(this._root);
				this._childTaskIds.Clear();

				if (!this._isRootFromDataSource && null != this._root)
					this._root.RemoveListener(this);

				this._root = new ProjectTask();
				this._isRootFromDataSource = false;

				this.PopulateResources();

				this.PopulateChildTasks();

				IEnumerable<ProjectTask> tasks = this.GetRootTasks();

				if (!this._hasBlockingError)
				{
					if (!string.IsNullOrEmpty(this._projectRootId))
					{
						this._root = tasks.First();
						this._isRootFromDataSource = true;
					}
					else
						this._root.Tasks.AddRange(tasks);
				}

				if (this._root != this._project.RootTask)
					this._project.RootTask = this._root;

				this.PopulatePredecessors();

				if (!this._isRootFromDataSource)
					this._root.AddListener(this, true);
			}
			finally
			{
				this._inPopulateTree = false;
				this._project.EndLoadData();
			}
		}
		#endregion //PopulateTree
		#endregion //Internal Methods
		#endregion //Private/Internal Methods
		#endregion //Methods

		#region IPropertyChangeListener Members
		/// <summary>
		/// List notifications carry their collection args in extraInfo; task and task-collection
		/// senders are resolved to their owning task and handled as task changes.
		/// </summary>
		void ITypedPropertyChangeListener<object, string>.OnPropertyValueChanged(object sender, string property, object extraInfo)
		{
			ProjectTask task = null;
			if (sender == this._tasks)
			{
				var args = extraInfo as NotifyCollectionChangedEventArgs;
				if (null != args)
					this.OnTasksCollectionChanged(sender, args);
			}
			else if (sender is ProjectTask)
				task = (ProjectTask)sender;
			else if (sender is ChildProjectTaskCollection)
				task = ((ChildProjectTaskCollection)sender)._parent;
			else if (sender is ProjectTaskResourceCollection)
				task = ((ProjectTaskResourceCollection)sender)._parent;
			else if (sender is ProjectTaskDependencyCollection)
				task = ((ProjectTaskDependencyCollection)sender)._parent;

			if (null != task)
				this.OnTaskChanged(task, sender, property, extraInfo);
		}

		#endregion
	}
}
