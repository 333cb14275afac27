// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>The summaries the user can pick for a column.</summary>
	public class SummaryColumnSettings
	{
		private readonly SummaryOperandCollection _operands = new SummaryOperandCollection();

		public SummaryOperandCollection SummaryOperands
		{
			get { return _operands; }
		}
	}
}
