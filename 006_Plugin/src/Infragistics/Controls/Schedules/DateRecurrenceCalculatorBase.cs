using System.Collections.Generic;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Works out the occurrences of a recurrence.
	/// </summary>
	public abstract class DateRecurrenceCalculatorBase
	{
		/// <summary>
		/// Returns, in order and in UTC, the occurrences that start within the range (given in UTC, both ends included).
		/// </summary>
		public abstract IEnumerable<DateRange> GetOccurrences(DateRange utcRange);
	}
}
