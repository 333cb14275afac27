/*
 * Holds chart data as an observable list of points. Each point carries a category, a date, a
 * high/low range, a value, a key and a title. Bound charts refresh when points are added or
 * removed.
 */
using System;
using System.Collections.ObjectModel;

namespace Zalvovex.BrickControl.Presentation.Controls.Charts
{
    public class CategoryDataPointCollection : ObservableCollection<CategoryDataPoint> 
    {
    }

    public class CategoryDataPoint
    {
        public string Category { get; set; }
        public DateTime Date { get; set; }
        public decimal High { get; set; } 
        public decimal Low { get; set; }
        public decimal Value { get; set; }
        public string Key { get; set; }
        public string Title { get; set; }
    }
}
