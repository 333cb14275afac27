/*
 * Responses when a task's date lands on a non-working day.
 */
namespace Infragistics.Controls.Schedules
{
    public enum ProjectTaskInNonWorkingDayWarningAction
    {
        MoveToWorkingDay,
        AddExceptionToCalendar,
        Cancel
    }
}
