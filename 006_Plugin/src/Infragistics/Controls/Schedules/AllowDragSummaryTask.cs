namespace Infragistics.Controls.Schedules
{
    /// <summary>
    /// Identifies when a summary task may be dragged in the chart.
    /// </summary>
    public enum AllowDragSummaryTask
    {
        /// <summary>
        /// Only manually scheduled summary tasks may be dragged.
        /// </summary>
        ManualOnly,

        /// <summary>
        /// Summary tasks may always be dragged.
        /// </summary>
        Always,

        /// <summary>
        /// Summary tasks may never be dragged.
        /// </summary>
        Never
    }
}
