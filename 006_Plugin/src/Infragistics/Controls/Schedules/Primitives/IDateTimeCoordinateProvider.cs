/*
 * Internal mapping between dates and offsets along one orientation: a date range becomes an item
 * position, an offset becomes a date, and both results are nullable.
 */
using System;
using System.Windows.Controls;
using Infragistics.Controls.Primitives;
namespace Infragistics.Controls.Schedules.Primitives
{
    internal interface IDateTimeCoordinateProvider
    {
        Orientation Orientation
        {
            get;
        }

        ItemPosition? GetPosition(DateRange range, bool constrain);

        DateTime? GetPosition(double offset);
    }
}
