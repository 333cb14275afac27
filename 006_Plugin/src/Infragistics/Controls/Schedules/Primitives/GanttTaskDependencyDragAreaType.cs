/*
 * Which end of a task bar a dependency drag starts from.
 */
namespace Infragistics.Controls.Schedules.Primitives
{
    public enum GanttTaskDependencyDragAreaType
    {
        Start,
        Finish
    }
}
