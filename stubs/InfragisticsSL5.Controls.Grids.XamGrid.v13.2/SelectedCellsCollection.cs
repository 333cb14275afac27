// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>The selected cells of a grid.</summary>
	public class SelectedCellsCollection : SelectionCollection<Cell>
	{
	}
}
