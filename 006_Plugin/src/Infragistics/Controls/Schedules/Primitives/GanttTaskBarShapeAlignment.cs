/*
 * Ways a shape on a task bar lines up with the bar's edge.
 */
namespace Infragistics.Controls.Schedules.Primitives
{
    public enum GanttTaskBarShapeAlignment
    {
        OverEdge,
        InsideEdge,
        InsideEdgeReserveSpace,
        OutsideEdge
    }
}
