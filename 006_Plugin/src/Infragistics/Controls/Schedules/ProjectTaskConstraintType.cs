/*
 * Constraint kinds for a task: as soon or as late as possible, or a start or finish that must fall
 * on, no earlier than, or no later than a date.
 */
namespace Infragistics.Controls.Schedules
{
    public enum ProjectTaskConstraintType
    {
        /// <summary>
        /// Each member carries an SRDescription whose key is TaskConstraintType_ followed by the
        /// member's own name.
        /// </summary>
        [SRDescription("TaskConstraintType_AsSoonAsPossible")]
        AsSoonAsPossible,
        [SRDescription("TaskConstraintType_AsLateAsPossible")]
        AsLateAsPossible,
        [SRDescription("TaskConstraintType_MustStartOn")]
        MustStartOn,
        [SRDescription("TaskConstraintType_MustFinishOn")]
        MustFinishOn,
        [SRDescription("TaskConstraintType_StartNoEarlierThan")]
        StartNoEarlierThan,
        [SRDescription("TaskConstraintType_StartNoLaterThan")]
        StartNoLaterThan,
        [SRDescription("TaskConstraintType_FinishNoEarlierThan")]
        FinishNoEarlierThan,
        [SRDescription("TaskConstraintType_FinishNoLaterThan")]
        FinishNoLaterThan
    }
}
