// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids.Primitives
{
	/// <summary>The row where the user types a new item; when its editing ends the item is added to the items source.</summary>
	public class AddNewRow : Row
	{
		public AddNewRow(RowsManager manager, object data)
			: base(-1, manager, data)
		{
		}

		public override RowType RowType
		{
			get { return RowType.AddNewRow; }
		}

		internal override CellBase CreateCell(Column column)
		{
			return new AddNewRowCell(this, column);
		}
	}
}
