/*
 * Kinds of predefined task table: entry, constraint dates or schedule.
 */
namespace Infragistics.Controls.Schedules
{
    public enum ProjectTableCreationType
    {
        EntryTaskTable,
        ConstraintDatesTaskTable,
        ScheduleTaskTable
    }
}
