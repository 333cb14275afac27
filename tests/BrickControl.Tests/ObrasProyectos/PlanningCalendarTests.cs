using System;
using System.Collections.Generic;
using Infragistics;
using Infragistics.Controls.Schedules;
using Infragistics.Controls.Schedules.Primitives;
using Xunit;
using Zalvovex.BrickControl.Silverlight.ModuloObras.Planificacion;

namespace BrickControl.Tests.ObrasProyectos
{
    public class PlanningCalendarTests
    {
        // 2024-01-08 is a Monday
        private static readonly DateTime Monday = new DateTime(2024, 1, 8);

        private static TimeSpan h(double hours)
        {
            return TimeSpan.FromHours(hours);
        }

        // B050110: the planning's calendar (PlanificacionEditViewModel.cargarCalendarioActual) takes each weekday's shifts as
        // setCalenadioActual reads them from PlanningCalendarios: two shifts as they are; one shift (no end of the first)
        // from its start to the end given as the second's; a day not worked, none.
        [Fact]
        public void CalendarShiftsBecomeTheGanttWorkingHours()
        {
            var days = new List<ScheduleDayInfo>
            {
                new ScheduleDayInfo("Monday") { IsWorkingDay = true, StartFirstShift = h(8), EndFirstShift = h(13), StartSecondShift = h(15), EndSecondShift = h(18) },
                new ScheduleDayInfo("Tuesday") { IsWorkingDay = true, StartFirstShift = h(7), EndFirstShift = h(0), StartSecondShift = h(0), EndSecondShift = h(15) },
                new ScheduleDayInfo("Wednesday") { IsWorkingDay = false },
                new ScheduleDayInfo("Thursday") { IsWorkingDay = false },
                new ScheduleDayInfo("Friday") { IsWorkingDay = false },
                new ScheduleDayInfo("Saturday") { IsWorkingDay = false },
                new ScheduleDayInfo("Sunday") { IsWorkingDay = false }
            };
            var calendar = new ProjectCalendar { UniqueId = "1" };
            calendar.WorkWeeks.Add(new ProjectCalendarWorkWeek
            {
                DateRange = new DateRange(Monday.AddMonths(-2), new DateTime(2050, 12, 31)),
                DaysOfWeek = new ScheduleDaysOfWeek
                {
                    Monday = days[0].ScheduleDayOfWeek, Tuesday = days[1].ScheduleDayOfWeek, Wednesday = days[2].ScheduleDayOfWeek,
                    Thursday = days[3].ScheduleDayOfWeek, Friday = days[4].ScheduleDayOfWeek, Saturday = days[5].ScheduleDayOfWeek,
                    Sunday = days[6].ScheduleDayOfWeek
                }
            });
            var cache = new DayCalendarWorkingTimeCache(calendar);

            Assert.Equal(new[] { new TimeRange(h(8), h(13)), new TimeRange(h(15), h(18)) }, DateCalculator.GetWorkingTimes(Monday, cache));
            Assert.Equal(new[] { new TimeRange(h(7), h(15)) }, DateCalculator.GetWorkingTimes(Monday.AddDays(1), cache));
            Assert.Empty(DateCalculator.GetWorkingTimes(Monday.AddDays(2), cache) ?? new TimeRange[0]);
        }
    }
}
