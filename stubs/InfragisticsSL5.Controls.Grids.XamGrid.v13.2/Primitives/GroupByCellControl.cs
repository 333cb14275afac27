// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids.Primitives
{
	/// <summary>The element showing the cell of a group-by row.</summary>
	public class GroupByCellControl : CellControlBase
	{
	}
}
