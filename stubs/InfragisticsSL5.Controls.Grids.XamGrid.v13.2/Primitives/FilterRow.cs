// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids.Primitives
{
	/// <summary>The row where the user types the filter of each column.</summary>
	public class FilterRow : Row
	{
		public FilterRow(RowsManager manager)
			: base(-1, manager, null)
		{
		}

		public override RowType RowType
		{
			get { return RowType.FilterRow; }
		}

		internal override CellBase CreateCell(Column column)
		{
			return new FilterRowCell(this, column);
		}
	}
}
