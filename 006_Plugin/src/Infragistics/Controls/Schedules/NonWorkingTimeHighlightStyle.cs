/*
 * Ways the timeline can highlight non-working time, including no highlighting.
 */
namespace Infragistics.Controls.Schedules
{
    public enum NonWorkingTimeHighlightStyle
    {
        TimescaleIntervalsWithoutWorkingHours,
        ActualNonWorkingHours,
        None
    }
}
