using Infragistics.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;


namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Provides a read-only flat list view of the hierarchical <see cref="ProjectTask"/> collections.
	/// </summary>
	/// <remarks>
	/// <p class="body">This type provides a read-only list view of the hierarchical <see cref="ProjectTask"/> collections. In addition, several classes exist for processing hierarchical collections and creating a
	/// flat list view with accompanying features. This type contains a flattened view of the tasks and performs a number of semantic jobs including maintaining the
	/// task IDs, expansion indexes, WBS Codes and Outline Levels. Because of the level of detail provided by the <b>IProjectTask</b> type, the XamGantt control
	/// leverages this type internally in many operations.</p>
	/// <p class="body">The collection is lazy, in that it creates the results the task information only when requested. This allows large scale projects to be constructed without
	/// blocking the UI or performing unnecessary computing resources.</p>
	/// </remarks>
	internal class FlatProjectTaskCollection : LazyReadOnlyNotifyCollection<IProjectTask>
	{
		private bool _includeRootTask;
		private PropertyChangeListener<FlatProjectTaskCollection> _projectListener;
		private Project _project;
		private ProjectTask _rootTask;

		/// <summary>
		/// Link changes bump LinkVersion through this deferred operation rather than immediately.
		/// </summary>
		private DeferredOperation _deferredLinkChangeOperation;
		private int _linkVersion;

		/// <summary>
		/// Creates a read-only flat list view of the tasks for a <see cref="Project"/>
		/// </summary>
		internal FlatProjectTaskCollection( Project project )
		{
			CoreUtilities.ValidateNotNull( project, "project" );
			
			_projectListener = new PropertyChangeListener<FlatProjectTaskCollection>(this, OnProjectPropertyChanged);

			ScheduleUtilities.ManageListenerHelper<Project>( ref _project, project, _projectListener );
			ScheduleUtilities.ManageListenerHelper<ProjectTask>( ref _rootTask, _project.RootTask, _projectListener );

			// ShouldShowProjectSummaryTask dereferences SettingsResolved. With no resolved
			// settings, the root task starts excluded.
			_includeRootTask = project.SettingsResolved != null && this.ShouldShowProjectSummaryTask();
			_deferredLinkChangeOperation = new DeferredOperation( this.BumpLinkVersion );
		}

		protected override void DirtyCollection( )
		{
			// The link-version bump is scheduled before the base raises Reset, so every rebuild
			// also advances LinkVersion.
			_deferredLinkChangeOperation.StartAsyncOperation( );

			base.DirtyCollection( );
		}

		/// <summary>
		/// Updates the list of tasks for a <see cref="Project"/>
		/// </summary>
		protected override void VerifyList( IList<IProjectTask> items )
		{
			// create a snapshot of the tasks in the Project.
			int offset;
			ProjectTask task;

			// Since we'll sometimes have to access the recalculated data while updating the collection, we need to
			// defer recalculations until we're done updating it.
			//
			using (var x = _project.DeferRecalculate())
			{
				// detach itemprops first since some of them might be ChildProjectTaskCollections
				// which will not be cleared if they were not detached
				for (int j = 0, cnt = items.Count; j < cnt; j++)
					((ISupportPropertyChangeNotifications)items[j]).RemoveListener(_projectListener);

				((ISupportPropertyChangeNotifications)_rootTask).RemoveListener(_projectListener);
				((ISupportPropertyChangeNotifications)_rootTask).AddListener(_projectListener, false);

				items.Clear();

				if (_includeRootTask)
					items.Add(_rootTask);

				// The root task itself is only added when included, but its descendants are always
				// added.
				AddTasks(_rootTask.Tasks, items, _projectListener);

				// Ids do not depend on root visibility. Excluded: [A,B] gives A=1, B=2. Included:
				// [root,A,B] skips index 0 and gives A=1, B=2, while root keeps its own Id.
				offset = this._includeRootTask ? 0 : 1;

				for (int n = this._includeRootTask ? 1 : 0, index = n, cnt = items.Count; index < cnt; index++)
				{
					task = (ProjectTask)items[index];
					task.Id = index + offset;
				}
			}
		}

		/// <summary>
		/// Gets or sets a flag indicating whether the root task will be included in the collection.
		/// </summary>
		public bool IncludeRootTask
		{
			get { return _includeRootTask; }
			// While dirty, only Reset is raised and the next read rebuilds with the new flag. Once
			// built, the root is inserted or removed at index 0 with a precise Add/Remove, and
			// task Ids stay valid per the numbering in VerifyList.
			set
			{
				if (value != _includeRootTask)
				{
					_includeRootTask = value;

					if (this.IsDirty)
					{
						this.NotifyReset();
					}
					else
					{
						// We need to modify the inner list and raise the correct event.
						//
						var rootTask = _rootTask;
						var list = Items;
						NotifyCollectionChangedEventArgs nargs = null;

						// The checks on list[0] make this a no-op when the list already has the
						// requested shape.
						if (value && (list.Count == 0 || list[0] != rootTask))
						{
							list.Insert(0, rootTask);
							nargs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, rootTask, 0);
						}
						else if (value == false && list.Count > 0 && list[0] == rootTask)
						{
							list.RemoveAt(0);
							nargs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, rootTask, 0);
						}

						if (nargs != null)
						{
							OnCollectionChanged(nargs);
							OnPropertyChanged("Count");
							OnPropertyChanged("Item[]");
						}
					}

					this.OnPropertyChanged("IncludeRootTask");
				}
			}
		}

		internal int LinkVersion
		{
			get { return _linkVersion; }
		}

		internal void VerifyListInternal()
		{
			VerifyList();
		}

		/// <summary>
		/// Adds tasks in depth-first pre-order and descends only into summary tasks. Every added
		/// task receives the listener. A null source adds nothing.
		/// </summary>
		private static void AddTasks(IEnumerable<IProjectTask> source, IList<IProjectTask> target, IPropertyChangeListener listener)
		{
			if (source != null)
				foreach (IProjectTask task in source)
				{
					target.Add(task);
					((ISupportPropertyChangeNotifications)task).AddListener(listener, false);

					if ( task.IsSummary )
						AddTasks( task.Tasks, target, listener );
				}
		}

		/// <summary>
		/// LinkVersion is announced only to property-change listeners, not through PropertyChanged.
		/// </summary>
		private void BumpLinkVersion()
		{
			_linkVersion++;

			this.NotifyListeners( this, "LinkVersion", null );
		}

		/// <summary>
		/// Child collection changes force a rebuild. Dependency collection changes only bump
		/// LinkVersion when the extra info is collection-change args. IsExpanded is forwarded
		/// without a rebuild.
		/// </summary>
		private void OnProjectPropertyChanged(object dataItem, string propertyName, object extraInfo)
		{			
			if (dataItem is ChildProjectTaskCollection)
			{
				this.DirtyCollection();
			}
			else if (dataItem is ProjectTaskDependencyCollection)
			{
				if ( extraInfo is NotifyCollectionChangedEventArgs )
					_deferredLinkChangeOperation.StartAsyncOperation( );
			}
			else if (dataItem is ProjectSettings)
			{
				if (propertyName == "IsRootTaskVisible")
				{
					this.IncludeRootTask = this.ShouldShowProjectSummaryTask();
				}
			}
			else if (dataItem is Project)
			{
				if (propertyName == "Settings")
				{
					this.IncludeRootTask = this.ShouldShowProjectSummaryTask();
				}
				else if (propertyName == "RootTask")
				{
					// The root reference is swapped before dirtying, so the rebuild walks the new
					// root.
					ScheduleUtilities.ManageListenerHelper<ProjectTask>( ref _rootTask, _project.RootTask, _projectListener );
					
					this.DirtyCollection();
				}
				else if (propertyName == "IsInitializing")
				{
					// Rebuilding waits until initialization ends; the change into initializing is
					// ignored.
					if (!_project.IsInitializing)
					{
						this.DirtyCollection();
					}
				}
			}
			else if ( dataItem is ProjectTask )
			{
				if ( propertyName == "IsExpanded" )
				{
					NotifyListeners( dataItem, propertyName, extraInfo );
				}
			}
		}
		
		// use static method to avoid closure instance
		private static void OnProjectPropertyChanged(FlatProjectTaskCollection owner, object dataItem, string propertyName, object extraInfo)
		{
			owner.OnProjectPropertyChanged(dataItem, propertyName, extraInfo);
		}

		/// <summary>
		/// Resolves the setting controlling whether the root task, if present, is visible.
		/// </summary>
		/// <returns>Whether it is determined that the root task should be visible.</returns>
		private bool ShouldShowProjectSummaryTask()
		{
			// Requires SettingsResolved to be non-null.
			return _project.SettingsResolved.IsRootTaskVisible;
		}
	}
}
