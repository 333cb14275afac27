// Stand-in for Infragistics' drag and drop framework (outside code).
namespace Infragistics.DragDrop
{
	/// <summary>Makes the element it is set on (DragDropManager.DropTarget) a place where dragged data can be dropped.</summary>
	public class DropTarget
	{
		public bool IsDropTarget { get; set; } = true;
	}
}
