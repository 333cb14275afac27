/*
 * Names table properties: key, column ids, date format and menu visibility, plus column settings
 * whose names echo ProjectColumnProperty members.
 */
namespace Infragistics.Controls.Schedules
{
    public enum ProjectTableProperty
    {
        Key,
        ColumnIds,
        DateStringFormat,
        ShowInMenu,
        AllowHideColumn,
        AllowMoveColumn,
        AllowResizeColumn,
        AllowShowColumn,
        ColumnHeaderTemplate,
        ColumnHeaderTextHorizontalAlignment,
        ColumnHeaderTextVerticalAlignment,
        IsColumnReadOnly,
        MaxColumnWidth,
        MinColumnWidth
    }
}
