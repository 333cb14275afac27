// Stand-in for Infragistics' XamGrid (outside code).
using System.Windows;

namespace Infragistics.Controls.Grids
{
	/// <summary>Whether the summary row is shown, and the summaries computed for the rows.</summary>
	public class SummaryRowSettings
	{
		private readonly SummaryDefinitionCollection _definitions = new SummaryDefinitionCollection();

		public SummaryRowLocation AllowSummaryRow { get; set; }

		public SummaryScope SummaryScope { get; set; }

		/// <summary>The style of the summary row's cells.</summary>
		public Style Style { get; set; }

		public SummaryDefinitionCollection SummaryDefinitionCollection
		{
			get { return _definitions; }
		}
	}
}
