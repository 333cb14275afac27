// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids.Primitives
{
	/// <summary>The element showing the summaries of a column in the summary row.</summary>
	public class SummaryRowCellControl : CellControlBase
	{
		internal override void OnAttachedToCell(CellBase cell)
		{
			base.OnAttachedToCell(cell);

			SummaryRow row = cell.Row as SummaryRow;
			this.Content = row != null ? row.ResolveSummaryText(cell.Column) : null;
		}
	}
}
