/*
 * Binds a resource collection to the list-backed project's resource list manager. Initialize
 * connects an EditableViewListHelper between the manager, its Items view list and this collection.
 * After that, adds and removes made here are pushed to the items source, and view list changes are
 * replayed into this collection.
 */
using System.Collections.Generic;
using Infragistics.Collections;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Observable collection of ProjectResource objects backed by a read-wrtie IList
	/// </summary>
	internal class ListBackedProjectResourceCollection : ProjectResourceCollection
	{
		#region Member Variables

		private EditableViewListHelper<ProjectResource> _editHelper;

		#endregion Member Variables

		#region Constructor

		public ListBackedProjectResourceCollection(ListBackedProject project)
			: base(project)
		{
		}

		#endregion Constructor

		#region Infragistics Source (19200)

		#region Partial Declarations

		#region AfterInitialize

		internal void Initialize()
		{
			// no new storage - everything is a ViewList based
			ListBackedProject project = (ListBackedProject)this._project;
			// Until this runs, _editHelper is null, so add and remove calls on the collection
			// fail.
			this._editHelper = new EditableViewListHelper<ProjectResource>(project._resourceListManager, project._resourceListManager.Items, this);
		}

		#endregion //AfterInitialize

		#region NotifyItemsChanged

		protected override bool NotifyItemsChanged
		{
			get
			{
				return true;
			}
		}

		#endregion //NotifyItemsChanged	
        
		#region OnItemAdded

		protected override /* virtual */ void OnItemAdded(ProjectResource item)
		{
			base.OnItemAdded(item);
		}

		#endregion //OnItemAdded	
    
		#region OnItemAdding

		protected override void OnItemAdding(ProjectResource item)
		{
			this._editHelper.Add(item);

			base.OnItemAdding(item);
		}

		#endregion //OnItemAdding	
        
		#region OnItemRemoved

		protected override /* virtual */ void OnItemRemoved(ProjectResource item)
		{
			base.OnItemRemoved(item);
		}

		#endregion //OnItemRemoved	
    
		#region OnItemRemoving

		protected override void OnItemRemoving(ProjectResource item)
		{
			// When the helper removes an item itself while syncing from the view list, Remove
			// returns without touching the source, so the change is not sent back.
			this._editHelper.Remove(item);

			base.OnItemRemoving(item);
		}

		#endregion //OnItemRemoving	
        
		#endregion Partial Declarations

		#endregion Infragistics Source
	}
}
