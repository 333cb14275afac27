/*
 * Selects the start or finish date of a project.
 */
namespace Infragistics.Controls.Schedules
{
    public enum ProjectDateProperty
    {
        Start,
        Finish
    }
}
