// Stand-in for Infragistics' XamGrid (outside code).
using System.Linq;

namespace Infragistics.Controls.Grids.Primitives
{
	/// <summary>The row showing the summaries of the rows of its level.</summary>
	public class SummaryRow : Row
	{
		public SummaryRow(RowsManager manager)
			: base(-1, manager, null)
		{
		}

		public override RowType RowType
		{
			get { return RowType.SummaryRow; }
		}

		/// <summary>The text shown under the column: each summary computed for it, as "label = value".</summary>
		internal string ResolveSummaryText(Column column)
		{
			if (column == null || this.Manager == null)
				return null;

			return string.Join("  ", this.Manager.SummaryResultCollection
				.Where(r => r.SummaryDefinition.ColumnKey == column.Key)
				.Select(r => string.IsNullOrEmpty(r.SummaryDefinition.SummaryOperand.RowDisplayLabel)
					? r.DisplayValue
					: r.SummaryDefinition.SummaryOperand.RowDisplayLabel + " = " + r.DisplayValue));
		}
	}
}
