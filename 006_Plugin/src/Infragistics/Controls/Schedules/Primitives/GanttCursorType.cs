/*
 * Internal cursor kinds for Gantt bar gestures: move, resize, percent, link.
 */
namespace Infragistics.Controls.Schedules.Primitives
{
    internal enum GanttCursorType
    {
        MoveTaskBar,
        ResizeTaskBarEnd,
        ChangePercentComplete,
        CreateDependencyLink
    }
}
