// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>The selected rows of a grid.</summary>
	public class SelectedRowsCollection : SelectionCollection<Row>
	{
	}
}
