// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>A summary to compute: the operand applied to the values of the column with the key.</summary>
	public class SummaryDefinition
	{
		public string ColumnKey { get; set; }

		public SummaryOperandBase SummaryOperand { get; set; }
	}
}
