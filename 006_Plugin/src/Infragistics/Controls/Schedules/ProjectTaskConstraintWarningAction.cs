/*
 * Responses to a constraint warning: keep it, change it, or cancel.
 */
namespace Infragistics.Controls.Schedules
{
    public enum ProjectTaskConstraintWarningAction
    {
        DoNotModifyConstraint,
        ModifyConstraint,
        Cancel
    }
}
