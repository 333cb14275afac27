/*
 * Situations that raise a constraint warning for a task.
 */
namespace Infragistics.Controls.Schedules
{
    public enum ProjectTaskConstraintWarningType
    {
        ChangeConstraintType,
        ConstraintConflictsWithSubtaskConstraint,
        PossibleFutureConflict
    }
}
