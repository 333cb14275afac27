// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids.Primitives
{
	/// <summary>The element showing the row selector of the header row.</summary>
	public class RowSelectorHeaderCellControl : CellControlBase
	{
	}
}
