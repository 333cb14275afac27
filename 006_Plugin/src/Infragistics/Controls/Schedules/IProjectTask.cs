/*
 * Declares the public contract of a project task: scheduled, actual and calculated dates and
 * durations, early and late dates with slack and critical status, constraint and deadline
 * settings, manual-mode values, display flags, and text forms of predecessors, successors and
 * resources. Members with only a getter cannot be assigned through this interface, so values such
 * as slack, the id and the outline level can only be read here. The System.ComponentModel
 * attributes only hide members from property browsers or give designer defaults; they do not
 * change values at run time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace Infragistics.Controls.Schedules
{
    public interface IProjectTask
    {
        /// <summary>
        /// Every duration and slack member here is a ProjectDuration, except ManualDuration, which
        /// uses ManualProjectDuration.
        /// </summary>
        ProjectDuration ActualDuration
        {
            get;
            set;
        }

        /// <summary>
        /// Actual and calculated dates are nullable, so callers must handle a task with no value,
        /// unlike ScheduledStart and ScheduledFinish.
        /// </summary>
        DateTime? ActualFinish
        {
            get;
            set;
        }

        DateTime? ActualStart
        {
            get;
            set;
        }

        /// <summary>
        /// Browsable(false) keeps this member out of property grids, but it can still be used from
        /// code.
        /// </summary>
        [Browsable(false)]
        DateTime? CalculatedFinish
        {
            get;
        }

        [Browsable(false)]
        DateTime? CalculatedStart
        {
            get;
        }

        DateTime? CompleteThrough
        {
            get;
        }

        DateTime? ConstraintDate
        {
            get;
            set;
        }

        ProjectTaskConstraintType ConstraintType
        {
            get;
            set;
        }

        DateTime? Deadline
        {
            get;
            set;
        }

        [Browsable(false)]
        ProjectDurationFormat DurationFormat
        {
            get;
            set;
        }

        DateTime? EarlyFinish
        {
            get;
        }

        DateTime? EarlyStart
        {
            get;
        }

        ProjectDuration FinishSlack
        {
            get;
        }

        ProjectDuration FreeSlack
        {
            get;
        }

        int? Id
        {
            get;
        }

        /// <summary>
        /// DefaultValue(true) tells designers and serializers that true is the default; it does not
        /// set the property itself.
        /// </summary>
        [DefaultValue(true)]
        bool IsActive
        {
            get;
            set;
        }

        bool IsBarHidden
        {
            get;
            set;
        }

        bool IsCritical
        {
            get;
        }

        bool IsEstimated
        {
            get;
            set;
        }

        [Browsable(false)]
        bool IsExpanded
        {
            get;
            set;
        }

        [DefaultValue(true)]
        bool IsManual
        {
            get;
            set;
        }

        bool IsMarked
        {
            get;
            set;
        }

        bool IsMilestone
        {
            get;
            set;
        }

        bool IsPlaceholder
        {
            get;
        }

        [Browsable(false)]
        bool IsReadOnly
        {
            get;
        }

        bool IsSummary
        {
            get;
        }

        DateTime? LateFinish
        {
            get;
        }

        DateTime? LateStart
        {
            get;
        }

        /// <summary>
        /// The three manual members use their own wrapper types rather than plain durations and
        /// dates.
        /// </summary>
        ManualProjectDuration ManualDuration
        {
            get;
            set;
        }

        ManualDateTime ManualFinish
        {
            get;
            set;
        }

        ManualDateTime ManualStart
        {
            get;
            set;
        }

        string Notes
        {
            get;
            set;
        }

        int OutlineLevel
        {
            get;
        }

        decimal PercentComplete
        {
            get;
            set;
        }

        /// <summary>
        /// Predecessors, successors and resources are also exposed as editable strings, beside the
        /// read-only Resources collection.
        /// </summary>
        string PredecessorsIdText
        {
            get;
            set;
        }

        [Browsable(false)]
        Project Project
        {
            get;
        }

        ProjectDuration RemainingDuration
        {
            get;
            set;
        }

        [Browsable(false)]
        ProjectTaskResourceCollection Resources
        {
            get;
        }

        string ResourcesText
        {
            get;
            set;
        }

        ProjectDuration ScheduledDuration
        {
            get;
            set;
        }

        /// <summary>
        /// ScheduledStart and ScheduledFinish are not nullable, so every task exposes concrete
        /// scheduled dates.
        /// </summary>
        DateTime ScheduledFinish
        {
            get;
            set;
        }

        DateTime ScheduledStart
        {
            get;
            set;
        }

        ProjectDuration StartSlack
        {
            get;
        }

        string SuccessorsIdText
        {
            get;
            set;
        }

        string TaskName
        {
            get;
            set;
        }

        /// <summary>
        /// Each item in Tasks is itself an IProjectTask, so the task set can be walked recursively;
        /// the sequence cannot be replaced through this interface.
        /// </summary>
        [Browsable(false)]
        IEnumerable<IProjectTask> Tasks
        {
            get;
        }

        ProjectDuration TotalSlack
        {
            get;
        }
    }
}
