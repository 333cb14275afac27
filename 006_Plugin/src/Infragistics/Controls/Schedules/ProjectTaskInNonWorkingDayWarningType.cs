/*
 * Whether a task's start or finish moved onto a non-working day.
 */
namespace Infragistics.Controls.Schedules
{
    public enum ProjectTaskInNonWorkingDayWarningType
    {
        TaskFinishMovedToNonWorkingDay,
        TaskStartMovedToNonWorkingDay
    }
}
