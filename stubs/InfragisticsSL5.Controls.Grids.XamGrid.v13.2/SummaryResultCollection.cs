// Stand-in for Infragistics' XamGrid (outside code).
using System.Collections.ObjectModel;

namespace Infragistics.Controls.Grids
{
	/// <summary>The computed summaries of a level of the grid.</summary>
	public class SummaryResultCollection : ObservableCollection<SummaryResult>
	{
	}
}
