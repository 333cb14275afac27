// Stand-in for Infragistics' XamGrid (outside code).
using System.Collections.ObjectModel;

namespace Infragistics.Controls.Grids
{
	/// <summary>The summaries computed for the rows of a grid.</summary>
	public class SummaryDefinitionCollection : ObservableCollection<SummaryDefinition>
	{
	}
}
