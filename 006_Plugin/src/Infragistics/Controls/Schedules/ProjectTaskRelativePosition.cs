/*
 * Where a task goes relative to another: first or last child, before or after.
 */
namespace Infragistics.Controls.Schedules
{
    public enum ProjectTaskRelativePosition
    {
        FirstChild,
        LastChild,
        BeforeTask,
        AfterTask
    }
}
