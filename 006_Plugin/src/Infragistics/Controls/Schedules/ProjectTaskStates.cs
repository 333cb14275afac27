/*
 * Long-based flag set of task states; each member is a distinct bit, so states combine with OR,
 * e.g. Summary | Critical = 12, and bits between named values stay unnamed.
 */
using System;
namespace Infragistics.Controls.Schedules
{
    [Flags]
    public enum ProjectTaskStates : long
    {
        None = 0L,
        Normal = 1L,
        Milestone = 2L,
        Summary = 4L,
        Critical = 8L,
        Marked = 16L,
        Finished = 32L,
        NotStarted = 64L,
        InProgress = 128L,
        ProjectSummary = 32768L,
        Active = 131072L,
        ManuallyScheduled = 262144L,
        PlaceholderStart = 1048576L,
        PlaceholderFinish = 2097152L,
        PlaceholderDuration = 4194304L,
        Placeholder = 8388608L,
        DisplayAsCritical = 33554432L
    }
}
