using System;
using Infragistics.Controls.Schedules;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Planificacion
{
    /// <summary>
    /// Un día de la semana de un calendario de planificación (PlanningCalendarios): si se trabaja y sus dos turnos,
    /// como día de la semana del calendario del Gantt.
    /// </summary>
    public class ScheduleDayInfo
    {
        public ScheduleDayInfo(string dayName)
        {
            DayName = dayName;
        }

        public string DayName { get; private set; }
        public bool IsWorkingDay { get; set; }
        public TimeSpan StartFirstShift { get; set; }
        public TimeSpan EndFirstShift { get; set; }
        public TimeSpan StartSecondShift { get; set; }
        public TimeSpan EndSecondShift { get; set; }

        /// <summary>
        /// El día con sus horas de trabajo: los dos turnos o, si el primero no tiene fin (un solo turno), uno desde
        /// el principio del primero hasta el fin del segundo.
        /// </summary>
        public ScheduleDayOfWeek ScheduleDayOfWeek
        {
            get
            {
                var settings = new DaySettings { IsWorkday = IsWorkingDay };
                if (IsWorkingDay)
                {
                    settings.WorkingHours = new WorkingHoursCollection();
                    if (EndFirstShift > StartFirstShift)
                    {
                        settings.WorkingHours.Add(new TimeRange(StartFirstShift, EndFirstShift));
                        if (EndSecondShift > StartSecondShift)
                            settings.WorkingHours.Add(new TimeRange(StartSecondShift, EndSecondShift));
                    }
                    else if (EndSecondShift > StartFirstShift)
                    {
                        settings.WorkingHours.Add(new TimeRange(StartFirstShift, EndSecondShift));
                    }
                }
                return new ScheduleDayOfWeek
                {
                    DayOfWeek = (DayOfWeek)Enum.Parse(typeof(DayOfWeek), DayName),
                    DaySettings = settings
                };
            }
        }
    }
}
