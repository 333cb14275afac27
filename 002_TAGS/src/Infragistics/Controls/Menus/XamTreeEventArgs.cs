using System;
using System.Windows;

namespace Infragistics.Controls.Menus
{
	#region Event Args

	/// <summary>
	/// Contains event data related to the ActiveItemChanging events.
	/// </summary>
	public class ActiveItemChangingEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the item currently active.
		/// </summary>
		public Object OldItem { get; internal set; }

		/// <summary>
		/// Gets the item that will be made active.
		/// </summary>
		public Object NewItem { get; internal set; }

		/// <summary>
		/// Gets or sets whether the operation will be canceled.
		/// </summary>
		public bool Cancel { get; set; }
	}

	/// <summary>
	/// Contains event data related to the CheckChanging event.
	/// </summary>
	public class CheckChangingEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the nullable value that may be assigned to the IsChecked 
		/// property of the associated XamTreeItem.
		/// </summary>
		public Nullable<bool> IsChecked { get; internal set; }

		/// <summary>
		/// Gets the item that will be affected.
		/// </summary>
		public Object Item { get; internal set; }

		/// <summary>
		/// Gets or sets whether the operation will be canceled.
		/// </summary>
		public bool Cancel { get; set; }
	}

	/// <summary>
	/// Contains event data related to the CheckChanged event.
	/// </summary>
	public class CheckChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the current IsChecked value of the updated XamTreeItem.
		/// </summary>
		public Nullable<bool> IsChecked { get; internal set; }

		/// <summary>
		/// Gets the item that was changed
		/// </summary>
		public Object Item { get; internal set; }
	}

	/// <summary>
	/// Contains event data related to the Dropped event.
	/// </summary>
	public class DroppedEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the DropPosition indicating the location of the drop operation.
		/// </summary>
		public DropPosition DropPosition { get; internal set; }

		/// <summary>
		/// Gets the item that is being dragged.
		/// </summary>
		public Object SourceItem { get; internal set; }

		/// <summary>
		/// Gets the item onto which the SourceItem is being dropped.
		/// </summary>
		public Object TargetItem { get; internal set; }
	}

	/// <summary>
	/// Contains event data related to the DragStart event.
	/// </summary>
	public class DragStartEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the item being dragged.
		/// </summary>
		public Object SourceItem { get; internal set; }

		/// <summary>
		/// Gets or sets the data being dragged.
		/// </summary>
		public Object DragContent { get; set; }

		/// <summary>
		/// Gets or sets whether the drag operation will be canceled.
		/// </summary>
		public bool Cancel { get; set; }
	}

	/// <summary>
	/// Contains event data related to the DragEnter event.
	/// </summary>
	public class DragEnterEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the item that will be dragged over the target.
		/// </summary>
		public Object SourceItem { get; internal set; }

		/// <summary>
		/// Gets the item that will be the drop target.
		/// </summary>
		public Object TargetItem { get; internal set; }

		/// <summary>
		/// Gets or sets whether the drop operation will be canceled.
		/// </summary>
		public bool Cancel { get; set; }
	}

	/// <summary>
	/// Contains event data related to the DragLeave event.
	/// </summary>
	public class DragLeaveEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the item that will be dragged over the target.
		/// </summary>
		public Object SourceItem { get; internal set; }

		/// <summary>
		/// Gets the item that is being left as the drop target.
		/// </summary>
		public Object TargetItem { get; internal set; }
	}

	/// <summary>
	/// Contains event data related to the DragMove event.
	/// </summary>
	public class DragMoveEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the item currently being dragged.
		/// </summary>
		public Object SourceItem { get; internal set; }

		/// <summary>
		/// Gets the current location of the drag operation.
		/// </summary>
		public Point CursorPosition { get; internal set; }
	}

	/// <summary>
	/// Contains event data related to the DragCanceled event.
	/// </summary>
	public class DragCanceledEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the item that was being dragged.
		/// </summary>
		public Object SourceItem { get; internal set; }
	}

	/// <summary>
	/// Contains event data related to the DragEnded event.
	/// </summary>
	public class DragEndedEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the item as it was dragged.
		/// </summary>
		public Object SourceItem { get; internal set; }

		/// <summary>
		/// Gets the item that the operation ended over.
		/// </summary>
		public Object TargetItem { get; internal set; }

		/// <summary>
		/// Gets how the drag operation ended.
		/// </summary>
		public DragAction DragOperation { get; internal set; }
	}

	/// <summary>
	/// Contains event data related to the ExpansionChanging events.
	/// </summary>
	public class ExpansionChangingEventArgs : EventArgs
	{
		/// <summary>
		/// Gets whether the tree item is entering the expanded state or enteringthe collapsed state.
		/// </summary>
		public bool IsExpanded { get; internal set; }

		/// <summary>
		/// Gets the tree item that is about to be expanded or collapsed.
		/// </summary>
		public Object SourceItem { get; internal set; }

		/// <summary>
		/// Gets or sets whether the operation will be canceled.
		/// </summary>
		public bool Cancel { get; set; }
	}

	/// <summary>
	/// Contains event data related to the ExpansionChanged event.
	/// </summary>
	public class ExpansionChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Gets whether the tree item has entered the expanded state or has entered the collapsed state.
		/// </summary>
		public bool IsExpanded { get; internal set; }

		/// <summary>
		/// Gets the tree item that has been expanded or collapsed.
		/// </summary>
		public Object SourceItem { get; internal set; }
	}
	#endregion
}
