// Stand-in for Infragistics' XamGrid (outside code).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Infragistics.Controls.Grids
{
	/// <summary>A kind of summary (count, sum...) computed over the values of a column.</summary>
	public abstract class SummaryOperandBase
	{
		public string RowDisplayLabel { get; set; }

		public string SelectionDisplayLabel { get; set; }

		public string FormatString { get; set; }

		/// <summary>Whether the summary is shown for its column.</summary>
		public bool IsApplied { get; set; }

		/// <summary>Computes the summary of the values.</summary>
		public abstract object Calculate(IList<object> values);

		/// <summary>The values that are numbers, as decimals.</summary>
		protected static List<decimal> Numbers(IList<object> values)
		{
			var numbers = new List<decimal>();

			foreach (object value in values)
			{
				if (value is IConvertible && !(value is string) && !(value is DateTime) && !(value is bool))
					numbers.Add(Convert.ToDecimal(value, CultureInfo.InvariantCulture));
			}

			return numbers;
		}

		/// <summary>The values that are not null and can be compared.</summary>
		protected static List<IComparable> Comparables(IList<object> values)
		{
			return values.OfType<IComparable>().ToList();
		}
	}
}
