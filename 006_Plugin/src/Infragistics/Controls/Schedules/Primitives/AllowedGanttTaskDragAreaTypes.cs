/*
 * Flag set of Gantt bar drag interactions; each value is its own bit, so values combine, e.g.
 * MoveTaskBar | StartLink = 9.
 */
using System;
namespace Infragistics.Controls.Schedules.Primitives
{
    [Flags]
    public enum AllowedGanttTaskDragAreaTypes
    {
        None = 0,
        MoveTaskBar = 1,
        ResizeTaskBarEnd = 2,
        ChangePercentComplete = 4,
        StartLink = 8,
        FinishLink = 16
    }
}
