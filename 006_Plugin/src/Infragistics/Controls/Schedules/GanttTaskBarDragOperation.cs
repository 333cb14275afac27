namespace Infragistics.Controls.Schedules
{
    /// <summary>
    /// Identifies the type of operation associated with the task in the <see cref="XamGantt"/>.
    /// </summary>
    public enum GanttTaskBarDragOperation
    {
        /// <summary>
        /// Adjusts only the start of the task.
        /// </summary>
        MoveStartOnly,
        
        /// <summary>
        /// Adjusts only the finish of the task.
        /// </summary>
        MoveFinishOnly,

        /// <summary>
        /// Moves the entire task leaving its duration unchanged.
        /// </summary>
        MoveTask,

        /// <summary>
        /// Adjusts the deadline of the task.
        /// </summary>
        MoveDeadline,

        /// <summary>
        /// Causes a change in the percent complete status of the task.
        /// </summary>
        ChangePercentComplete,

        /// <summary>
        /// Affects the duration of the task.
        /// </summary>
        ResizeTask,
    }
}
