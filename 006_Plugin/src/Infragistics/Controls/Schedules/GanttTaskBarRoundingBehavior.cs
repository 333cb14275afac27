using System.Linq;

namespace Infragistics.Controls.Schedules
{
    /// <summary>
    /// Determines how to handle rounding of manual updates for tasks when the associated project's <see cref="Project.TimeZoneInfoProvider"/> is different from the local time zone.
    /// </summary>
    public enum GanttTaskBarRoundingBehavior
    {
		/// <summary>
		/// When the associated project's <see cref="Project.TimeZoneInfoProvider"/> uses the same <see cref="TimeZoneToken"/> as the local time zone, we round the task start and end dates when the user manually updates them.
		/// </summary>
		WhenProjectTimeZoneMatchesLocal,

		/// <summary>
		/// We will not round task start and end dates on manual updates.
		/// </summary>
		Never
    }
}
