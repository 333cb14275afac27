/*
 * Responses offered for a missing resource: add, use, remove, throw or cancel.
 */
namespace Infragistics.Controls.Schedules
{
    public enum MissingResourceWarningAction
    {
        AddResource,
        UseResource,
        RemoveResource,
        ThrowException,
        Cancel
    }
}
