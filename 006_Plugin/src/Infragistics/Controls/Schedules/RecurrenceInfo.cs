using System;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// What a recurrence calculator needs: the recurrence, the start and duration of its first occurrence (in the time zone of the token) and the time zone.
	/// </summary>
	public class RecurrenceInfo
	{
		public RecurrenceInfo(DateRecurrence recurrence, DateTime start, TimeSpan duration, TimeZoneToken timeZone, object context)
		{
			CoreUtilities.ValidateNotNull(recurrence, "recurrence");

			this.Recurrence = recurrence;
			this.Start = start;
			this.Duration = duration;
			this.TimeZone = timeZone;
			this.Context = context;
		}

		public DateRecurrence Recurrence { get; private set; }

		public DateTime Start { get; private set; }

		public TimeSpan Duration { get; private set; }

		public TimeZoneToken TimeZone { get; private set; }

		/// <summary>The object the recurrence belongs to.</summary>
		public object Context { get; private set; }
	}
}
