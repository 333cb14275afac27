/*
 * Duration units, most with an elapsed variant; Percent is set to 19, so ElapsedPercent is 20 and
 * no member takes 13 to 18.
 */
namespace Infragistics.Controls.Schedules
{
    public enum ProjectDurationFormat
    {
        Null,
        Seconds,
        ElapsedSeconds,
        Minutes,
        ElapsedMinutes,
        Hours,
        ElapsedHours,
        Days,
        ElapsedDays,
        Weeks,
        ElapsedWeeks,
        Months,
        ElapsedMonths,
        Percent = 19,
        ElapsedPercent
    }
}
