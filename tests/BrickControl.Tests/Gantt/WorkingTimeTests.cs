using System;
using Infragistics;
using Infragistics.Controls.Schedules;
using Infragistics.Controls.Schedules.Primitives;
using Xunit;

namespace BrickControl.Tests.Gantt
{
    public class WorkingTimeTests
    {
        // 2024-01-05 is a Friday
        private static readonly DateTime Friday = new DateTime(2024, 1, 5);

        private static DayCalendarWorkingTimeCache StandardCache(Action<ProjectCalendar> setup = null)
        {
            ProjectCalendar calendar = ProjectCalendar.CreateStandardCalendar();

            if (setup != null)
                setup(calendar);

            return new DayCalendarWorkingTimeCache(calendar);
        }

        [Fact]
        public void PreviousFinishSkipsLunchNightsAndWeekends()
        {
            DayCalendarWorkingTimeCache cache = StandardCache();
            DateTime monday = Friday.AddDays(3);

            Assert.Equal(Friday.AddHours(17), DateCalculator.GetPreviousFinishTime(monday.AddHours(8), cache));
            Assert.Equal(monday.AddHours(12), DateCalculator.GetPreviousFinishTime(monday.AddHours(12.5), cache));
            Assert.Equal(monday.AddHours(10), DateCalculator.GetPreviousFinishTime(monday.AddHours(10), cache));
        }

        [Fact]
        public void ExceptionDaysAreOffFromTheirFirstToTheirLastDay()
        {
            // a holiday from Monday to Wednesday
            DateTime monday = Friday.AddDays(3);
            DayCalendarWorkingTimeCache cache = StandardCache(c => c.Exceptions.Add(new ProjectCalendarException
            {
                DateRange = new DateRange(monday, monday.AddDays(2)),
                DaySettings = new DaySettings { IsWorkday = false }
            }));

            Assert.Null(cache.GetWorkingTimes(monday));
            Assert.Null(cache.GetWorkingTimes(monday.AddDays(2)));
            Assert.Equal(2, cache.GetWorkingTimes(monday.AddDays(3)).Count);

            // a finish before Thursday falls back to the Friday before the holiday
            Assert.Equal(Friday.AddHours(17), DateCalculator.GetPreviousFinishTime(monday.AddDays(3).AddHours(8), cache));
        }

        [Fact]
        public void RecurringExceptionsAreOffOnEachOccurrenceOnly()
        {
            // every second day from Monday, three times: Monday, Wednesday, Friday
            DateTime monday = Friday.AddDays(3);
            DayCalendarWorkingTimeCache cache = StandardCache(c => c.Exceptions.Add(new ProjectCalendarException
            {
                DateRange = new DateRange(monday, monday),
                Recurrence = new DateRecurrence { Frequency = DateRecurrenceFrequency.Daily, Interval = 2, Count = 3 },
                DaySettings = new DaySettings { IsWorkday = false }
            }));

            Assert.Null(cache.GetWorkingTimes(monday));
            Assert.NotNull(cache.GetWorkingTimes(monday.AddDays(1)));
            Assert.Null(cache.GetWorkingTimes(monday.AddDays(2)));
            Assert.Null(cache.GetWorkingTimes(monday.AddDays(4)));
            Assert.NotNull(cache.GetWorkingTimes(monday.AddDays(7)));
        }

        [Fact]
        public void AWorkWeekGivesItsDaysWithinItsDates()
        {
            // in January Saturdays are worked in the morning
            ScheduleDaysOfWeek days = new ScheduleDaysOfWeek();
            WorkingHoursCollection morning = new WorkingHoursCollection();
            morning.Add(new TimeRange(TimeSpan.FromHours(9), TimeSpan.FromHours(13)));
            days.Saturday = new ScheduleDayOfWeek { DayOfWeek = DayOfWeek.Saturday, DaySettings = new DaySettings { IsWorkday = true, WorkingHours = morning } };

            DayCalendarWorkingTimeCache cache = StandardCache(c => c.WorkWeeks.Add(new ProjectCalendarWorkWeek
            {
                DateRange = new DateRange(new DateTime(2024, 1, 1), new DateTime(2024, 1, 31)),
                DaysOfWeek = days
            }));

            Assert.Equal(new[] { new TimeRange(TimeSpan.FromHours(9), TimeSpan.FromHours(13)) }, cache.GetWorkingTimes(Friday.AddDays(1)));
            Assert.Null(cache.GetWorkingTimes(new DateTime(2024, 2, 3)));

            // January 2024: 23 weekdays of 8 hours and 4 Saturdays of 4 hours
            DateTime first, last;
            Assert.Equal(TimeSpan.FromHours(23 * 8 + 4 * 4), cache.GetWorkingTimeInMonth(2024, 1, out first, out last));
        }

        [Fact]
        public void AWeekendDayMarkedWorkedWithoutHoursGetsTheDefaultHours()
        {
            DayCalendarWorkingTimeCache cache = StandardCache(c => c.DaysOfWeek.Saturday =
                new ScheduleDayOfWeek { DayOfWeek = DayOfWeek.Saturday, DaySettings = new DaySettings { IsWorkday = true } });

            Assert.Equal(cache.GetWorkingTimes(Friday), cache.GetWorkingTimes(Friday.AddDays(1)));
        }

        [Fact]
        public void WorkingHoursMergeWhenTheyOverlap()
        {
            WorkingHoursCollection hours = new WorkingHoursCollection();
            hours.Add(new TimeRange(TimeSpan.FromHours(13), TimeSpan.FromHours(17)));
            hours.Add(new TimeRange(TimeSpan.FromHours(8), TimeSpan.FromHours(12)));
            hours.Add(new TimeRange(TimeSpan.FromHours(11), TimeSpan.FromHours(13)));

            Assert.Equal(new[] { new TimeRange(TimeSpan.FromHours(8), TimeSpan.FromHours(17)) }, hours.GetConsolidatedRanges());
        }
    }
}
