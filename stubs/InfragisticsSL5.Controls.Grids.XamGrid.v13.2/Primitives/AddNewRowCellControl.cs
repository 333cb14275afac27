// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids.Primitives
{
	/// <summary>The element showing a cell of the add-new row.</summary>
	public class AddNewRowCellControl : CellControl
	{
	}
}
