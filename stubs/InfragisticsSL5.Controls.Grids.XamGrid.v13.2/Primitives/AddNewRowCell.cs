// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids.Primitives
{
	/// <summary>A cell of the add-new row.</summary>
	public class AddNewRowCell : Cell
	{
		public AddNewRowCell(RowBase row, Column column)
			: base(row, column)
		{
		}
	}
}
