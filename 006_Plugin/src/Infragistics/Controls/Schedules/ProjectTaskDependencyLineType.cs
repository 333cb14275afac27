/*
 * How dependency lines are drawn: not at all, indirectly or directly.
 */
namespace Infragistics.Controls.Schedules
{
    public enum ProjectTaskDependencyLineType
    {
        None,
        Indirect,
        Direct
    }
}
