// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>The selected columns of a grid.</summary>
	public class SelectedColumnsCollection : SelectionCollection<Column>
	{
	}
}
