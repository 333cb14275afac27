// Stand-in for Infragistics' drag and drop framework (outside code).
using System;

namespace Infragistics.DragDrop
{
	/// <summary>Makes the element it is set on (DragDropManager.DragSource) draggable, carrying <see cref="DataObject"/>.</summary>
	public class DragSource
	{
		public bool IsDraggable { get; set; } = true;

		/// <summary>The data carried by the drag.</summary>
		public object DataObject { get; set; }

		public event EventHandler<DragDropStartEventArgs> DragStart;

		public event EventHandler<DropEventArgs> Drop;

		internal bool OnDragStart(object sender)
		{
			var args = new DragDropStartEventArgs { Data = this.DataObject };
			var handler = this.DragStart;

			if (handler != null)
				handler(sender, args);

			return !args.Cancel;
		}

		internal void OnDrop(object sender, DropEventArgs args)
		{
			var handler = this.Drop;

			if (handler != null)
				handler(sender, args);
		}
	}
}
