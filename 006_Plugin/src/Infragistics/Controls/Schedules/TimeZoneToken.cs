using System;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Identifies a time zone of a <see cref="TimeZoneInfoProvider"/> and converts dates between it and UTC.
	/// </summary>
	public class TimeZoneToken
	{
		private readonly TimeZoneInfo _timeZone;
		private readonly TimeZoneInfoProvider _provider;

		internal TimeZoneToken(TimeZoneInfo timeZone, TimeZoneInfoProvider provider)
		{
			CoreUtilities.ValidateNotNull(timeZone, "timeZone");

			_timeZone = timeZone;
			_provider = provider;
		}

		/// <summary>
		/// Returns the id of the time zone.
		/// </summary>
		public string Id
		{
			get { return _timeZone.Id; }
		}

		/// <summary>
		/// Returns the provider that created the token.
		/// </summary>
		public TimeZoneInfoProvider Provider
		{
			get { return _provider; }
		}

		/// <summary>
		/// Converts a UTC date to the time of this time zone.
		/// </summary>
		public DateTime ConvertFromUtc(DateTime utcDate)
		{
			if (utcDate == DateTime.MinValue || utcDate == DateTime.MaxValue)
				return utcDate;

			return DateTime.SpecifyKind(TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utcDate, DateTimeKind.Utc), _timeZone), DateTimeKind.Unspecified);
		}

		/// <summary>
		/// Converts a date in the time of this time zone to UTC.
		/// </summary>
		public DateTime ConvertToUtc(DateTime localDate)
		{
			if (localDate == DateTime.MinValue || localDate == DateTime.MaxValue)
				return localDate;

			DateTime date = DateTime.SpecifyKind(localDate, DateTimeKind.Unspecified);

			// a time skipped by a daylight saving change has no UTC time: move it past the gap
			if (_timeZone.IsInvalidTime(date))
				date = date.AddHours(1);

			return TimeZoneInfo.ConvertTimeToUtc(date, _timeZone);
		}

		public override string ToString()
		{
			return this.Id;
		}
	}
}
