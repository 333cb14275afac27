// Stand-in for Infragistics' XamGrid (outside code).
using System.Collections.ObjectModel;

namespace Infragistics.Controls.Grids
{
	/// <summary>The summary operands of a column.</summary>
	public class SummaryOperandCollection : ObservableCollection<SummaryOperandBase>
	{
	}
}
