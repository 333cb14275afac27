using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Collections;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// The working hours of a day.
	/// </summary>
	public class WorkingHoursCollection : ObservableCollectionExtended<TimeRange>
	{
		/// <summary>
		/// Returns the working hours in order, overlapping and touching ranges merged into one.
		/// </summary>
		public IList<TimeRange> GetConsolidatedRanges()
		{
			List<TimeRange> result = new List<TimeRange>();

			foreach (TimeRange range in this.Where(r => r.End > r.Start).OrderBy(r => r.Start))
			{
				int last = result.Count - 1;

				if (last >= 0 && range.Start <= result[last].End)
				{
					if (range.End > result[last].End)
						result[last] = new TimeRange(result[last].Start, range.End);
				}
				else
					result.Add(range);
			}

			return result;
		}
	}
}
