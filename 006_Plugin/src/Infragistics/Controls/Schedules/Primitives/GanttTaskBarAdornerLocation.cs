/*
 * Positions where an adorner can sit relative to a Gantt task bar.
 */
namespace Infragistics.Controls.Schedules.Primitives
{
    public enum GanttTaskBarAdornerLocation
    {
        Top,
        Bottom,
        Left,
        Right,
        Inside
    }
}
