// Stand-in for Infragistics' drag and drop framework (outside code).
using System.ComponentModel;

namespace Infragistics.DragDrop
{
	/// <summary>A drag is about to start with the source's data object; the handler can cancel it.</summary>
	public class DragDropStartEventArgs : CancelEventArgs
	{
		public object Data { get; set; }
	}
}
