/*
 * Task-mode entries: display and edit forms for manual and automatic scheduling, with inactive
 * variants, placeholder variants for display only, and a tooltip entry.
 */
namespace Infragistics.Controls.Schedules
{
    public enum ProjectTaskModeResource
    {
        DisplayManuallyScheduled,
        DisplayManuallyScheduledPlaceholder,
        DisplayAutomaticallyScheduled,
        EditManuallyScheduled,
        EditAutomaticallyScheduled,
        DisplayInactiveManuallyScheduled,
        DisplayInactiveManuallyScheduledPlaceholder,
        DisplayInactiveAutomaticallyScheduled,
        EditInactiveManuallyScheduled,
        EditInactiveAutomaticallyScheduled,
        ToolTip
    }
}
