/*
 * Units for work amounts, minutes through months, with no elapsed forms.
 */
namespace Infragistics.Controls.Schedules
{
    public enum ProjectWorkFormat
    {
        Minutes,
        Hours,
        Days,
        Weeks,
        Months
    }
}
