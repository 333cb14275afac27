using Infragistics.Controls.Menus;
namespace Infragistics.Controls.Schedules
{
    /// <summary>
    /// Identifies a gantt operation that is exposed as an <see cref="ICommand"/> for exposure in toolbars/menus/elsewhere.
    /// </summary>
    /// <seealso cref="XamGantt"/>
    public enum GanttCommandId
    {
        /// <summary>
        /// No command is associated with the id.
        /// </summary>
        NotACommand,

        /// <summary>
        /// Increases a task's <see cref="IProjectTask.OutlineLevel"/> by one, if it has a previous sibling, making it a subtask of its previous sibling. If the task is a summary task, all its subtasks (and their subtasks) are also indented. Each task's position within the hierarchy and outline number are updated. When a task's outline level is indented or outdented, it is no longer a member of the set of scheduled tasks in the project. Its ID and UniqueID values are both set to 0. The task's previous outline level and outline number are stored in the <see cref="IProjectTask.PreviousOutlineLevelInternal"/> and <see cref="IProjectTask.PreviousOutlineNumberInternal"/> properties, respectively, each of which are int (Integer) data types.
        /// </summary>
        IndentTask = 1,

        /// <summary>
        /// Decreases a task's <see cref="IProjectTask.OutlineLevel"/> by one, making it a sibling of its current parent task. If the task is a summary task, all its subtasks (and their subtasks) are also outdented. Each task's position within the hierarchy and outline number are updated. When a task's outline level is indented or outdented, it is no longer a member of the set of scheduled tasks in the project. Its ID and UniqueID values are both set to 0. The task's previous outline level and outline number are stored in the <see cref="IProjectTask.PreviousOutlineLevelInternal"/> and <see cref="IProjectTask.PreviousOutlineNumberInternal"/> properties, respectively, each of which are int (Integer) data types.
        /// </summary>
        OutdentTask = 2,
        
        /// <summary>
        /// Changes the task from being scheduled to being manually scheduled. This is accomplished by setting the <see cref="IProjectTask.IsManual"/> property to True.
        /// </summary>
        ChangeTaskToManual = 3,

        /// <summary>
        /// Changes the task from being manually to automatically scheduled. This is accomplished by setting the <see cref="IProjectTask.IsManual"/> property to False. This command causes the task start and finish dates, along with any pre-existing task dependencies and related subtask start and finish dates, to conform to Project's default method of scheduling. This means new tasks have no predecessors and fall on the project start date or dates dependent upon a project's scheduling preference: <see cref="ProjectSettings.NewTasksScheduledFromFieldName"/> is set to <see cref="ScheduleMethod.Automatic"/>.
        /// </summary>
        ChangeTaskToAutomatic = 4,

        /// <summary>
        /// Hides all subtasks (and subtasks of subtasks, and so on) beneath a selected task, or beneath all tasks if none is selected, by sequentially setting the task property <see cref="IProjectTask.IsExpanded"/> to false for all tasks or subtasks containing children. Project preserves each task's IsExpanded property values so you can reset the hierarchy to its previous state by using the <see cref="GanttCommandId.ShowSubtasks"/> action.
        /// </summary>
        HideSubtasks = 5,

        /// <summary>
        /// Reveals all subtasks (and subtasks of subtasks, and so on) beneath a selected task, or beneath all tasks if none is selected, by sequentially setting the task property <see cref="IProjectTask.IsExpanded"/> to true for all tasks or subtasks containing children. If the <see cref="GanttCommandId.HideSubtasks"/> method was used to hide subtasks, tasks and subtasks are restored to the state they were in when the <see cref="GanttCommandId.HideSubtasks"/> method was used.
        /// </summary>
        ShowSubtasks = 6,

        /// <summary>
        /// Restores tasks to their original order by removing the sort defined by the <see cref="XamGantt.SortTasksBy"/> collection.
        /// </summary>
        ClearSort = 7,

        /// <summary>
        /// Scrolls the timescale of the chart to display the start date of the project in the chart.
        /// </summary>
        ScrollToProjectStart = 8,

        /// <summary>
        /// Scrolls the timescale of the chart to display the finish date of the project in the chart.
        /// </summary>
        ScrollToProjectFinish = 9,

        /// <summary>
        /// Scrolls the timescale of the chart so the start date of the selected task to appears at the left edge of the chart.
        /// </summary>
        ScrollToTaskStart = 10,

        ///<summary>
        /// Scrolls the timescale of the chart so the finish date of the selected task to appears at the right edge of the chart.
        ///</summary>
        ScrollToTaskFinish = 11,

        /// <summary>
        /// Scrolls the timescale of the chart so the next item in the timescale's smallest unit is scrolled fully into view.
        /// </summary>
        ScrollToNextTimescaleItem = 12,

        /// <summary>
        /// Scrolls the timescale of the chart so the previous item in the timescale's smallest unit is scrolled fully into view.
        /// </summary>
        ScrollToPreviousTimescaleItem = 13,

        /// <summary>
        /// Scrolls the timescale of the chart forward so the next visible date ranges in the timescale are fully displayed.
        /// </summary>
        ScrollToNextTimescalePage = 14,

        /// <summary>
        /// Scrolls the timescale of the chart backward so the previous visible date ranges in the timescale are fully displayed.
        /// </summary>
        ScrollToPreviousTimescalePage = 15,

        /// <summary>
        /// Sets the IsActive property of the tasks <see cref="IProjectTask.IsActive"/> to <b>False</b>.
        /// </summary> 
        ChangeTaskToInactive = 16,

        /// <summary>
        /// Sets the <see cref="IProjectTask.IsActive"/> property of the tasks to <b>True</b>.
        /// </summary> 
        ChangeTaskToActive = 17,

        /// <summary>
        /// Toggles the <see cref="IProjectTask.IsActive"/> property, where the tasks are set to inactive if they're active, otherwise set them as active if they're inactive.
        /// </summary> 
        ToggleTaskActive = 18,

        /// <summary>
        /// Hides the selected columns.
        /// </summary>
        HideColumn = 19,

        /// <summary>
        /// <para>
        /// Inserts the selected column.
        /// </para>
        /// <para class="note">
        /// <b>Note:</b> This command is supported when it's invoked by the <see cref="XamGantt.ColumnChooser"/> or through the <see cref="XamGantt.ContextMenu"/> and the <b>XamGantt.IsContextMenuManaged</b> set to <b>True</b>.
        /// </para>
        /// </summary>  
        InsertColumn = 20,

        /// <summary>
        /// Deletes the selected task.
        /// </summary>  
        DeleteTask = 21,

        /// <summary>
        /// Inserts the new task before the selected tasks.
        /// </summary>   
        InsertTask = 22,

        /// <summary>
        /// Adds the task after the selected task.
        /// </summary> 
        AddTask = 23,

        /// <summary>
        /// Adds a new task after the selected task and makes the new task the subtask of the selected task.
        /// </summary>
        AddSubtask = 24,

        /// <summary>
        /// Deletes the link between the task dependencies.
        /// </summary>
        DeleteLink = 25,

        /// <summary>
        /// Displays the selected tasks within the task table.
        /// </summary> 
        ChangeViewTable = 26,

        /// <summary>
        /// Marks the tasks having their dependencies changed for recalculation.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// When setting project reporting preference <see cref="ProjectSettings.ReportingCalculationMode"/> to <see cref="ReportingCalculationMode.Auto"/>, changing a task's start or finish date, deadline, constraint, or dependency information prompts Project to reschedule the task, impacting dependent tasks as necessary. When setting project reporting preference to <see cref="ReportingCalculationMode.Manual"/>, changes to tasks with dependencies control whether a recalculation is needed. Note that some property changes like Topmost are collected, but don't automatically prompt a recalculation.
        /// </para>
        /// <para class="body">
        /// Changes to task dependencies include adding or removing a <see cref="IProjectTask.Predecessors"/> by using the command <see cref="DeleteLink"/> or switching the <see cref="IProjectTask.IsManual"/> property of the selected tasks. If the <see cref="IProjectTask.IsManual"/> task is already turned on or off for selected tasks, you can mark the  tasks for recalculation by using the CalculateProject command.
        /// </para>
        /// </remarks> 
        CalculateProject = 27,

        /// <summary>
        /// Reschedules the selected tasks so they honor their task dependencies.
        /// </summary>
        RespectLinks = 28,

        /// <summary>
        /// Cancels the taskbar actions that were done manually to the selected tasks in the chart by the user while scheduling the tasks automatically.
        /// </summary>
        CancelTaskBarDrag = 29,

        /// <summary>
        /// Enters the edit mode for the cell in the table area.
        /// </summary>
        EnterEditMode = 30,

        /// <summary>
        /// Exits the edit mode for the cell in the table area and the new changes applied in the cell will be committed.
        /// </summary>
        ExitEditModeAndAcceptChanges = 31,

        /// <summary>
        ///  Exits the edit mode for the cell in the table area and the new changes applied in the cell will be rolled back.
        /// </summary>
        ExitEditModeAndDiscardChanges = 32
    }
}
