// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids.Primitives
{
	/// <summary>The row of column headers.</summary>
	public class HeaderRow : RowBase
	{
		public HeaderRow(RowsManager manager)
			: base(-1, manager, null)
		{
		}

		public override RowType RowType
		{
			get { return RowType.HeaderRow; }
		}

		internal override CellBase CreateCell(Column column)
		{
			return new HeaderCell(this, column);
		}

		private class HeaderCell : CellBase
		{
			internal HeaderCell(RowBase row, Column column)
				: base(row, column)
			{
			}

			public override object Value
			{
				get { return this.Column != null ? this.Column.HeaderText : null; }
			}
		}
	}
}
