// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>The cell of a data row.</summary>
	public class Cell : CellBase
	{
		public Cell(RowBase row, Column column)
			: base(row, column)
		{
		}

		/// <summary>Whether the cell is in edit mode.</summary>
		public bool IsEditing
		{
			get { XamGrid grid = this.Row != null ? this.Row.Grid : null; return grid != null && grid.CurrentEditCell == this; }
		}
	}
}
