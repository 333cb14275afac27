/*
 * A child-task list for one parent ProjectTask. Each mutation calls _parent.VerifyCanModify first,
 * except clearing an empty list, and may ask the project to confirm losing actual values, stopping
 * if it declines. It then runs the base change inside a parent transaction and commits it. The add
 * and remove hooks validate incoming tasks, keep each child's Parent link and the parent's Rollup
 * flag in step, and call _parent.VerifySummary. Most side effects are skipped while the parent's
 * transaction is cancelling.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Infragistics.Collections;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Used to represent a collection of tasks under a single parent task.
	/// </summary>
	internal class ChildProjectTaskCollection : ObservableCollectionExtended<ProjectTask>
	{
		/// <summary>
		/// The parent task; every modifiability check, warning and transaction goes through it.
		/// </summary>
		internal readonly ProjectTask _parent;

		internal ChildProjectTaskCollection ( ProjectTask parent )
			: base( false, false )
		{
			CoreUtilities.ValidateNotNull( parent, "parent" );
			_parent = parent;
		}

		#region Base class overrides

		protected override void ClearItems()
		{
			// Returning early means clearing an empty list neither checks modifiability nor opens
			// a transaction.
			if ( this.Count == 0 )
				return;

			// verify that tasks can be modified
			_parent.VerifyCanModify();

			// check for warning about actuals being lost
			if ( _parent.ShouldFireEvents )
			{
				var project = _parent.Project;

				// When the warning returns false, the clear stops silently and no items are
				// removed.
				if ( project != null && !project.FireActualValuesLostWarning( new ReadOnlyCollection<ProjectTask>( this ) ) )
					return;
			}

			// If base.ClearItems throws, the using block disposes the transaction without reaching
			// Commit.
			using ( ITransaction t = _parent.CreateTransaction( true ) )
			{
				base.ClearItems( );

				t.Commit( );
			}
		}

		protected override bool NotifyItemsChanged
		{

			get { return true; }
		}

		protected override void OnItemAdding( ProjectTask itemAdded )
		{
			CoreUtilities.ValidateNotNull( itemAdded );

			// During a cancelling transaction every check is skipped, and so is base.OnItemAdding.
			if ( _parent.IsTransactionCancelling )
				return;

			// A task must be detached from any other parent before it can be added here.
			if ( itemAdded.Parent != null )
				throw new InvalidOperationException( Project.GetString( "LE_InvalidTaskAddedHasParent", itemAdded ) );

			// Adding an ancestor of the parent beneath it would make the task hierarchy circular.
			if ( itemAdded.IsAncestorOf( _parent ) )
				throw new InvalidOperationException( Project.GetString( "LE_InvalidTaskAddedIsAncestor", itemAdded ) );

			if ( itemAdded.Project != null && itemAdded.IsProjectRoot )
				throw new InvalidOperationException( Project.GetString( "LE_InvalidTaskAddedIsRootTask" ) );

			if ( !_parent.IsInitializingData )
			{
				// If parent had no children, but MAY have dependencies that we just created
				// by adding first child, then validate the dependencies for summary task linking.
				if ( this.Count == 0 )
				{
					var dependencies = _parent.GetDependenciesIfAllocated( true );

					if ( dependencies != null && dependencies.Count > 0 )
					{
						foreach ( var dependency in dependencies )
						{
							ProjectTaskDependencyCollection.VerifySummaryLink( dependency );
						}
					}
				}

				// Verify all the tasks and descendants being added to make sure the predecessors and
				// successors are in the collection.
				if ( !itemAdded.IsBeingRepositioned )
				{
					// Checks predecessors, then successors, then recurses through the added task's
					// descendants, with the added task as the subtree root.
					VerifyDependenciesAreInProject( itemAdded, itemAdded, true );
					VerifyDependenciesAreInProject( itemAdded, itemAdded, false );
					VerifyDependenciesAreInProject( itemAdded, itemAdded.TasksIfAllocated );
				}
			}

			base.OnItemAdding( itemAdded );
		}

		protected override void OnItemAdded( ProjectTask itemAdded )
		{
			if ( !_parent.IsTransactionCancelling )
			{
				// Parent is assigned before base.OnItemAdded runs.
				itemAdded.Parent = _parent;
			}

			base.OnItemAdded( itemAdded );

			if ( !_parent.IsTransactionCancelling )
			{
				// A count of 1 after an add means this was the first child, so the parent becomes
				// a rollup.
				if ( this.Count == 1 && !_parent.IsInitializingData )
					_parent.Rollup = true;

				if ( !_parent.IsActive && itemAdded.IsActive )
					_parent.SetActive( true, false );
			}

			// Runs even while cancelling, unlike the steps above.
			_parent.VerifySummary( );
		}

		protected override void OnItemRemoved( ProjectTask itemRemoved )
		{
			base.OnItemRemoved( itemRemoved );

			if ( !_parent.IsTransactionCancelling )
			{
				// Parent is cleared only if it still points here, so a task already attached to
				// another parent keeps that link.
				if ( System.Object.ReferenceEquals( itemRemoved.Parent, _parent ) )
					itemRemoved.Parent = null;

				// During a batch update this is skipped; OnEndUpdate applies it once the update
				// ends.
				if ( this.Count == 0 && !_parent.IsInitializingData && !this.IsUpdating )
					_parent.Rollup = false;
			}

			_parent.VerifySummary( );
		}

		protected override void OnEndUpdate()
		{
			if ( this.Count == 0 && !_parent.IsInitializingData && !this.IsUpdating && !_parent.IsTransactionCancelling )
				_parent.Rollup = false;

			base.OnEndUpdate();
		}

		#region List methods

		protected override void InsertItem( int index, ProjectTask item )
		{
			// verify that tasks can be modified
			_parent.VerifyCanModify();

			using ( ITransaction t = _parent.CreateTransaction( true ) )
			{
				base.InsertItem( index, item );

				// The inserted task's Index is set inside the transaction, after the base insert.
				item.Index = index;

				t.Commit( );
			}
		}

		protected override void RemoveItem( int index )
		{
			// verify that tasks can be modified
			_parent.VerifyCanModify();

			// check for warning about actuals being lost
			if ( _parent.ShouldFireEvents )
			{
				var item = this[ index ];

				if ( item.ShouldFireEvents )
				{
					var project = _parent.Project;

					// The warning fires only when both the parent and the removed item fire
					// events; declining it cancels the removal.
					if ( project != null && ( 0 <= index && index < this.Count ) && !project.FireActualValuesLostWarning( item ) )
						return;
				}
			}

			using ( ITransaction t = _parent.CreateTransaction( true ) )
			{
				base.RemoveItem( index );

				t.Commit( );
			}
		}

		public override void InsertRange( int index, IEnumerable<ProjectTask> collection )
		{
			// verify that tasks can be modified
			_parent.VerifyCanModify();

			using ( ITransaction t = _parent.CreateTransaction( true ) )
			{
				base.InsertRange( index, collection );

				t.Commit( );
			}
		}

		public override void RemoveRange( int index, int count )
		{
			// verify that tasks can be modified
			_parent.VerifyCanModify();

			// check for warning about actuals being lost
			if ( _parent.ShouldFireEvents )
			{
				var project = _parent.Project;

				// Requires the whole range to exist; for example, index 2 with count 3 needs Count
				// of at least 5. Otherwise no warning is raised and base.RemoveRange handles the
				// range.
				if ( project != null && ( 0 <= index && index + count - 1 < this.Count) )
				{
					// The tasks are copied out so the warning lists exactly those about to be
					// removed.
					ProjectTask[] list = new ProjectTask[ count ];

					for( int i = 0; i < count; i++ )
						list[i] = this[ i + index ];

					if ( !project.FireActualValuesLostWarning( new ReadOnlyCollection<ProjectTask>( list ) ) )
						return;
				}
			}

			using ( ITransaction t = _parent.CreateTransaction( true ) )
			{
				base.RemoveRange( index, count );

				t.Commit( );
			}
		}

		protected override void SetItem( int index, ProjectTask item )
		{
			// verify that tasks can be modified
			_parent.VerifyCanModify();

			using ( ITransaction t = _parent.CreateTransaction( true ) )
			{
				base.SetItem( index, item );

				t.Commit( );
			}
		}

		#endregion //List methods

		#endregion // Base class overrides	

		#region Private/Internal Methods

		/// <summary>
		/// A null collection means no children were allocated, so there is nothing to check.
		/// </summary>
		private void VerifyDependenciesAreInProject( ProjectTask rootItemBeingAdded, ChildProjectTaskCollection descendants )
		{
			if ( descendants != null )
			{
				foreach ( ProjectTask task in descendants )
				{
					VerifyDependenciesAreInProject( rootItemBeingAdded, task, true );
					VerifyDependenciesAreInProject( rootItemBeingAdded, task, false );
					VerifyDependenciesAreInProject( rootItemBeingAdded, task.TasksIfAllocated );
				}
			}
		}

		private void VerifyDependenciesAreInProject( ProjectTask rootItemBeingAdded, ProjectTask descendant, bool predecessors )
		{
			// When predecessors is true the From end of each link is checked, otherwise the To
			// end.
			ProjectTaskDependencyCollection dependencies = descendant.GetDependenciesIfAllocated(predecessors);

			if ( dependencies != null )
			{
				foreach ( ProjectTaskDependency dependency in dependencies )
				{
					ProjectTask task = predecessors ? dependency.From : dependency.To;

					// Any dependency on the added task itself is rejected. A descendant's link
					// passes only if its other end is also inside the added subtree; for example,
					// with child C of A linked to D, the add passes only when D is also under A.
					if ( System.Object.ReferenceEquals( rootItemBeingAdded, descendant ) ||
						 ! rootItemBeingAdded.IsAncestorOf( task ) )
						throw new InvalidOperationException( Project.GetString( "LE_InvalidLinkWithinAddedTaskToTaskOutsideProject", task.TaskName, dependency.Link, predecessors ? "Predecessors" : "Successors", descendant.TaskName ) );
				}

			}
		}
		#endregion //Private/Internal Methods		
	}
}
