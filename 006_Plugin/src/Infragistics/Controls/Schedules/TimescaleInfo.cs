using System;
using System.Globalization;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// The calendar settings the timescale works with (calendar, formats, first day of the week, week rule) and the
	/// start and finish of the project, which the timescale formats may count from.
	/// </summary>
	public class TimescaleInfo
	{
		private readonly CultureInfo _culture;
		private readonly DayOfWeek _firstDayOfWeek;
		private readonly CalendarWeekRule _weekRule;

		/// <summary>
		/// Initializes a new <see cref="TimescaleInfo"/>
		/// </summary>
		/// <param name="firstDayOfWeek">The first day of the week (null: the culture's).</param>
		/// <param name="weekRule">The rule of the first week of the year (null: the culture's).</param>
		/// <param name="culture">The culture whose calendar and formats are used (null: the current culture).</param>
		public TimescaleInfo(DayOfWeek? firstDayOfWeek, CalendarWeekRule? weekRule, CultureInfo culture)
		{
			_culture = culture ?? CultureInfo.CurrentCulture;
			_firstDayOfWeek = firstDayOfWeek ?? _culture.DateTimeFormat.FirstDayOfWeek;
			_weekRule = weekRule ?? _culture.DateTimeFormat.CalendarWeekRule;
		}

		/// <summary>
		/// Returns an info with the settings of the current culture.
		/// </summary>
		public static TimescaleInfo CurrentCulture
		{
			get { return new TimescaleInfo(null, null, CultureInfo.CurrentCulture); }
		}

		public Calendar Calendar
		{
			get { return _culture.DateTimeFormat.Calendar; }
		}

		public DateTimeFormatInfo DateTimeFormat
		{
			get { return _culture.DateTimeFormat; }
		}

		public DayOfWeek FirstDayOfWeek
		{
			get { return _firstDayOfWeek; }
		}

		public CalendarWeekRule WeekRule
		{
			get { return _weekRule; }
		}

		/// <summary>
		/// Returns or sets the start of the project (in the local time), if known.
		/// </summary>
		public DateTime? Start { get; set; }

		/// <summary>
		/// Returns or sets the finish of the project (in the local time), if known.
		/// </summary>
		public DateTime? Finish { get; set; }
	}
}
