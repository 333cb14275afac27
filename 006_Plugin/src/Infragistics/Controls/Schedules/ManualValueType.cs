/*
 * Three kinds a manual value can hold: none, text, or a value.
 */
namespace Infragistics.Controls.Schedules
{
    public enum ManualValueType
    {
        Null,
        Text,
        Value
    }
}
