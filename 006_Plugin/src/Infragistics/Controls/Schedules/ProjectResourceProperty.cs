/*
 * Names a resource property: its unique id or display name.
 */
namespace Infragistics.Controls.Schedules
{
    public enum ProjectResourceProperty
    {
        UniqueId,
        DisplayName
    }
}
