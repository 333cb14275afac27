// Stand-in for Infragistics' drag and drop framework (outside code).
using System;
using System.Windows;

namespace Infragistics.DragDrop
{
	/// <summary>The dragged data object was dropped on a drop target element.</summary>
	public class DropEventArgs : EventArgs
	{
		public object Data { get; set; }

		public UIElement DragSource { get; set; }

		public UIElement DropTarget { get; set; }
	}
}
