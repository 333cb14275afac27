/*
 * Response to a general task warning: continue or cancel.
 */
namespace Infragistics.Controls.Schedules
{
    public enum ProjectTaskWarningAction
    {
        Continue,
        Cancel
    }
}
