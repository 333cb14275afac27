/*
 * Ties a calendar collection to the list-backed project's calendar list manager, so that adds and
 * removes on this collection are written to the underlying items source. Initialize builds an
 * EditableViewListHelper with the manager as edit list, its Items as view list and this collection
 * as destination. The helper also mirrors changes from the view list into this collection.
 */
using System.Collections.Generic;
using Infragistics.Collections;


namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Observable collection of ProjectCalendar objects backed by a read-wrtie IList
	/// </summary>
	internal class ListBackedProjectCalendarCollection : ProjectCalendarCollection
	{
		#region Member Variables

		private EditableViewListHelper<ProjectCalendar> _editHelper;

		#endregion Member Variables

		#region Constructor

		public ListBackedProjectCalendarCollection( ListBackedProject project )
			: base( project )
		{
		}

		#endregion Constructor

		#region Infragistics Source (11015)

		#region Partial Declarations

		#region AfterInitialize

		internal void Initialize()
		{
		ListBackedProject project = (ListBackedProject)this._project;
		// Initialize must run before any add or remove, because OnItemAdding and OnItemRemoving
		// call _editHelper without a null check.
		this._editHelper = new EditableViewListHelper<ProjectCalendar>(project._calendarListManager, project._calendarListManager.Items, this);
        
        // no new storage - everything is a ViewList based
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

		protected override /* virtual */ void OnItemAdded(ProjectCalendar item)
		{
			base.OnItemAdded(item);
		}

		#endregion //OnItemAdded	
    
		#region OnItemAdding

		protected override void OnItemAdding(ProjectCalendar item)
		{
			// The source is updated before the base handler runs, so a rejected add throws from
			// here first.
			this._editHelper.Add(item);

			base.OnItemAdding(item);
		}

		#endregion //OnItemAdding	
        
		#region OnItemRemoved

		protected override /* virtual */ void OnItemRemoved(ProjectCalendar item)
		{
			base.OnItemRemoved(item);
		}

		#endregion //OnItemRemoved	
    
		#region OnItemRemoving

		protected override void OnItemRemoving(ProjectCalendar item)
		{
			this._editHelper.Remove(item);

			base.OnItemRemoving(item);
		}

		#endregion //OnItemRemoving	
        
		#endregion Partial Declarations
    
		#endregion Infragistics Source
    }
}
