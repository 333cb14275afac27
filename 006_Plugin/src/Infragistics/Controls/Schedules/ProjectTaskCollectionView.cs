/*
 * Presents a project's task tree as a flat, read-only list of the visible tasks in outline order,
 * optionally sorted by column sort descriptions, and adds currency and edit-item tracking on top.
 * At first the view reads the project's flat task collection directly; the first refresh switches
 * it to its own list, which ViewHelper rebuilds in place by walking the expanded tasks from the
 * root. Changes to the source collection, the ProjectView, its settings or sorted columns, and
 * task expansion all arrive through one PropertyChangeListener and end in DirtyCollectionView.
 * That call refreshes at once, or only sets RefreshPending while a DeferRefresh scope is open. The
 * local SortDescriptions and the view's SortedColumns are copied into each other, and two flags
 * stop the copies from echoing back and forth.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Infragistics;
using Infragistics.Collections;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Schedules
{
	internal class ProjectTaskCollectionView : ISupportPropertyChangeNotifications, ITypedSupportPropertyChangeNotifications<object, string>, IList, IList<IProjectTask>, INotifyPropertyChanged, ICollectionView, IEditableCollectionView
	{
		#region DeferHelper Class
		/// <summary>
		/// Returned by DeferRefresh; disposing it ends one level of deferral, which may trigger the
		/// pending refresh.
		/// </summary>
		private class DeferHelper : IDisposable
		{
			#region Member Variables

			private ProjectTaskCollectionView _cv;

			#endregion //Member Variables

			#region Constructor

			internal DeferHelper(ProjectTaskCollectionView cv)
			{
				Debug.Assert(cv != null);
				_cv = cv;
			}

			#endregion //Constructor

			#region IDisposable Members

			public void Dispose()
			{
				if (_cv != null)
				{
					// _cv is cleared before EndDefer so that a second Dispose call does not
					// decrement the defer count again.
					ProjectTaskCollectionView cv = _cv;
					_cv = null;
					cv.EndDefer();
				}

				GC.SuppressFinalize(this);
			}

			#endregion //IDisposable Members
		}
		#endregion //DeferHelper Class

		#region ViewHelper Class
		/// <summary>
		/// Rebuilds a flat task list by walking the task tree while reusing the entries already in
		/// the list. A cursor moves forward through the old entries as long as each task visited
		/// matches the next old entry, so rebuilding an unchanged tree leaves the list untouched
		/// and reports no change.
		/// </summary>
		private class ViewHelper
		{
			#region Private Members

			/// <summary>
			/// Pool of scratch lists for sorting sibling sets; each recursion level takes one and
			/// returns it cleared, so nested levels never share a list.
			/// </summary>
			private List<List<IProjectTask>> _availableLists;
			private IComparer<IProjectTask> _comparer;
			private List<IProjectTask> _actualList;
			private bool _maintainSortHierarchy;
			private bool _includeSummaries;
			/// <summary>
			/// Position in _actualList of the next old entry expected to match, or -1 once the old
			/// entries are used up or have been discarded and new tasks are just appended.
			/// </summary>
			private int _nextIndex;
			private bool _hasChanged;

			#endregion //Private Members

			#region Constructor
			private ViewHelper(
				List<IProjectTask> list, 
				IComparer<IProjectTask> sortComparer, 
				bool maintainSortHierarchy,
				bool includeSummaries)
			{
				// Keeping the hierarchy only matters when there is something to sort by; with no
				// comparer, children are walked in their natural order.
				_maintainSortHierarchy = maintainSortHierarchy && sortComparer != null;
				_includeSummaries = includeSummaries;
				_comparer = sortComparer;
				_actualList = list;
				_availableLists = new List<List<IProjectTask>>();
				// An empty list starts with no old entries to match, so every task added is
				// appended.
				_nextIndex = list.Count > 0 ? 0 : -1;
			}
			#endregion //Constructor

			#region CreateList
			/// <summary>
			/// Fills list with the visible tasks and returns true if its contents changed. Example
			/// of the in-place path: old list A B C, new walk A B D; A and B match and move the
			/// cursor to 2, D does not match C, so C is removed, D is appended, and the result is
			/// true.
			/// </summary>
			public static bool CreateList(
				List<IProjectTask> list,
				IProjectTask rootTask,
				bool includeProjectTask,
				IComparer<IProjectTask> sortComparer, 
				bool maintainSortHierarchy,
				bool includeSummaries
				)
			{
				Debug.Assert(list != null);
				Debug.Assert(rootTask != null);
				var originalList = list;

				// A flat sort ignores the outline, so the walk collects into an empty scratch list
				// that is sorted as a whole afterward and then compared with the old contents.
				if (maintainSortHierarchy == false && sortComparer != null)
					list = new List<IProjectTask>();				

				var helper = new ViewHelper(list, sortComparer, maintainSortHierarchy, includeSummaries);

				// The root task itself appears only when both IncludeRootTask and visible
				// summaries are on; its children are walked in either case.
				if (includeProjectTask)
				{
					if ( includeSummaries )
						helper.AddChild(rootTask);
				}

				helper.AddChildren(rootTask);

				// Drops old entries past the last match, for example when the tree shrank from A B
				// C to A B.
				helper.RemoveRemaining();

				// Only the flat-sort path gets here. The change flag from the scratch walk would
				// always be true, so it is replaced by an element-by-element comparison of the old
				// and sorted lists before the original list receives the new order.
				if (list != originalList)
				{
					if (list.Count > 0)
						CoreUtilities.SortMergeGeneric<IProjectTask>(list, sortComparer);

					helper._hasChanged = !CoreUtilities.AreEqual<IProjectTask>(originalList, list, null);

					originalList.Clear();
					originalList.AddRange(list);
				}
				return helper._hasChanged;
			}
			#endregion //CreateList

			#region AddChild
			/// <summary>
			/// Appends task unless it equals the next old entry, in which case the cursor just
			/// moves on. On the first mismatch all remaining old entries are discarded, so from
			/// then on tasks are appended after the last matched entry.
			/// </summary>
			private void AddChild(IProjectTask task)
			{
				int nextIndex = _nextIndex;

				// If we had some remaining items, resolve them. Clear out the remaining items 
				// if they are not the same as the one we want to use.
				//
				if (nextIndex >= 0)
				{
					if (_actualList[nextIndex] == task)
					{
						// Since we aren't supplying an accurate sort of hierarchy, then we have to
						// make sure this parent has its children because the parent that was in the
						// list last time may have had no children in the last list, but does now.
						// For example 
						//		List 1 = 1 2 3
						//		List 2 = 1 1.1 1.2 2 3
						// We want to make sure that we don't stop looking for children at List 1[1], 
						// especially while sorting.
						//
						_nextIndex++;
						if (_nextIndex == _actualList.Count)
							_nextIndex = -1;

						return;
					}
					else
						RemoveRemaining();
				}

				// Reached on a mismatch or once the old entries have run out.
				_hasChanged = true;
				_actualList.Add(task);
			}
			#endregion //AddChild

			#region AddChildren
			/// <summary>
			/// Adds the descendants of parent depth-first, each task placed before its own
			/// children.
			/// </summary>
			private void AddChildren(IProjectTask parent)
			{
				// A collapsed parent hides its whole subtree.
				if (parent.IsExpanded == false)
					return;

				var children = parent.Tasks;

				if (children != null && CoreUtilities.HasItems(children))
				{
					// With the outline kept, only siblings are sorted against each other, and each
					// child is still followed directly by its own descendants.
					if (_maintainSortHierarchy && _comparer != null)
					{
						List<IProjectTask> tempList;

						if (_availableLists.Count > 0)
						{
							int lastIndex = _availableLists.Count - 1;
							tempList = _availableLists[lastIndex];
							_availableLists.RemoveAt(lastIndex);
						}
						else
							tempList = new List<IProjectTask>();

						tempList.AddRange(children);
						CoreUtilities.SortMergeGeneric<IProjectTask>(tempList, _comparer);

						foreach (var child in tempList)
						{
							// A hidden summary task is skipped, but its children are still walked,
							// so they appear without their parent.
							if (_includeSummaries || child.IsSummary == false)
								AddChild(child);

							AddChildren(child);
						}

						// The scratch list goes back into the pool only after the recursion below
						// it has finished with it.
						tempList.Clear();
						_availableLists.Add(tempList);
					}
					else
					{
						foreach (var child in children)
						{
							if (_includeSummaries || child.IsSummary == false)
								AddChild(child);

							AddChildren(child);
						}
					}
				}
			}
			#endregion //AddChildren

			#region RemoveRemaining
			/// <summary>
			/// Truncates _actualList from the cursor to the end and marks the list as changed; does
			/// nothing when no old entries remain.
			/// </summary>
			private void RemoveRemaining()
			{
				var nextIndex = _nextIndex;
				if (nextIndex >= 0)
				{
					_nextIndex = -1;
					_actualList.RemoveRange(nextIndex, _actualList.Count - nextIndex);
					_hasChanged = true;
				}
			}
			#endregion //RemoveRemaining
		}
		#endregion //ViewHelper Class

		#region InternalFlags Enum

		/// <summary>
		/// State bits packed into _flags and read and written through GetFlag and SetFlag.
		/// </summary>
		[Flags]
		private enum InternalFlags
		{
			RefreshPending = 1,
			UseSourceCollection = 2,
			IsCurrentBeforeFirst = 4,
			IsCurrentAfterLast = 8,
			IsRefreshing = 16,
			HasListeners = 32,
			InitializingFromViewSortedColumns = 64,
			InitializingFromSortDescriptions = 128,
			IsAsyncRefreshPending = 256,
		}

		#endregion //InternalFlags Enum

		#region ProjectTaskComparer Class

		/// <summary>
		/// Compares tasks by a chain of column comparisons; the first one that returns a non-zero
		/// value decides.
		/// </summary>
		private class ProjectTaskComparer : IComparer<IProjectTask>
		{
			#region Member Variables

			private List<Tuple<bool, Func<IProjectTask, IProjectTask, int>>> _comparers;

			#endregion //Member Variables

			#region Constructor

			internal ProjectTaskComparer()
			{
				this._comparers = new List<Tuple<bool, Func<IProjectTask, IProjectTask, int>>>();
			}

			#endregion //Constructor

			#region Comparers
			public List<Tuple<bool, Func<IProjectTask, IProjectTask, int>>> Comparers
			{
				get { return _comparers; }
			}

			#endregion //Comparers

			#region IComparer<IProjectTask> Members
			int IComparer<IProjectTask>.Compare(IProjectTask x, IProjectTask y)
			{
				// A null task sorts before any non-null task.
				if (object.ReferenceEquals(x, y))
					return 0;
				if (x == null)
					return -1;
				if (y == null)
					return 1;

				int value = 0;

				for (int i = 0, count = _comparers.Count; value == 0 && i < count; i++)
				{
					var comparer = _comparers[i];

					// Descending order is produced by swapping the arguments. Example with Name
					// ascending then Start descending: tasks whose Name values tie are ordered by
					// comparing y's Start with x's.
					if (comparer.Item1)
						value = comparer.Item2(x, y);
					else
						value = comparer.Item2(y, x);
				}

				return value;
			}
			#endregion //IComparer<IProjectTask> Members
		}
		#endregion //ProjectTaskComparer Class

		#region Member Variables

		private object _listeners;
		private FlatProjectTaskCollection _tasksSource;
		private int _deferCount;
		private InternalFlags _flags;
		private IProjectTask _currentEditItem;
		private CultureInfo _culture;
		private IList<IProjectTask> _flatTasks;
		private SortDescriptionCollection _sortDescriptions;
		private int _currentItemIndex;
		private IProjectTask _currentItem;
		private IKeyedList<ProjectColumnDefinition, string> _columns;
		private ProjectView _view;
		private Project _project;
		private PropertyChangeListener<ProjectTaskCollectionView> _projectListener;
		private DeferredOperation _asyncRefreshOperation;

		private ProjectViewSettings _defaultViewSettings;

		/// <summary>
		/// Task-to-position cache for IndexOf, built on first use and cleared whenever the list may
		/// have changed.
		/// </summary>
		private IDictionary<IProjectTask, int> _indexes;
		private PropertyChangedEventHandler _propertyChangedHandler;
		private NotifyCollectionChangedEventHandler _collectionChangedHandler;
		private EventHandler _currentChangedHandler;
		private CurrentChangingEventHandler _currentChangingHandler;

		#endregion //Member Variables

		#region Constructor
		internal ProjectTaskCollectionView(Project project)
		{
			CoreUtilities.ValidateNotNull(project, "project");
			// The deferred operation only runs a refresh while IsAsyncRefreshPending is set.
			this._asyncRefreshOperation = new DeferredOperation(this.ProcessAsyncRefresh);

			_project = project;
			_columns = project.AllTaskColumns;

			// The ProjectNotifications deal with sub-object notifications. We use a propertychangelistener
			// because right off the bat the FlatTaskCollection won't be valid and the columns need to
			// part of the notifications.
			//
			_projectListener = new PropertyChangeListener<ProjectTaskCollectionView>(
				this,
				OnProjectPropertyChanged,
				true);

			// The view listens to the flat task collection through the same listener it uses for
			// views and settings, and all of them are routed to OnProjectPropertyChanged.
			ScheduleUtilities.ManageListenerHelper( ref _tasksSource, project.TaskCollectionViewManager.FlatTasks, 
				_projectListener, true );

			_sortDescriptions = new SortDescriptionCollection();
			((INotifyCollectionChanged)_sortDescriptions).CollectionChanged += this.OnSortDescriptionsChanged;

			// The view starts out reading the source collection directly; RefreshImpl switches
			// this off, and only the constructor ever sets it to true.
			this.UseSourceCollection = true;
			// The current position becomes 0 when the source has items and -1 when it is empty; an
			// empty source is both before first and after last.
			_currentItemIndex = Math.Min(_tasksSource.Count - 1, 0);
			_currentItem = _currentItemIndex >= 0 ? _tasksSource[_currentItemIndex] : null;
			SetFlag(InternalFlags.IsCurrentBeforeFirst, _currentItemIndex < 0);
			SetFlag(InternalFlags.IsCurrentAfterLast, _currentItemIndex < 0);
		}
		#endregion //Constructor

		#region AreSummaryTasksVisible
		private bool _areSummaryTasksVisible = true;

		internal bool AreSummaryTasksVisible
		{
			get { return _areSummaryTasksVisible; }
			private set
			{
				// Summary visibility changes which tasks are in the list, so a rebuild is needed.
				if (value != _areSummaryTasksVisible)
				{
					_areSummaryTasksVisible = value;

					OnPropertyChanged("AreSummaryTasksVisible");
					this.DirtyCollectionView();
				}
			}
		}
		#endregion //AreSummaryTasksVisible

		#region DefaultViewSettings
		internal ProjectViewSettings DefaultViewSettings
		{
			get { return _defaultViewSettings; }
			set
			{
				if (value != _defaultViewSettings)
				{
					PropertyChangeListenerList.ManageListenerHelper(
						ref _defaultViewSettings, 
						value, 
						_projectListener, 
						true);

					this.VerifyViewSettings();
				}
			}
		}
		#endregion //DefaultViewSettings

		#region Project
		internal Project Project
		{
			get { return _project; }
		} 
		#endregion //Project

		#region SortMaintainsHierarchy
		private bool _sortMaintainsHierarchy = true;

		internal bool SortMaintainsHierarchy
		{
			get { return _sortMaintainsHierarchy; }
			private set
			{
				if (value != _sortMaintainsHierarchy)
				{
					_sortMaintainsHierarchy = value;

					OnPropertyChanged("SortMaintainsHierarchy");

					// Without sort descriptions the order does not depend on this setting, so no
					// rebuild is needed.
					if (this._sortDescriptions.Count > 0)
						this.DirtyCollectionView();
				}
			}
		}
		#endregion //SortMaintainsHierarchy

		#region View
		internal ProjectView View
		{
			get { return _view; }
			set
			{
				if (value != _view)
				{
					// The listener moves from the old view to the new one before its settings and
					// sorted columns are read.
					ScheduleUtilities.ManageListenerHelper(ref _view, value, _projectListener, true);

					// Deferral merges the rebuilds requested while settings and sort descriptions
					// are copied into a single refresh when the scope ends.
					using (this.DeferRefresh(true))
					{
						this.VerifyViewSettings();
						this.InitializeFromViewSortedColumns();
					}
				}
			}
		}
		#endregion //View

		#region Private/Internal Properties

		#region FlatTasks
		private IList<IProjectTask> FlatTasks
		{
			get
			{
				// We need to make sure the list is valid. This is the data that will be used as return
				// values for the interfaces.
				//
				if (GetFlag(InternalFlags.IsAsyncRefreshPending))
					this.Refresh(false);

				return _flatTasks;
			}
		}
		#endregion //FlatTasks

		#region HasListeners
		private bool HasListeners
		{
			get { return this.GetFlag(InternalFlags.HasListeners); }
			set { this.SetFlag(InternalFlags.HasListeners, value); }
		}
		#endregion //HasListeners

		#region IsCurrentInView
		private bool IsCurrentInView
		{
			get { return _currentItemIndex >= 0 && _currentItemIndex < this.FlatTasks.Count; }
		}
		#endregion //IsCurrentInView

		#region IsRefreshDeferred
		private bool IsRefreshDeferred
		{
			get { return this._deferCount > 0; }
		}
		#endregion //IsRefreshDeferred

		#region UseSourceCollection
		private bool UseSourceCollection
		{
			get { return this.GetFlag(InternalFlags.UseSourceCollection); }
			set
			{
				if (value != this.UseSourceCollection)
				{
					this.SetFlag(InternalFlags.UseSourceCollection, value);
					// Switching off this flag is how the view gets its own List that ViewHelper
					// fills; RefreshImpl casts _flatTasks to List and depends on that.
					_flatTasks = value ? (IList<IProjectTask>)_tasksSource : new List<IProjectTask>();
				}
			}
		}
		#endregion //UseSourceCollection

		#endregion //Private/Internal Properties

		#region Methods

		#region Public/Internal Methods

		#region AddListener
		internal void AddListener(ITypedPropertyChangeListener<object, string> listener, bool useWeakReference)
		{
			_listeners = ListenerList.Add(_listeners, listener, useWeakReference);
		}
		#endregion //AddListener

		#region RemoveListener
		internal void RemoveListener(ITypedPropertyChangeListener<object, string> listener)
		{
			_listeners = ListenerList.Remove(_listeners, listener);
		}
		#endregion //RemoveListener

		#endregion //Public/Internal Methods

		#region Private Methods

		#region AdjustCurrentForAdd
		/// <summary>
		/// Keeps the current index on the same item after an insert before it: current 5 with an
		/// insert at 2 becomes 6.
		/// </summary>
		private void AdjustCurrentForAdd(int index)
		{
			if (index < _currentItemIndex)
				_currentItemIndex++;
		}
		#endregion //AdjustCurrentForAdd

		#region AdjustCurrentForRemove
		/// <summary>
		/// Same for removal: current 5 with a removal at 2 becomes 4.
		/// </summary>
		private void AdjustCurrentForRemove(int index)
		{
			if (index < _currentItemIndex)
				_currentItemIndex--;
		}
		#endregion //AdjustCurrentForRemove

		#region AsTask
		/// <summary>
		/// A null value passes through as null; a non-null value that is not an IProjectTask
		/// throws.
		/// </summary>
		private IProjectTask AsTask(object value)
		{
			IProjectTask projectTask = value as IProjectTask;

			if (value != null && projectTask == null)
				throw new ArgumentException();

			return projectTask;
		}
		#endregion //AsTask

		#region BuildLinkedTaskIndexes
		/// <summary>
		/// Maps each task to its position in the current flat list; if a task occurs twice, its
		/// last position is the one kept.
		/// </summary>
		private IDictionary<IProjectTask, int> BuildLinkedTaskIndexes()
		{
			var table = new Dictionary<IProjectTask, int>();

			int index = 0;
			foreach (var task in this.FlatTasks)
			{
				table[task] = index++;
			}

			return table;
		}
		#endregion //BuildLinkedTaskIndexes

		#region CancelEdit
		private void CancelEdit(bool requireIEditableObject)
		{
			if (_currentEditItem != null)
			{
				IEditableObject editable = _currentEditItem as IEditableObject;

				// The edit item is cleared before the object's own CancelEdit runs, so the view no
				// longer reports an edit while that call executes.
				this.SetEditItem(null);

				if (editable == null)
				{
					if (requireIEditableObject)
						throw new InvalidOperationException(Project.GetString("LE_CancelEditNotSupported"));
				}
				else
					editable.CancelEdit();
			}
		}
		#endregion //CancelEdit

		#region DirtyCollectionView
		/// <summary>
		/// The index cache is dropped at once, even when the rebuild itself has to wait for the
		/// deferral to end.
		/// </summary>
		private void DirtyCollectionView()
		{
			_indexes = null;

			if (this.IsRefreshDeferred)
			{
				this.SetFlag(InternalFlags.RefreshPending, true);
				return;
			}
			this.Refresh(true);
		}
		#endregion //DirtyCollectionView

		#region EndDefer
		private void EndDefer()
		{
			_deferCount--;

			// Only the outermost scope refreshes, and only if something asked for a rebuild while
			// deferred.
			if (_deferCount == 0 && GetFlag(InternalFlags.RefreshPending))
			{
				this.Refresh(true);
			}
		}
		#endregion //EndDefer

		#region GetFlag
		private bool GetFlag(InternalFlags flag)
		{
			return (_flags & flag) != 0;
		}
		#endregion //GetFlag

		#region GetHasListeners
		private bool GetHasListeners()
		{
			return
				_propertyChangedHandler != null ||
				_collectionChangedHandler != null ||
				_currentChangedHandler != null ||
				_currentChangingHandler != null;
		}
		#endregion //GetHasListeners

		#region InitializeFromSortDescriptions
		private void InitializeFromSortDescriptions()
		{
			ProjectView view = this.View;

			if (view == null)
				return;

			// Skipped while the sort descriptions are being filled from the view, which would
			// otherwise write the same descriptions straight back.
			if (GetFlag(InternalFlags.InitializingFromViewSortedColumns))
				return;

			// The previous flag value is restored in the finally block instead of being cleared,
			// so nested calls leave it as they found it.
			bool wasInitializing = GetFlag(InternalFlags.InitializingFromSortDescriptions);
			ProjectColumnSortDescriptionCollection sd = view.SortedColumns;

			// BeginUpdate and EndUpdate group the clear and the re-adds into one update on the
			// view's collection.
			sd.BeginUpdate();
			try
			{
				this.SetFlag(InternalFlags.InitializingFromSortDescriptions, true);

				sd.Clear();
				foreach (SortDescription description in _sortDescriptions)
				{
					sd.Add(new ProjectColumnSortDescription
					{
						ColumnKey = description.PropertyName,
						Direction = description.Direction
					});
				}
			}
			finally
			{
				sd.EndUpdate();
				this.SetFlag(InternalFlags.InitializingFromSortDescriptions, wasInitializing);
			}
		}
		#endregion //InitializeFromSortDescriptions

		#region InitializeFromViewSortedColumns
		private void InitializeFromViewSortedColumns()
		{
			// Get a local copy.
			// 
			ProjectView view = this.View;

			if (view == null)
				return;

			// Skipped while this view is pushing its own sort descriptions to the view, to prevent
			// a loop.
			if (GetFlag(InternalFlags.InitializingFromSortDescriptions))
				return;

			bool wasInitializing;

			// Each clear and add raises OnSortDescriptionsChanged, and each one asks for a
			// rebuild; the deferral turns them into a single refresh.
			using (this.DeferRefresh(true))
			{
				wasInitializing = GetFlag(InternalFlags.InitializingFromViewSortedColumns);
				this.SetFlag(InternalFlags.InitializingFromViewSortedColumns, true);

				try
				{
					this._sortDescriptions.Clear();

                    Debug.Assert(View != null);
					foreach (ProjectColumnSortDescription description in view.SortedColumns)
					{
						_sortDescriptions.Add(new SortDescription(description.ColumnKey,
							description.Direction));
					}
				}
				finally
				{
					this.SetFlag(InternalFlags.InitializingFromViewSortedColumns, wasInitializing);
				}

				ProjectUtilities.DebugColumnKeys(view.SortedColumns, _project.AllTaskColumns,
					delegate( ProjectColumnSortDescription desc )
					{
						return desc.ColumnKey;
					},
					"SortedColumns", "ProjectView", view.Key);
			}
		}
		#endregion //InitializeFromViewSortedColumns

		#region NotifyListeners

		internal void NotifyListeners(object sender, string property, object extraInfo)
		{
			OnSubObjectPropertyChanged(sender, property, extraInfo);
		}

		internal virtual void OnSubObjectPropertyChanged(object sender, string property, object extraInfo)
		{
			if (_listeners != null)
				ListenerList.RaisePropertyChanged(_listeners, sender, property, extraInfo);

		}
		#endregion //NotifyListeners

		#region OnCollectionChanged
		private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			if (_collectionChangedHandler != null)
				_collectionChangedHandler(this, e);

			NotifyListeners(this, e.Action.ToString(), e);
		}
		#endregion //OnCollectionChanged

		#region OnCurrentChanged
		private void OnCurrentChanged()
		{
			if (_currentChangedHandler != null)
				_currentChangedHandler(this, EventArgs.Empty);
		}
		#endregion //OnCurrentChanged

		#region OnCurrentChanging
		private bool OnCurrentChanging(bool isCancelable = true)
		{
			// A non-cancelable change, as raised by a refresh, first invalidates the current
			// position, so the position is -1 while the list is being rebuilt.
			if (!isCancelable)
				_currentItemIndex = -1;

			var handler = _currentChangingHandler;
			if (handler == null)
				return true;

			var e = new CurrentChangingEventArgs(isCancelable);

			handler(this, e);

			// Returns true when there is no handler or when no handler set Cancel.
			return !e.Cancel;
		}
		#endregion //OnCurrentChanging

		#region OnPropertyChanged
		private void OnPropertyChanged(string propertyName)
		{
			if (_propertyChangedHandler != null)
				_propertyChangedHandler(this, new PropertyChangedEventArgs(propertyName));

			NotifyListeners(this, propertyName, null);
		}
		#endregion //OnPropertyChanged

		#region OnSortDescriptionsChanged
		private void OnSortDescriptionsChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.ThrowIfEditing("SortDescriptions");

			this.NotifyListeners(this, "SortDescriptions", e);
			this.InitializeFromSortDescriptions();
			this.DirtyCollectionView();
		}
		#endregion //OnSortDescriptionsChanged

		#region OnProjectPropertyChanged
		private static void OnProjectPropertyChanged(ProjectTaskCollectionView owner, object dataItem, string propertyName, object extraInfo)
		{
			// One static handler receives every notification the listener picks up and dispatches
			// on which object sent it.
			if (dataItem == owner._tasksSource)
				owner.OnTasksSourcePropertyChanged(dataItem, propertyName, extraInfo);
			else if (dataItem == owner._view)
			{
				// An empty property name from the view means anything may have changed, so both
				// the settings and the sort columns are read again.
				if (string.IsNullOrEmpty(propertyName))
				{
					owner.VerifyViewSettings();
					owner.InitializeFromViewSortedColumns();
				}
				else
				{
					switch (propertyName)
					{
						case "Settings":
							owner.VerifyViewSettings();
							break;
						case "SortedColumns":
							owner.InitializeFromViewSortedColumns();
							break;
					}
				}
			}
			else if (dataItem is ProjectViewSettings)
			{
				owner.VerifyViewSettings();
			}
			else if (dataItem is ProjectColumnSortDescriptionCollection && owner._view != null && owner._view.SortedColumns == (ProjectColumnSortDescriptionCollection)dataItem)
			{
				owner.InitializeFromViewSortedColumns();
			}
			else if (dataItem is ProjectTask && "IsExpanded".Equals(propertyName))
			{
				owner.DirtyCollectionView();
			}
		}
		#endregion //OnProjectPropertyChanged

		#region OnTaskSourceCollectionChanged
		private void OnTaskSourceCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			// While the source itself serves as the list, its change notification is passed on
			// unchanged instead of triggering a rebuild.
			if (this.UseSourceCollection)
			{
				_indexes = null;

				if (this.IsRefreshDeferred)
				{
					this.SetFlag(InternalFlags.RefreshPending, true);
					return;
				}
				OnCollectionChanged(e);
				return;
			}

			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					this.DirtyCollectionView();
					break;
				case NotifyCollectionChangedAction.Remove:
					// Only the first removed item is compared with the edit item.
					if (this.IsEditingItem && _currentEditItem == e.OldItems[0])
						this.CancelEdit(false);

					this.DirtyCollectionView();
					break;
				case NotifyCollectionChangedAction.Reset:
					if (this.IsEditingItem)
						this.CancelEdit(false);

					this.DirtyCollectionView();
					break;
				case NotifyCollectionChangedAction.Replace:
					if (this.IsEditingItem && _currentEditItem == e.OldItems[0])
						this.CancelEdit(false);

					this.DirtyCollectionView();
					break;
				case NotifyCollectionChangedAction.Move:
					if (this.IsEditingItem)
						this.CancelEdit(false);

					this.DirtyCollectionView();
					break;
			}
		}
		#endregion //OnTaskSourceCollectionChanged

		#region OnTasksSourcePropertyChanged
		private void OnTasksSourcePropertyChanged(object dataItem, string propertyName, object extraInfo)
		{
			NotifyCollectionChangedEventArgs e = extraInfo as NotifyCollectionChangedEventArgs;

			if (e != null)
				this.OnTaskSourceCollectionChanged(e);
			else
			{
				switch (propertyName)
				{
					// Count and Item[] notifications from the source only describe this view while
					// it still uses the source directly.
					case "Count":
					case "Item[]":
						if (this.UseSourceCollection)
						{
							if (this.IsRefreshDeferred)
							{
								this.SetFlag(InternalFlags.RefreshPending, true);
								return;
							}
							this.OnPropertyChanged(propertyName);
						}
						break;

					case "IncludeRootTask":
						this.DirtyCollectionView();
						break;
				}
			}
		}
		#endregion //OnTasksSourcePropertyChanged

		#region ProcessAsyncRefresh
		private void ProcessAsyncRefresh()
		{
			if ( GetFlag(InternalFlags.IsAsyncRefreshPending) == false )
				return;
			
			this.Refresh(false);
		}
		#endregion //ProcessAsyncRefresh

		#region RaiseCurrentPropertyChanges
		private void RaiseCurrentPropertyChanges(bool wasBefore, bool wasAfter, IProjectTask oldItem, int oldPosition)
		{
			if (wasBefore != GetFlag(InternalFlags.IsCurrentBeforeFirst))
				OnPropertyChanged("IsCurrentBeforeFirst");

			if (wasAfter != GetFlag(InternalFlags.IsCurrentAfterLast))
				OnPropertyChanged("IsCurrentAfterLast");

			if (oldItem != _currentItem)
				OnPropertyChanged("CurrentItem");

			if (oldPosition != _currentItemIndex)
				OnPropertyChanged("CurrentPosition");
		}
		#endregion //RaiseCurrentPropertyChanges

		#region Refresh
		private void Refresh(bool allowAsync)
		{
			this._project.TaskCollectionViewManager.FlatTasks.VerifyListInternal();

			this.RefreshImpl();
		}

		/// <summary>
		/// Rebuilds the flat list, then places currency again and raises notifications. Every
		/// change notification is held back until the finally block has cleared IsRefreshing.
		/// </summary>
		private void RefreshImpl()
		{
			this.SetFlag(InternalFlags.IsAsyncRefreshPending, false);
			this._asyncRefreshOperation.CancelPendingOperation();

			var oldTask = _currentItem;
			var oldPosition = _currentItemIndex;
			var wasBefore = this.GetFlag(InternalFlags.IsCurrentBeforeFirst);
			var wasAfter = this.GetFlag(InternalFlags.IsCurrentAfterLast);
			bool changed = true;

			try
			{
				this.SetFlag(InternalFlags.IsRefreshing, true);
				this.OnCurrentChanging(false);

				// Set no pending refresh here so we don't filter the _tasksSource instead of the _flatTasks
				// collection that we build below
				SetFlag(InternalFlags.RefreshPending, false);

				this.UseSourceCollection = false;
				var list = (List<IProjectTask>)_flatTasks;
				IComparer<IProjectTask> sortComparer = null;

				if (this._sortDescriptions.Count > 0)
				{
					var comparer = new ProjectTaskComparer();

					foreach ( SortDescription desc in this._sortDescriptions )
					{
						ProjectColumnDefinition colDef;
						// Sort descriptions whose column key is unknown or whose column is not
						// sortable are left out of the comparer. If none remain, the comparer is
						// empty and compares every pair of distinct tasks as equal.
						if ( _columns.TryGetItem( desc.PropertyName, out colDef )
							&& false != colDef.IsSortable )
						{
							bool isAsc = desc.Direction == ListSortDirection.Ascending;
							Func<IProjectTask, IProjectTask, int> fn = colDef.TaskSortComparison;
							comparer.Comparers.Add( Tuple.Create( isAsc, fn ) );
						}
					}

					sortComparer = comparer;
				}

				var rootTask = _project.RootTask;

				changed = ViewHelper.CreateList( list, rootTask, _tasksSource.IncludeRootTask, 
					sortComparer, this._sortMaintainsHierarchy, this._areSummaryTasksVisible );

				// Count throws while a deferral is open, so this runs only when the defer count is
				// zero. A current position that was before the first item or after the last one
				// stays there.
				if (wasBefore || this.Count == 0)
				{
					SetCurrent(null, -1, false, false);
				}
				else if (wasAfter)
				{
					SetCurrent(null, this.Count, false, false);
				}
				else
				{
					// Try to keep the current element current.
					//
					var task = oldTask;

					// The old current task may be replaced by the task GetUncollapsedTask returns
					// for it and the view, but only when that result is non-null and a different
					// object.
					if ( _sortMaintainsHierarchy || null == sortComparer )
					{
						if ( _areSummaryTasksVisible )
						{
							var visibleTask = ProjectUtilities.GetUncollapsedTask( task, _view );
							if ( null != visibleTask && ! object.ReferenceEquals( visibleTask, task ) )
								task = visibleTask;
						}
					}

					var index = _flatTasks.IndexOf(task);

					if (index < 0)
					{
						// If the old current task is gone, the old position is clamped into the
						// new list: position 7 with 5 items left becomes 4.
						index = Math.Min(oldPosition, list.Count - 1);

						if (index >= 0)
						{
							index = Math.Min(oldPosition, list.Count - 1);
							SetCurrent(list[index], index, false, false);
						}
						else
							SetCurrent(null, -1, false, false);
					}
					else
						SetCurrent(task, index, false, false);
				}
			}
			finally
			{
				this.SetFlag(InternalFlags.IsRefreshing, false);
			}

			// A rebuild that changed nothing raises no Count, Item[] or Reset notification, but
			// currency events are still raised.
			if (changed)
			{
				OnPropertyChanged("Count");
				OnPropertyChanged("Item[]");
				OnCollectionChanged(ProjectUtilities.ResetArgs);
			}

			// CurrentChanged is always raised, matching the non-cancelable CurrentChanging raised
			// at the start.
			OnCurrentChanged();
			
			RaiseCurrentPropertyChanges(wasBefore, wasAfter, oldTask, oldPosition);
		}
		#endregion //Refresh

		#region SetCurrent
		/// <summary>
		/// Positions run from -1 to Count. With 3 items, position 3 is after last and position -1
		/// is before first, and an empty list is both. A canceled CurrentChanging leaves the state
		/// unchanged.
		/// </summary>
		private void SetCurrent(IProjectTask task, int newPosition, bool raiseChanging, bool raiseChanged)
		{
			if (raiseChanging && !this.OnCurrentChanging())
				return;

			var count = this.FlatTasks.Count;

			SetFlag(InternalFlags.IsCurrentBeforeFirst, count == 0 || newPosition < 0);
			SetFlag(InternalFlags.IsCurrentAfterLast, count == 0 || !(newPosition < this.FlatTasks.Count));
			_currentItem = task;
			_currentItemIndex = newPosition;

			if (raiseChanged)
				this.OnCurrentChanged();
		}
		#endregion //SetCurrent

		#region SetEditItem
		private void SetEditItem(IProjectTask item)
		{
			if (item != _currentEditItem)
			{
				_currentEditItem = item;

				// These four properties all depend on whether an item is being edited.
				this.OnPropertyChanged("CurrentEditItem");
				this.OnPropertyChanged("IsEditingItem");
				this.OnPropertyChanged("CanCancelEdit");
				this.OnPropertyChanged("CanRemove");
			}
		}
		#endregion //SetEditItem

		#region SetFlag
		private void SetFlag(InternalFlags flag, bool set)
		{
			if (set)
				_flags |= flag;
			else
				_flags &= ~flag;
		}
		#endregion //SetFlag

		#region ThrowIfEditing
		private void ThrowIfEditing(string member)
		{
			if (this.IsEditingItem)
				throw new InvalidOperationException(Project.GetString("LE_MemberNotAllowDuringEdit", member));
		}
		#endregion //ThrowIfEditing

		#region ThrowIfRefreshDeferred
		private void ThrowIfRefreshDeferred(string member)
		{
			if (this.IsRefreshDeferred)
				throw new InvalidOperationException(Project.GetString("LE_MemberAccessDuringDeferRefresh", member));
		}
		#endregion //ThrowIfRefreshDeferred



		#region VerifyTaskIndexTable
		private IDictionary<IProjectTask, int> VerifyTaskIndexTable()
		{
			if (_indexes == null)
			{
				_indexes = this.BuildLinkedTaskIndexes();
			}

			return _indexes;
		}
		#endregion //VerifyTaskIndexTable

		#region VerifyViewSettings
		/// <summary>
		/// Each setting is taken from the view's settings, then the default settings, and then
		/// true. With no view set, both properties keep their current values.
		/// </summary>
		private void VerifyViewSettings()
		{
			ProjectView view = _view;

			if (view != null)
			{
				ProjectViewSettings viewSettings = view.Settings;
				ProjectViewSettings defaultViewSettings = _defaultViewSettings;

				this.SortMaintainsHierarchy = ProjectViewSettings.ResolveProperty<bool?>(
					viewSettings,
					defaultViewSettings,
					ProjectViewSettings.IsOutlineStructurePreservedWhenSortingProperty,
					true).Value;

				this.AreSummaryTasksVisible = ProjectViewSettings.ResolveProperty<bool?>(
					viewSettings,
					defaultViewSettings,
					ProjectViewSettings.AreSummaryTasksVisibleProperty,
					true).Value;
			}
		}
		#endregion //VerifyViewSettings

		#endregion //Private Methods

		#endregion //Methods

		#region Interface Implementations

		#region IEnumerator Members
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
		#endregion //IEnumerator Members

		#region IEnumerable<IProjectTask> Members
		public IEnumerator<IProjectTask> GetEnumerator()
		{
			// Enumeration, like most reads here, throws while a deferral is open because the list
			// may be stale.
			this.ThrowIfRefreshDeferred("GetEnumerator");

			return this.FlatTasks.GetEnumerator();
		}
		#endregion //IEnumerator<IProjectTask> Members

		#region ICollection Members
		void ICollection.CopyTo(Array array, int index)
		{
			((IList)this.FlatTasks).CopyTo(array, index);
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			// The source collection serves as the sync root.
			get { return _tasksSource; }
		}
		#endregion //ICollection Members

		#region ICollection<IProjectTask> Members

		#region Count
		public int Count
		{
			get
			{
				this.ThrowIfRefreshDeferred("Count");

				return this.FlatTasks.Count;
			}
		}
		#endregion //Count

		#endregion //ICollection<IProjectTask> Members

		#endregion //Interface Implementations

		#region Explicit Interface Implementations

		#region IList Members
		int IList.Add(object value)
		{
			CoreUtilities.RaiseReadOnlyCollectionException();
			return this.Count - 1;
		}

		public void Clear()
		{
			CoreUtilities.RaiseReadOnlyCollectionException();
		}

		bool IList.Contains(object value)
		{
			// Null and objects that are not tasks give false.
			return value is IProjectTask && this.Contains(this.AsTask(value));
		}

		int IList.IndexOf(object value)
		{
			IProjectTask projectTask = value as IProjectTask;
			// Null is passed on and finds no match (-1); an object that is not a task also gives
			// -1, without any exception.
			if (projectTask != null || value == null)
				return this.IndexOf(projectTask);

			return -1;
		}

		void IList.Insert(int index, object value)
		{
			throw new NotSupportedException();
		}

		bool IList.IsFixedSize
		{
			get { return false; }
		}

		bool IList.IsReadOnly
		{
			get { return false; }
		}

		void IList.Remove(object value)
		{
			var projectTask = value as IProjectTask;

			// Values that are not tasks, and null, are ignored.
			if (projectTask != null && value != null)
				Remove(projectTask);
		}

		void IList.RemoveAt(int index)
		{
			this.RemoveAt(index);
		}

		object IList.this[int index]
		{
			get
			{
				return this.FlatTasks[index];
			}
			set
			{
				throw new NotSupportedException();
			}
		}
		#endregion //IList Members

		#region ICollection<IProjectTask> Members
		void ICollection<IProjectTask>.Add(IProjectTask item)
		{
			CoreUtilities.RaiseReadOnlyCollectionException();
		}

		void ICollection<IProjectTask>.Clear()
		{
			CoreUtilities.RaiseReadOnlyCollectionException();
		}

		public bool Contains(IProjectTask item)
		{
			this.ThrowIfRefreshDeferred("Contains");

			return this.IndexOf(item) >= 0;
		}

		void ICollection<IProjectTask>.CopyTo(IProjectTask[] array, int arrayIndex)
		{
			this.ThrowIfRefreshDeferred("CopyTo");

			this.FlatTasks.CopyTo(array, arrayIndex);
		}

		bool ICollection<IProjectTask>.IsReadOnly
		{
			get { return false; }
		}

		public bool Remove(IProjectTask item)
		{
			// Removing goes through deleting the task from the project, not by editing the flat
			// list.
			int index = this.IndexOf(item);

			return index >= 0 && this.RemoveAt(index);
		}
		#endregion //ICollection<IProjectTask> Members

		#region IList<IProjectTask> Members
		public int IndexOf(IProjectTask item)
		{
			this.ThrowIfRefreshDeferred("IndexOf");

			// Lookups use the cached table, which is built on the first call after each change.
			IDictionary<IProjectTask, int> indexes = this.VerifyTaskIndexTable();
			int index;

			if (item == null || !indexes.TryGetValue(item, out index))
				index = -1;

			return index;
		}

		void IList<IProjectTask>.Insert(int index, IProjectTask item)
		{
			CoreUtilities.RaiseReadOnlyCollectionException();
		}

		void IList<IProjectTask>.RemoveAt(int index)
		{
			this.RemoveAt(index);
		}

		public IProjectTask this[int index]
		{
			get
			{
				return this.FlatTasks[index];
			}
			set
			{
				throw new NotSupportedException();
			}
		}
		#endregion //IList<IProjectTask> Members

		#region INotifyPropertyChanged Members
		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				_propertyChangedHandler = Delegate.Combine(_propertyChangedHandler, value) as PropertyChangedEventHandler;
				// HasListeners is recomputed on every subscription change from all four handler
				// fields.
				this.HasListeners = this.GetHasListeners();
			}
			remove
			{
				_propertyChangedHandler = Delegate.Remove(_propertyChangedHandler, value) as PropertyChangedEventHandler;
				this.HasListeners = this.GetHasListeners();
			}
		}
		#endregion //INotifyPropertyChanged Members

		#region INotifyCollectionChanged Members
		public event NotifyCollectionChangedEventHandler CollectionChanged
		{
			add
			{
				_collectionChangedHandler = Delegate.Combine(_collectionChangedHandler, value) as NotifyCollectionChangedEventHandler;
				this.HasListeners = this.GetHasListeners();

			}
			remove
			{
				_collectionChangedHandler = Delegate.Remove(_collectionChangedHandler, value) as NotifyCollectionChangedEventHandler;
				this.HasListeners = this.GetHasListeners();

			}
		}
		#endregion //INotifyCollectionChanged Members

		#region ICollectionView Members

		#region CanFilter
		bool ICollectionView.CanFilter
		{
			get { return false; }
		}
		#endregion //CanFilter

		#region CanGroup
		bool ICollectionView.CanGroup
		{
			get { return false; }
		}
		#endregion //CanGroup

		#region CanSort
		bool ICollectionView.CanSort
		{
			get { return true; }
		}
		#endregion //CanSort

		#region Contains
		bool ICollectionView.Contains(object item)
		{
			return item is IProjectTask && this.Contains(this.AsTask(item));
		}
		#endregion //Contains

		#region Culture
		CultureInfo ICollectionView.Culture
		{
			get { return _culture; }
			set
			{
				CoreUtilities.ValidateNotNull(value);

				if (_culture != value)
				{
					_culture = value;
					this.OnPropertyChanged("Culture");
				}
			}
		}
		#endregion //Culture

		#region CurrentChanged
		public event EventHandler CurrentChanged
		{
			add
			{
				_currentChangedHandler = Delegate.Combine(_currentChangedHandler, value) as EventHandler;
				this.HasListeners = this.GetHasListeners();
			}
			remove
			{
				_currentChangedHandler = Delegate.Remove(_currentChangedHandler, value) as EventHandler;
				this.HasListeners = this.GetHasListeners();
			}
		}
		#endregion //CurrentChanged

		#region CurrentChanging
		public event CurrentChangingEventHandler CurrentChanging
		{
			add
			{
				_currentChangingHandler = Delegate.Combine(_currentChangingHandler, value) as CurrentChangingEventHandler;
				this.HasListeners = this.GetHasListeners();
			}
			remove
			{
				_currentChangingHandler = Delegate.Remove(_currentChangingHandler, value) as CurrentChangingEventHandler;
				this.HasListeners = this.GetHasListeners();
			}
		}
		#endregion //CurrentChanging

		#region CurrentItem
		public object CurrentItem
		{
			get
			{
				ThrowIfRefreshDeferred("CurrentItem");
				return _currentItem;
			}
		}
		#endregion //CurrentItem

		#region CurrentPosition
		public int CurrentPosition
		{
			get
			{
				ThrowIfRefreshDeferred("CurrentPosition");
				return _currentItemIndex;
			}
		}
		#endregion //CurrentPosition

		#region DeferRefresh
		internal IDisposable DeferRefresh(bool isInternal)
		{
			// Internal callers may defer while an edit is open; external callers may not.
			if (isInternal == false)
			{
				this.ThrowIfEditing("DeferRefresh");
			}

			_deferCount++;
			return new DeferHelper(this);
		}

		public IDisposable DeferRefresh()
		{
			return this.DeferRefresh(false);
		}
		#endregion //DeferRefresh

		#region Filter
		Predicate<object> ICollectionView.Filter
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}
		#endregion //Filter

		#region GroupDescriptions
		ObservableCollection<GroupDescription> ICollectionView.GroupDescriptions
		{
			get { return null; }
		}
		#endregion //GroupDescriptions

		#region Groups
		ReadOnlyObservableCollection<object> ICollectionView.Groups
		{
			get { return null; }
		}
		#endregion //Groups

		#region IsCurrentAfterLast
		public bool IsCurrentAfterLast
		{
			get
			{
				ThrowIfRefreshDeferred("IsCurrentAfterLast");
				return GetFlag(InternalFlags.IsCurrentAfterLast);
			}
		}
		#endregion //IsCurrentAfterLast

		#region IsCurrentBeforeFirst
		public bool IsCurrentBeforeFirst
		{
			get
			{
				ThrowIfRefreshDeferred("IsCurrentBeforeFirst");
				return GetFlag(InternalFlags.IsCurrentBeforeFirst);
			}
		}
		#endregion //IsCurrentBeforeFirst

		#region IsEmpty
		bool ICollectionView.IsEmpty
		{
			get { return this.FlatTasks.Count == 0; }
		}
		#endregion //IsEmpty

		#region MoveCurrentTo
		bool ICollectionView.MoveCurrentTo(object item)
		{
			// A non-task argument throws in AsTask; null maps to position -1, before first.
			return this.MoveCurrentToPosition(this.IndexOf(this.AsTask(item)));
		}
		#endregion //MoveCurrentTo

		#region MoveCurrentToFirst
		bool ICollectionView.MoveCurrentToFirst()
		{
			return this.MoveCurrentToPosition(0);
		}
		#endregion //MoveCurrentToFirst

		#region MoveCurrentToLast
		bool ICollectionView.MoveCurrentToLast()
		{
			return this.MoveCurrentToPosition(this.FlatTasks.Count - 1);
		}
		#endregion //MoveCurrentToLast

		#region MoveCurrentToNext
		bool ICollectionView.MoveCurrentToNext()
		{
			var index = _currentItemIndex + 1;
			// Moving next from the last item goes to position Count, after last, and returns
			// false.
			return index <= this.Count && this.MoveCurrentToPosition(index);
		}
		#endregion //MoveCurrentToNext

		#region MoveCurrentToPosition
		public bool MoveCurrentToPosition(int position)
		{
			ThrowIfRefreshDeferred("MoveCurrentToPosition");

			// Accepted positions are -1 through Count; both ends mean no current item.
			if (position < -1 || position > this.Count)
				throw new ArgumentOutOfRangeException("position");

			// Also runs for the same position when the stored index is outside the list, so
			// currency is set again, for example after the list shrank.
			if (position != _currentItemIndex || !IsCurrentInView)
			{
				var wasBefore = GetFlag(InternalFlags.IsCurrentBeforeFirst);
				var wasAfter = GetFlag(InternalFlags.IsCurrentAfterLast);
				var oldItem = _currentItem;
				var oldPosition = _currentItemIndex;
				IProjectTask item = position < 0 || position == this.Count ? null : this.FlatTasks[position];

				SetCurrent(item, position, true, true);
				RaiseCurrentPropertyChanges(wasBefore, wasAfter, oldItem, oldPosition);
			}

			// Returns whether the new position holds an item, which also covers a move that
			// CurrentChanging canceled.
			return this.IsCurrentInView;
		}
		#endregion //MoveCurrentToPosition

		#region MoveCurrentToPrevious
		bool ICollectionView.MoveCurrentToPrevious()
		{
			var index = _currentItemIndex - 1;
			// Moving back from the first item goes to -1, before first, and returns false.
			return index >= -1 && this.MoveCurrentToPosition(index);
		}
		#endregion //MoveCurrentToPrevious

		#region Refresh
		public void Refresh()
		{
			// Public refreshes are refused during an edit or while deferred.
			ThrowIfEditing("Refresh");
			ThrowIfRefreshDeferred("Refresh");

			Refresh(false);
		}
		#endregion //Refresh

		#region SortDescriptions
		SortDescriptionCollection ICollectionView.SortDescriptions
		{
			get { return _sortDescriptions; }
		}
		#endregion //SortDescriptions

		#region SourceCollection
		IEnumerable ICollectionView.SourceCollection
		{
			get { return _tasksSource; }
		}
		#endregion //SourceCollection
		#endregion //ICollectionView Members

		#region IEditableCollectionView Members

		#region AddNew
		object IEditableCollectionView.AddNew()
		{
			throw new NotSupportedException();
		}
		#endregion //AddNew

		#region CanAddNew
		bool IEditableCollectionView.CanAddNew
		{
			get
			{
				return false;
			}
		}
		#endregion //CanAddNew

		#region CanCancelEdit
		bool IEditableCollectionView.CanCancelEdit
		{
			get { return true; }
		}
		#endregion //CanCancelEdit

		#region CanRemove
		bool IEditableCollectionView.CanRemove
		{
			get { return _currentEditItem == null; }
		}
		#endregion //CanRemove

		#region CancelEdit
		void IEditableCollectionView.CancelEdit()
		{
			this.ThrowIfRefreshDeferred("CancelEdit");
			this.CancelEdit(false);
		}
		#endregion //CancelEdit

		#region CancelNew
		void IEditableCollectionView.CancelNew()
		{
			throw new NotSupportedException();
		}
		#endregion //CancelNew

		#region CommitEdit
		public void CommitEdit()
		{
			this.ThrowIfRefreshDeferred("CommitEdit");
			if (_currentEditItem != null)
			{
				IEditableObject editable = _currentEditItem as IEditableObject;
				// The edit item is cleared before EndEdit runs on the object.
				this.SetEditItem(null);

				if (editable != null)
					editable.EndEdit();
			}
		}
		#endregion //CommitEdit

		#region CommitNew
		void IEditableCollectionView.CommitNew()
		{
			throw new NotSupportedException();
		}
		#endregion //CommitNew

		#region CurrentAddItem
		object IEditableCollectionView.CurrentAddItem
		{
			get { return null; }
		}
		#endregion //CurrentAddItem

		#region CurrentEditItem
		object IEditableCollectionView.CurrentEditItem
		{
			get { return _currentEditItem; }
		}
		#endregion //CurrentEditItem

		#region EditItem
		public void EditItem(object item)
		{
			this.ThrowIfRefreshDeferred("EditItem");
			// Any edit in progress is committed first. A task that is not IEditableObject is still
			// recorded as the edit item, but without BeginEdit being called.
			this.CommitEdit();

			IProjectTask task = this.AsTask(item);
			this.SetEditItem(task);

			IEditableObject ieo = item as IEditableObject;

			if (ieo != null)
				ieo.BeginEdit();
		}
		#endregion //EditItem

		#region IsAddingNew
		bool IEditableCollectionView.IsAddingNew
		{
			get { return false; }
		}
		#endregion //IsAddingNew

		#region IsEditingItem
		public bool IsEditingItem
		{
			get { return _currentEditItem != null; }
		}
		#endregion //IsEditingItem

		#region NewItemPlaceholderPosition
		NewItemPlaceholderPosition IEditableCollectionView.NewItemPlaceholderPosition
		{
			get
			{
				return NewItemPlaceholderPosition.None;
			}
			set
			{
				throw new InvalidOperationException();
			}
		}
		#endregion //NewItemPlaceholderPosition

		#region Remove
		void IEditableCollectionView.Remove(object item)
		{
			IProjectTask projectTask = this.AsTask(item);
			this.Remove(projectTask);
		}
		#endregion //Remove

		#region RemoveAt
		void IEditableCollectionView.RemoveAt(int index)
		{
			this.RemoveAt(index);
		}

		public bool RemoveAt(int index)
		{
			this.ThrowIfEditing("RemoveAt");
			this.ThrowIfRefreshDeferred("RemoveAt");

			if (index < 0 || index >= this.FlatTasks.Count)
				throw new ArgumentOutOfRangeException("index");

			// A task that is an IProjectTask but not a ProjectTask cannot be deleted from here, so
			// false is returned.
			ProjectTask projectTask = this.FlatTasks[index] as ProjectTask;
			if (projectTask == null)
				return false;

			return projectTask.Delete();
		}
		#endregion //RemoveAt

		#endregion

		#region ITypedSupportPropertyChangeNotifications<object,string> Members

		void ITypedSupportPropertyChangeNotifications<object, string>.AddListener(ITypedPropertyChangeListener<object, string> listener, bool useWeakReference)
		{
			this.AddListener(listener, useWeakReference);
		}

		void ITypedSupportPropertyChangeNotifications<object, string>.RemoveListener(ITypedPropertyChangeListener<object, string> listener)
		{
			this.RemoveListener(listener);
		}

		#endregion

		#endregion //Explicit Interface Implementations
	}
}
