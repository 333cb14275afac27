namespace Infragistics.Controls.Schedules
{
    /// <summary>
    /// Enumerator indicating the area on Gantt for which the context menu is triggered.
    /// </summary>
    public enum GanttContextMenuArea
    {
        /// <summary>
        /// Indicates context menu was triggered on a column header
        /// </summary>
        ColumnHeader,

        /// <summary>
        /// Indicates context menu was triggered on a cell in a row
        /// </summary>
        Row,

        /// <summary>
        /// Indicates context menu was triggered on a row selector header
        /// </summary>
        RowSelectorHeader,

        /// <summary>
        /// Indicates context menu was triggered on a cell
        /// </summary>
        Cell,

        /// <summary>
        /// Indicates context menu was triggered on a task bar on the gantt chart
        /// </summary>
        Task,

        /// <summary>
        /// Indicates context menu was triggered on a task dependency line on the gantt chart
        /// </summary>
        TaskDependency,

        /// <summary>
        /// Indicates context menu was triggered on the surface of the gantt chart without taskBar or taskDependency
        /// </summary>
        Grid,

        /// <summary>
        /// Indicates context menu was triggered on the header of the gantt's timescale
        /// </summary>
        TimescaleHeader,

        /// <summary>
        /// Indicates context menu was triggered on the timescale band header of the gantt's timescale
        /// </summary>
        TimescaleBandHeader,

        /// <summary>
        /// Indicates context menu was triggered on the timescale area of the gantt's timescale
        /// </summary>
        TimescaleArea
    }
}
