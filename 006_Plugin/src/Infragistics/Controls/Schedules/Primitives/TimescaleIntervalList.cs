using System;
using Infragistics.Collections;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// The intervals of a timescale band that cover the visible dates, with the anchor date they were worked out from.
	/// </summary>
	internal class TimescaleIntervalList : ObservableCollectionExtended<DateRange>
	{
		/// <summary>
		/// Returns the date the intervals of several units are counted from.
		/// </summary>
		internal DateTime AnchorDate { get; set; }
	}
}
