using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Repeats the first occurrence every <see cref="DateRecurrence.Interval"/> days, weeks, months or years (in the time zone of
	/// the recurrence info), until the count or the until date is reached.
	/// </summary>
	internal class DateRecurrenceCalculator : DateRecurrenceCalculatorBase
	{
		private readonly RecurrenceInfo _info;

		internal DateRecurrenceCalculator(RecurrenceInfo info)
		{
			_info = info;
		}

		public override IEnumerable<DateRange> GetOccurrences(DateRange utcRange)
		{
			utcRange.Normalize();

			DateRecurrence recurrence = _info.Recurrence;
			int count = recurrence.Count;
			DateTime? until = recurrence.Until;

			for (int i = 0; count <= 0 || i < count; i++)
			{
				DateTime? localStart = this.GetOccurrenceStart(i);

				if (localStart == null || until != null && localStart.Value > until.Value)
					yield break;

				DateTime utcStart = ScheduleUtilities.ConvertToUtc(_info.TimeZone, localStart.Value);

				if (utcStart > utcRange.End)
					yield break;

				if (utcStart >= utcRange.Start)
					yield return new DateRange(utcStart, utcStart.Add(_info.Duration));
			}
		}

		// the start of the occurrence at the index (in local time), null past the representable dates
		private DateTime? GetOccurrenceStart(int index)
		{
			DateTime start = _info.Start;
			int units = index * _info.Recurrence.Interval;

			try
			{
				switch (_info.Recurrence.Frequency)
				{
					case DateRecurrenceFrequency.Weekly:
						return start.AddDays(units * 7.0);
					case DateRecurrenceFrequency.Monthly:
						return start.AddMonths(units);
					case DateRecurrenceFrequency.Yearly:
						return start.AddYears(units);
					default:
						return start.AddDays(units);
				}
			}
			catch (ArgumentOutOfRangeException)
			{
				return null;
			}
		}
	}
}
