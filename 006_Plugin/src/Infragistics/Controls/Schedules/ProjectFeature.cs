/*
 * Internal list of optional scheduling features, from manual tasks to resources.
 */
namespace Infragistics.Controls.Schedules
{
    internal enum ProjectFeature
    {
        ManualTasks,
        PercentComplete,
        Predecessors,
        EstimatedTaskDurations,
        Resources
    }
}
