using System;
using System.Globalization;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Calendar arithmetic of a timescale band: the start of the interval (of <see cref="TimescaleUnit"/> units, so many at a time) a date
	/// falls in, and the next or previous interval. Intervals of one unit follow the calendar (days start at midnight, weeks on the first
	/// day of the week, quarters on January, April, July and October…); intervals of several units are counted from the unit of the anchor date.
	/// </summary>
	internal class TimescaleUnitCalculator
	{
		private TimescaleUnit _unit;
		private int _unitCount;
		private Calendar _calendar;
		private DateTimeFormatInfo _dateTimeFormat;
		private DayOfWeek _firstDayOfWeek;
		private CalendarWeekRule _weekRule;

		internal TimescaleUnitCalculator(TimescaleUnit unit, int unitCount, Calendar calendar, DateTimeFormatInfo dateTimeFormat)
		{
			this.Initialize(unit, unitCount);
			this.Initialize(calendar, dateTimeFormat, dateTimeFormat != null ? dateTimeFormat.FirstDayOfWeek : DayOfWeek.Sunday,
				dateTimeFormat != null ? dateTimeFormat.CalendarWeekRule : CalendarWeekRule.FirstDay);
		}

		internal void Initialize(Calendar calendar, DateTimeFormatInfo dateTimeFormat, DayOfWeek firstDayOfWeek, CalendarWeekRule weekRule)
		{
			_calendar = calendar ?? CultureInfo.InvariantCulture.Calendar;
			_dateTimeFormat = dateTimeFormat ?? CultureInfo.InvariantCulture.DateTimeFormat;
			_firstDayOfWeek = firstDayOfWeek;
			_weekRule = weekRule;
		}

		internal void Initialize(TimescaleUnit unit, int unitCount)
		{
			if (unitCount < 1)
				throw new ArgumentOutOfRangeException("unitCount");

			_unit = unit;
			_unitCount = unitCount;
		}

		/// <summary>
		/// Returns the date <see cref="TimescaleBand.UnitCount"/> units after (or before) the date.
		/// </summary>
		internal DateTime AddUnits(DateTime date, bool forward)
		{
			return AddUnits(date, forward ? _unitCount : -_unitCount, _unit, _calendar);
		}

		/// <summary>
		/// Returns the start of the interval the date falls in; <paramref name="offset"/> is the time the interval's end must be moved
		/// back by (always none: the intervals are whole units).
		/// </summary>
		internal DateTime GetUnitStart(DateTime relativeDate, DateTime anchorDate, out TimeSpan offset)
		{
			offset = TimeSpan.Zero;

			DateTime unitStart = GetUnitStart(relativeDate, _unit, _firstDayOfWeek, _calendar);

			if (_unitCount == 1)
				return unitStart;

			// group the units by so many, counting from the anchor's unit
			DateTime anchorStart = GetUnitStart(anchorDate, _unit, _firstDayOfWeek, _calendar);
			long index = GetDiff(unitStart, anchorStart, _firstDayOfWeek, _unit, _calendar);
			long groupIndex = index >= 0 ? index / _unitCount : -((-index + _unitCount - 1) / _unitCount);

			return AddUnits(anchorStart, (int)(groupIndex * _unitCount), _unit, _calendar);
		}

		/// <summary>
		/// Returns the number of whole units from the unit of <paramref name="start"/> to the unit of <paramref name="date"/> (negative before it).
		/// </summary>
		internal static long GetDiff(DateTime date, DateTime start, DayOfWeek firstDayOfWeek, TimescaleUnit unit, Calendar calendar)
		{
			calendar = calendar ?? CultureInfo.InvariantCulture.Calendar;

			DateTime from = GetUnitStart(start, unit, firstDayOfWeek, calendar);
			DateTime to = GetUnitStart(date, unit, firstDayOfWeek, calendar);

			switch (unit)
			{
				case TimescaleUnit.Years:
					return calendar.GetYear(to) - calendar.GetYear(from);
				case TimescaleUnit.HalfYears:
					return GetMonthDiff(from, to, calendar) / 6;
				case TimescaleUnit.Quarters:
					return GetMonthDiff(from, to, calendar) / 3;
				case TimescaleUnit.Months:
					return GetMonthDiff(from, to, calendar);
				case TimescaleUnit.ThirdsOfMonths:
					return GetMonthDiff(from, to, calendar) * 3 + GetThirdOfMonth(calendar, to) - GetThirdOfMonth(calendar, from);
				case TimescaleUnit.Weeks:
					return (to - from).Ticks / (TimeSpan.TicksPerDay * 7);
				default:
					return (to - from).Ticks / GetFixedUnitTicks(unit);
			}
		}

		/// <summary>
		/// Returns the quarter (0 to 3) of the date.
		/// </summary>
		internal static int GetQuarter(Calendar calendar, DateTime date)
		{
			return (calendar.GetMonth(date) - 1) / 3;
		}

		/// <summary>
		/// Returns the third (0: days 1 to 10, 1: days 11 to 20, 2: the rest) of the month the date falls in.
		/// </summary>
		internal static int GetThirdOfMonth(Calendar calendar, DateTime date)
		{
			int day = calendar.GetDayOfMonth(date);

			return day <= 10 ? 0 : day <= 20 ? 1 : 2;
		}

		#region Private Methods

		private static DateTime AddUnits(DateTime date, int count, TimescaleUnit unit, Calendar calendar)
		{
			switch (unit)
			{
				case TimescaleUnit.Years:
					return calendar.AddYears(date, count);
				case TimescaleUnit.HalfYears:
					return calendar.AddMonths(date, count * 6);
				case TimescaleUnit.Quarters:
					return calendar.AddMonths(date, count * 3);
				case TimescaleUnit.Months:
					return calendar.AddMonths(date, count);
				case TimescaleUnit.ThirdsOfMonths:
					{
						// from the start of a third to the start of the third so many thirds away
						int third = GetThirdOfMonth(calendar, date) + count;
						int months = third >= 0 ? third / 3 : -((-third + 2) / 3);
						DateTime monthStart = calendar.AddDays(date, 1 - calendar.GetDayOfMonth(date)).Date;

						return calendar.AddDays(calendar.AddMonths(monthStart, months), (third - months * 3) * 10);
					}
				case TimescaleUnit.Weeks:
					return date.AddDays(7.0 * count);
				default:
					return date.AddTicks(GetFixedUnitTicks(unit) * count);
			}
		}

		private static long GetFixedUnitTicks(TimescaleUnit unit)
		{
			switch (unit)
			{
				case TimescaleUnit.Hours:
					return TimeSpan.TicksPerHour;
				case TimescaleUnit.Minutes:
					return TimeSpan.TicksPerMinute;
				case TimescaleUnit.Seconds:
					return TimeSpan.TicksPerSecond;
				default:
					return TimeSpan.TicksPerDay;
			}
		}

		private static int GetMonthDiff(DateTime from, DateTime to, Calendar calendar)
		{
			return (calendar.GetYear(to) - calendar.GetYear(from)) * 12 + calendar.GetMonth(to) - calendar.GetMonth(from);
		}

		private static DateTime GetUnitStart(DateTime date, TimescaleUnit unit, DayOfWeek firstDayOfWeek, Calendar calendar)
		{
			switch (unit)
			{
				case TimescaleUnit.Seconds:
					return new DateTime(date.Ticks - date.Ticks % TimeSpan.TicksPerSecond, date.Kind);
				case TimescaleUnit.Minutes:
					return new DateTime(date.Ticks - date.Ticks % TimeSpan.TicksPerMinute, date.Kind);
				case TimescaleUnit.Hours:
					return new DateTime(date.Ticks - date.Ticks % TimeSpan.TicksPerHour, date.Kind);
				case TimescaleUnit.Days:
					return date.Date;
				case TimescaleUnit.Weeks:
					return date.Date.AddDays(-(((int)calendar.GetDayOfWeek(date) - (int)firstDayOfWeek + 7) % 7));
			}

			DateTime monthStart = calendar.AddDays(date.Date, 1 - calendar.GetDayOfMonth(date));

			switch (unit)
			{
				case TimescaleUnit.ThirdsOfMonths:
					return calendar.AddDays(monthStart, GetThirdOfMonth(calendar, date) * 10);
				case TimescaleUnit.Months:
					return monthStart;
				case TimescaleUnit.Quarters:
					return calendar.AddMonths(monthStart, -((calendar.GetMonth(date) - 1) % 3));
				case TimescaleUnit.HalfYears:
					return calendar.AddMonths(monthStart, -((calendar.GetMonth(date) - 1) % 6));
				default:
					return calendar.AddMonths(monthStart, 1 - calendar.GetMonth(date));
			}
		}

		#endregion // Private Methods
	}
}
