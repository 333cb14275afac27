// Stand-in for Infragistics' XamGrid (outside code).
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Controls.Grids
{
	/// <summary>The average of the numeric values (null when there is none).</summary>
	public class AverageSummaryOperand : SummaryOperandBase
	{
		public override object Calculate(IList<object> values)
		{
			var numbers = Numbers(values);
			return numbers.Count == 0 ? (object)null : numbers.Average();
		}
	}
}
