/*
 * General task warnings: unenforceable constraints or links, root or summary deletion, or moves
 * outside project dates.
 */
namespace Infragistics.Controls.Schedules
{
    public enum ProjectTaskWarningType
    {
        ConstraintOrDependencyCannotBeEnforced,
        DeleteRootTask,
        DeleteSummaryTask,
        TaskMovedAfterProjectFinish,
        TaskMovedBeforeProjectStart
    }
}
