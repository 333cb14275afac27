/*
 * Names each column property, from id and key to header settings, read-only state and width
 * limits.
 */
namespace Infragistics.Controls.Schedules
{
    public enum ProjectColumnProperty
    {
        Id,
        Key,
        AllowHide,
        AllowMove,
        AllowResize,
        AllowShow,
        HeaderTemplate,
        HeaderText,
        HeaderTextHorizontalAlignment,
        HeaderTextVerticalAlignment,
        IsReadOnly,
        MaxWidth,
        MinWidth,
        Width
    }
}
