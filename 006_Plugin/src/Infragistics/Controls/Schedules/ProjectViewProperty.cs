/*
 * Names view properties, from key and table to timescale, sorting, slack, critical highlighting
 * and non-working-time style.
 */
namespace Infragistics.Controls.Schedules
{
    public enum ProjectViewProperty
    {
        Key,
        AreSummaryTasksVisible,
        AreCriticalTasksHighlighted,
        SortedColumns,
        IsOutlineStructurePreservedWhenSorting,
        TableKey,
        Timescale,
        IsSlackVisible,
        NonWorkingTimeHighlightStyle
    }
}
