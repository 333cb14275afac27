/*
 * Names each task date; apart from Start and Finish, every member matches an IProjectTask date
 * member by name.
 */
namespace Infragistics.Controls.Schedules
{
    public enum ProjectTaskDateProperty
    {
        Start,
        Finish,
        ActualFinish,
        ActualStart,
        ConstraintDate,
        Deadline,
        EarlyFinish,
        EarlyStart,
        LateFinish,
        LateStart,
        ScheduledFinish,
        ScheduledStart,
        CalculatedStart,
        CalculatedFinish,
        CompleteThrough
    }
}
