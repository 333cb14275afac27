// Stand-in for Infragistics' XamGrid (outside code).
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Controls.Grids
{
	/// <summary>The least of the values (null when there is none).</summary>
	public class MinimumSummaryOperand : SummaryOperandBase
	{
		public override object Calculate(IList<object> values)
		{
			var comparables = Comparables(values);
			return comparables.Count == 0 ? null : comparables.Aggregate((a, b) => b.CompareTo(a) < 0 ? b : a);
		}
	}
}
