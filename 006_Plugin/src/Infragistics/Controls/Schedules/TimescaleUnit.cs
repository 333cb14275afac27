/*
 * Timescale units ordered from years down to seconds, including half years, quarters and thirds of
 * months.
 */
namespace Infragistics.Controls.Schedules
{
    public enum TimescaleUnit
    {
        Years,
        HalfYears,
        Quarters,
        Months,
        ThirdsOfMonths,
        Weeks,
        Days,
        Hours,
        Minutes,
        Seconds
    }
}
