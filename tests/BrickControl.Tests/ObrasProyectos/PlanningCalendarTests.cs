using System;
using Infragistics.Controls.Schedules;
using Xunit;
using Zalvovex.BrickControl.Silverlight.ModuloObras.Planificacion;

namespace BrickControl.Tests.ObrasProyectos
{
    public class PlanningCalendarTests
    {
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
            DaySettings dosTurnos = new ScheduleDayInfo("Monday") { IsWorkingDay = true, StartFirstShift = h(8), EndFirstShift = h(13), StartSecondShift = h(15), EndSecondShift = h(18) }.ScheduleDayOfWeek.DaySettings;
            DaySettings unTurno = new ScheduleDayInfo("Tuesday") { IsWorkingDay = true, StartFirstShift = h(7), EndFirstShift = h(0), StartSecondShift = h(0), EndSecondShift = h(15) }.ScheduleDayOfWeek.DaySettings;
            ScheduleDayOfWeek libre = new ScheduleDayInfo("Wednesday") { IsWorkingDay = false }.ScheduleDayOfWeek;

            Assert.Equal(new[] { new TimeRange(h(8), h(13)), new TimeRange(h(15), h(18)) }, dosTurnos.WorkingHours);
            Assert.Equal(new[] { new TimeRange(h(7), h(15)) }, unTurno.WorkingHours);
            Assert.Equal(DayOfWeek.Wednesday, libre.DayOfWeek);
            Assert.False(libre.DaySettings.IsWorkday);
        }
    }
}
