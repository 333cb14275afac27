// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids.Primitives
{
	/// <summary>The element showing a row selector (left of a row).</summary>
	public class RowSelectorCellControl : CellControlBase
	{
	}
}
