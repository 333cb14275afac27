/*
 * The four link kinds, each pairing a task's start or finish with another's.
 */
namespace Infragistics.Controls.Schedules
{
    public enum ProjectTaskLinkType
    {
        FinishToFinish,
        FinishToStart,
        StartToFinish,
        StartToStart
    }
}
