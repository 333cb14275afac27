using System;
using System.Globalization;
using Infragistics.Controls.Schedules;
using Infragistics.Controls.Schedules.Primitives;
using Xunit;

namespace BrickControl.Tests.Gantt
{
    public class TimescaleUnitTests
    {
        private static readonly Calendar Gregorian = CultureInfo.InvariantCulture.Calendar;

        private static DateTime UnitStart(TimescaleUnit unit, int count, DateTime date, DateTime anchor)
        {
            var calculator = new TimescaleUnitCalculator(unit, count, Gregorian, CultureInfo.InvariantCulture.DateTimeFormat);
            calculator.Initialize(Gregorian, CultureInfo.InvariantCulture.DateTimeFormat, DayOfWeek.Monday, CalendarWeekRule.FirstFourDayWeek);

            TimeSpan offset;
            return calculator.GetUnitStart(date, anchor, out offset);
        }

        [Fact]
        public void IntervalsOfOneUnitFollowTheCalendar()
        {
            DateTime date = new DateTime(2024, 5, 16, 15, 40, 0); // a Thursday

            Assert.Equal(new DateTime(2024, 5, 13), UnitStart(TimescaleUnit.Weeks, 1, date, date));
            Assert.Equal(new DateTime(2024, 5, 11), UnitStart(TimescaleUnit.ThirdsOfMonths, 1, date, date));
            Assert.Equal(new DateTime(2024, 4, 1), UnitStart(TimescaleUnit.Quarters, 1, date, date));
            Assert.Equal(new DateTime(2024, 1, 1), UnitStart(TimescaleUnit.HalfYears, 1, date, date));
            Assert.Equal(new DateTime(2024, 5, 16, 15, 0, 0), UnitStart(TimescaleUnit.Hours, 1, date, date));
        }

        [Fact]
        public void IntervalsOfSeveralUnitsAreCountedFromTheAnchor()
        {
            DateTime anchor = new DateTime(2024, 5, 14, 9, 0, 0);

            // two days at a time from Tuesday: Tue-Wed, Thu-Fri
            Assert.Equal(new DateTime(2024, 5, 16), UnitStart(TimescaleUnit.Days, 2, new DateTime(2024, 5, 17, 10, 0, 0), anchor));
            Assert.Equal(new DateTime(2024, 5, 14), UnitStart(TimescaleUnit.Days, 2, new DateTime(2024, 5, 15), anchor));
            Assert.Equal(new DateTime(2024, 5, 12), UnitStart(TimescaleUnit.Days, 2, new DateTime(2024, 5, 13), anchor));
        }

        [Fact]
        public void TheNextIntervalStartsWhereTheLastEnds()
        {
            var thirds = new TimescaleUnitCalculator(TimescaleUnit.ThirdsOfMonths, 1, Gregorian, CultureInfo.InvariantCulture.DateTimeFormat);
            Assert.Equal(new DateTime(2024, 3, 1), thirds.AddUnits(new DateTime(2024, 2, 21), true));
            Assert.Equal(new DateTime(2024, 2, 21), thirds.AddUnits(new DateTime(2024, 3, 1), false));

            var quarters = new TimescaleUnitCalculator(TimescaleUnit.Quarters, 2, Gregorian, CultureInfo.InvariantCulture.DateTimeFormat);
            Assert.Equal(new DateTime(2025, 1, 1), quarters.AddUnits(new DateTime(2024, 7, 1), true));

            Assert.Equal(2, TimescaleUnitCalculator.GetQuarter(Gregorian, new DateTime(2024, 9, 30)));
            Assert.Equal(4, TimescaleUnitCalculator.GetDiff(new DateTime(2024, 6, 3), new DateTime(2024, 4, 25), DayOfWeek.Monday, TimescaleUnit.ThirdsOfMonths, Gregorian));
        }
    }
}
