namespace Infragistics.Controls.Schedules.Primitives
{
    /// <summary>
    /// The three non-link bar drag areas; their names match AllowedGanttTaskDragAreaTypes flags,
    /// but their values (0, 1, 2) do not.
    /// </summary>
    public enum GanttTaskDragAreaType
    {
        MoveTaskBar,
        ResizeTaskBarEnd,
        ChangePercentComplete
    }
}
