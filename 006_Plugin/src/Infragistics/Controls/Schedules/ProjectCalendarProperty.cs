/*
 * Names each calendar property, from its unique id to its work weeks.
 */
namespace Infragistics.Controls.Schedules
{
    public enum ProjectCalendarProperty
    {
        UniqueId,
        DisplayName,
        BaseCalendarId,
        IsBaseCalendar,
        DaysOfWeek,
        Exceptions,
        WorkWeeks
    }
}
