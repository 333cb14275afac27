// Stand-in for Infragistics' editors library (outside code): calendar arithmetic.
using System;
using System.Globalization;

namespace Infragistics.Controls.Editors.Primitives
{
	/// <summary>Calendar arithmetic shared by the date editors.</summary>
	public static class CalendarHelper
	{
		/// <summary>
		/// Returns the week number of the date per the rule and first day of the week; <paramref name="year"/> is the year the week
		/// belongs to (the first days of January may still be in the last week of the year before).
		/// </summary>
		public static int GetWeekNumberForDate(DateTime date, CalendarWeekRule weekRule, DayOfWeek firstDayOfWeek, Calendar calendar, out int year)
		{
			calendar = calendar ?? CultureInfo.InvariantCulture.Calendar;

			int week = calendar.GetWeekOfYear(date, weekRule, firstDayOfWeek);
			year = calendar.GetYear(date);

			if (week >= 52 && calendar.GetMonth(date) == 1)
				year--;

			return week;
		}
	}
}
