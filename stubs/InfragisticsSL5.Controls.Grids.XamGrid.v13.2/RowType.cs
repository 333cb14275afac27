// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	public enum RowType
	{
		DataRow,
		HeaderRow,
		FooterRow,
		AddNewRow,
		GroupByRow,
		FilterRow,
		SummaryRow,
		ColumnLayoutHeaderRow,
		FixedAdornerRow,
	}
}
