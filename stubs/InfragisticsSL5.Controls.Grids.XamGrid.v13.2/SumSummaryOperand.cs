// Stand-in for Infragistics' XamGrid (outside code).
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Controls.Grids
{
	/// <summary>The sum of the numeric values.</summary>
	public class SumSummaryOperand : SummaryOperandBase
	{
		public override object Calculate(IList<object> values)
		{
			return Numbers(values).Sum();
		}
	}
}
