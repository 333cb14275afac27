// Stand-in for Infragistics' XamGrid (outside code).
using System.Windows;

namespace Infragistics.Controls.Grids.Primitives
{
	/// <summary>The element showing a column header.</summary>
	public class HeaderCellControl : CellControlBase
	{
		/// <summary>The column whose header the element shows.</summary>
		public Column Column
		{
			get { return this.Cell != null ? this.Cell.Column : null; }
		}

		internal override void OnAttachedToCell(CellBase cell)
		{
			base.OnAttachedToCell(cell);

			Column column = cell.Column;
			this.ContentTemplate = column != null ? column.HeaderTemplate : null;
			this.Content = column != null ? column.HeaderText : null;
			this.FontWeight = FontWeights.Bold;
		}
	}
}
