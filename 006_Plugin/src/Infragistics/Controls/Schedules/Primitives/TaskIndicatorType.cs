/*
 * Kinds of task indicator: constraint type or violation, completion, notes, deadline.
 */
namespace Infragistics.Controls.Schedules.Primitives
{
    public enum TaskIndicatorType
    {
        FlexibleConstraint,
        InflexibleConstraint,
        ConstraintViolation,
        Completed,
        Notes,
        Deadline
    }
}
