using System;

namespace Infragistics.Controls.Schedules
{
    /// <summary>
    /// Flags that represent the states that exist to define whether a gantt can perform an operation.
    /// </summary>
    [Flags]
    public enum GanttStates : long
    {
        /// <summary>
        ///Indicates whether the gantt is in edit mode.
        /// </summary>
        IsInEditMode = 1<<0,

        /// <summary>
        /// Indicates whether the gantt has a project value set.
        /// </summary>
        Project = 1<<1,

        /// <summary>
        /// Indicates whether the gantt has a task that can be scheduled (can be null).
        /// </summary>
        ProjectTask = 1<<2,

        /// <summary>
        /// Indicates whether the gantt has tasks that can be scheduled.
        /// </summary>
        ProjectTasks = 1<<3,

        /// <summary>
        /// Indicates whether at least a single task is in the midst of being dragged on the gantt.
        /// </summary>
        IsDraggingTaskBar = 1<<4,

        /// <summary>
        /// Indicates whether the project for the gantt is marked read-only.
        /// </summary>
        ProjectIsReadOnly = 1<<5,

        /// <summary>
        /// Indicates whether there are rows selected in the grid.
        /// </summary>
        SelectedRows = 1<<6,

        /// <summary>
        /// Indicates whether there are cells selected in the grid.
        /// </summary>
        SelectedCells = 1<<7,

        /// <summary>
        /// Indicates whether there are columns selected in the grid.
        /// </summary>
        SelectedColumns = 1<<8,

        /// <summary>
        /// Indicates whether there is an active cell in the grid.
        /// </summary>
        ActiveCell = 1<<9,

        /// <summary>
        /// Represents all possible states active.
        /// </summary>
        All = 0xFFFFFFFF
    }
}
