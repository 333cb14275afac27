// Stand-in for Infragistics' XamGrid (outside code).
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Controls.Grids
{
	/// <summary>The number of values that are not null.</summary>
	public class CountSummaryOperand : SummaryOperandBase
	{
		public override object Calculate(IList<object> values)
		{
			return values.Count(v => v != null);
		}
	}
}
