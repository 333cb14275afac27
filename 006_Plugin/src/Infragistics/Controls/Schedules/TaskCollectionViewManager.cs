using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Suspends refresh on every ProjectTaskCollectionView of a project at once. Views sit in a
	/// WeakList, so registering does not keep them alive, and iteration must skip null entries.
	/// </summary>
	internal class TaskCollectionViewManager : Infragistics.PropertyChangeNotifierExtended
	{
		#region Members

		private Project _project;
		private Infragistics.Collections.WeakList<ProjectTaskCollectionView> _collectionViews;
		private FlatProjectTaskCollection _flatTasks;
		/// <summary>
		/// _suspendCount counts helpers holding deferrals. _forceResumeCount is the nesting depth
		/// of temporary resumes that have run. _pendingWrappers lists DeferRefresh helpers not yet
		/// disposed.
		/// </summary>
		private int _suspendCount;
		private int _forceResumeCount;
		private List<DeferRefreshHelper> _pendingWrappers;

		#endregion // Members	
    
		#region Constructor

		internal TaskCollectionViewManager(Project project)
		{
			Infragistics.CoreUtilities.ValidateNotNull(project);

			_project = project;

			_collectionViews = new Infragistics.Collections.WeakList<ProjectTaskCollectionView>();
			_flatTasks = new FlatProjectTaskCollection(_project);
			_pendingWrappers = new List<DeferRefreshHelper>();
		}

		#endregion // Constructor

		#region Properties

		#region Public Properties

		#region Project

		public Project Project
		{
			get { return _project; }
		} 

		#endregion // Project

		#endregion // Public Properties

		#region Internal Properties

		#region FlatTasks

		internal FlatProjectTaskCollection FlatTasks
		{
			get { return _flatTasks; }
		}

		#endregion // FlatTasks

		#endregion // Internal Properties

		#endregion // Properties

		#region Methods

		#region Public Methods

		#region DeferRefresh

		/// <summary>
		/// Views registered after this call are not deferred by the returned helper.
		/// </summary>
		public IDisposable DeferRefresh()
		{
			return new DeferRefreshHelper(this);
		}

		#endregion // DeferRefresh

		#endregion // Public Methods

		#region Internal Methods

		#region Add

		internal void Add(ProjectTaskCollectionView collectionView)
		{
			Infragistics.CoreUtilities.ValidateNotNull(collectionView);

			_collectionViews.Add(collectionView);
		}

		#endregion // Add

		#region Remove

		internal void Remove(ProjectTaskCollectionView collectionView)
		{
			Infragistics.CoreUtilities.ValidateNotNull(collectionView);

			_collectionViews.Remove(collectionView);
		}

		#endregion // Remove
    
		#region TempDisableDeferRefresh

		/// <summary>
		/// The pending deferrals are lifted only when the scheduled action runs. Disposing before
		/// then cancels it and changes nothing.
		/// </summary>
		internal IDisposable TempDisableDeferRefresh()
		{
			return new TempDisableDeferRefreshHelper(this);
		}

		#endregion // TempDisableDeferRefresh

		#endregion // Internal Methods

		#endregion // Methods

		#region Nested Types

		private class DeferRefreshHelper : IDisposable
		{
			private List<IDisposable> _deferredRefreshes;
			private TaskCollectionViewManager _manager;

			#region Constructor

			internal DeferRefreshHelper(TaskCollectionViewManager manager)
			{
				Infragistics.CoreUtilities.ValidateNotNull(manager);

				_manager = manager;
				// We have a different scenario where we are moving tasks via enter edit mode / mouse move 
				// in which case the cvs will also auto sync with the grid as we remove and re-add tasks. To
				// avoid that we will swap out a manager that delays until the first add or remove is made.
				//
				_manager._pendingWrappers.Add(this);

				this.EnableDeferRefresh();
			}

			#endregion // Constructor

			#region Methods

			/// <summary>
			/// Does nothing if this helper already holds deferrals, is disposed, or a temporary
			/// resume is in effect. This makes repeated calls harmless.
			/// </summary>
			internal void EnableDeferRefresh()
			{
				// Need a check for whether we were already called.
				//
				if (null == _deferredRefreshes &&
					null != _manager &&
					0 == _manager._forceResumeCount)
				{
					// Previously TempDisableDeferRefresh called this method when it should not since the
					// underlying cvs were already paused. For example, if nested work where being done
					// as a result to a task being added/removed from the cvs.
					//
					_deferredRefreshes = new List<IDisposable>();
					_manager._suspendCount++;

					foreach (var collectionView in _manager._collectionViews)
					{
						if (null != collectionView)
						{
							_deferredRefreshes.Add(collectionView.DeferRefresh(true));
						}
					}
				}
			}

			internal void DisableDeferRefresh()
			{
				this.DisableDeferRefresh(_manager);
			}
    
			/// <summary>
			/// Takes the manager as a parameter because Dispose clears _manager before calling
			/// this.
			/// </summary>
			private void DisableDeferRefresh(TaskCollectionViewManager manager)
			{
				// The field is cleared before the deferrals are disposed, so a re-entrant call
				// finds nothing left to release.
				var deferredRefreshes = _deferredRefreshes;
				if (null != deferredRefreshes)
				{
					manager._suspendCount--;
					_deferredRefreshes = null;

					foreach (var defer in deferredRefreshes)
					{
						defer.Dispose();
					}
				}
			}

			#endregion // Methods

			#region IDisposable Members

			void IDisposable.Dispose()
			{
				if (null == _manager)
					return;

				var manager = _manager;
				// Clearing _manager first makes a second Dispose a no-op and stops
				// EnableDeferRefresh from suspending again.
				_manager = null;

				// Removing the helper first keeps it out of later resume and re-suspend passes.
				manager._pendingWrappers.Remove(this);
				this.DisableDeferRefresh(manager);
			}

			#endregion
		}

		private class TempDisableDeferRefreshHelper : IDisposable
		{
			#region Private Members

			private TaskCollectionViewManager _manager;
			private Infragistics.DeferredOperation _operation;

			#endregion // Private Members

			#region Constructor

			internal TempDisableDeferRefreshHelper(TaskCollectionViewManager manager)
			{
				_manager = manager;

				_operation = new DeferredOperation(new Action(this.OnAction));

				// The release is scheduled here, not done here; see OnAction.
				_operation.StartAsyncOperation();
			}

			private void OnAction()
			{
				var manager = _manager;
				if (null != manager)
				{
					// In some cases the sync can actually occur before we temporarily resume the underlying cvs
					// causing the cvs to resume itself. we will only temporarily resume if we are the top most
					// call in this stack for the cvs otherwise we will end up disabling deferRefresh when the call
					// to this method is not expecting it.
					//
					// we can fix this by just seeing if we are in a deeper invokation of this functionality.
					manager._forceResumeCount++;
					// Only the outermost resume releases the pending helpers; nested ones only
					// raise the count.
					if (manager._forceResumeCount == 1)
					{
						// A copy is iterated so that helpers created or disposed during the
						// release cannot break the enumeration.
						var pending = manager._pendingWrappers.ToArray();
						foreach (var w in pending)
						{
							w.DisableDeferRefresh();
						}
					}
				}
			}

			#endregion // Constructor

			#region IDisposable Members

			void IDisposable.Dispose()
			{
				if (null == _manager)
					return;

				var manager = _manager;
				_manager = null;

				// If OnAction never ran, _forceResumeCount was never raised, so the decrement
				// below must be skipped.
				if (_operation.IsOperationPending)
				{
					_operation.CancelPendingOperation();
					return;
				}

				manager._forceResumeCount--;
				// The last resume to end suspends every still-pending helper again.
				// EnableDeferRefresh sees _forceResumeCount at 0 and proceeds.
				if (0 == manager._forceResumeCount)
				{
					var pending = manager._pendingWrappers.ToArray();
					foreach (var w in pending)
					{
						w.EnableDeferRefresh();
					}
				}
			}

			#endregion
		}

		#endregion // Nested Types
	}
}
