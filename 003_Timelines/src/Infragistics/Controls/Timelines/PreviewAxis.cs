using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System;

namespace Infragistics.Controls.Timelines
{
    public class PreviewAxis : RangeAxis
    {
        const int MinCountForUsingPerformance = 40;

        List<double> _pointsValues;

        double _pointsInterval;

        #region Properties

        #region Internal

        #region PointsInterval
        /// <summary>
        /// Gets or sets the value of Intervalbetween two neighbouring points
        /// </summary>
        private double PointsInterval
        {
            get
            {
                return this._pointsInterval;
            }

            set
            {
                this._pointsInterval = value;
            }
        }
        #endregion //PointsInterval

        #region PointsValues
        /// <summary>
        /// Gets or sets the list of values of the available points
        /// </summary>
        private List<double> PointsValues
        {
            get
            {
                return this._pointsValues;
            }

            set
            {
                this._pointsValues = value;
            }
        }
        #endregion //PointsValues

        #region WindowMaximum

        internal override double WindowMaximum
        {
            get
            {
                return Timeline.Axis.InternalMaximum;
            }
            set
            {
            }
        }

        #endregion //WindowMaximum

        #region WindowMinimum

        internal override double WindowMinimum
        {
            get
            {
                return Timeline.Axis.InternalMinimum;
            }
            set
            {
            }
        }

        #endregion //WindowMinimum

        #region DataType

        internal override DataType DataType
        {
            get
            {
                return Timeline.Axis.DataType;
            }
        }

        #endregion //DataType

        #endregion //Internal

        #endregion //Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the PreviewAxis class.
        /// </summary>
        public PreviewAxis()
        {
            this.DefaultStyleKey = typeof(PreviewAxis);
            this.SizeChanged += new SizeChangedEventHandler(this.PreviewAxis_SizeChanged);
        }
        #endregion //Constructor
        /// <summary>
        /// Returns the actual value of the PreviewAxis according to the pixel position.
        /// </summary>
        /// <param name="pixelPosition">
        /// Pixel position of the point on the PreviewAxis
        /// </param>
        public override double GetPixelValue(double pixelPosition)
        {
            TimelineAxis axis = this.Timeline.Axis;
            return pixelPosition * (axis.InternalMaximum - axis.InternalMinimum) / this.SizeInPixels + axis.InternalMinimum;
        }

        /// <summary>
        /// Returns the actual value of the PreviewAxis according to the pixel position.
        /// </summary>
        /// <param name="pixelPosition">
        /// Pixel position of the point on the PreviewAxis
        /// </param>
        public override double GetWindowBasedPixelValue(double pixelPosition)
        {
            return GetPixelValue(pixelPosition);
        }

        /// <summary>
        /// Returns the pixel position according to the value.
        /// </summary>
        /// <param name="valuePosition">
        /// Value of the point on the PreviewAxis.
        /// </param>
        public override double GetPosition(double valuePosition)
        {
            TimelineAxis axis = this.Timeline.Axis;
            return SizeInPixels / (axis.InternalMaximum - axis.InternalMinimum) * (valuePosition - axis.InternalMinimum);
        }

        /// <summary>
        /// Returns the pixel position according to the value.
        /// </summary>
        /// <param name="valuePosition">
        /// Value of the point on the PreviewAxis.
        /// </param>
        public override double GetWindowBasedPosition(double valuePosition)
        {
            return GetPosition(valuePosition);
        }

        /// <summary>
        /// Gets or sets the value of the actual unit for the PreviewAxis
        /// </summary>
        public override double ActualUnit
        {
            get { return Timeline.Axis.ActualUnit; }
            protected internal set { }
        }

        /// <summary>
        /// Gets a value indicating the desired size of the 'Infragistics.Timelines.PreviewAxis' control.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            Size size = base.MeasureOverride(availableSize);

            if (double.IsInfinity(availableSize.Width))
            {
                availableSize.Width = size.Width;
            }

            if (double.IsInfinity(availableSize.Height))
            {
                availableSize.Height = size.Height;
            }

            return availableSize;
        }

        /// <summary>
        /// Clips the geometry of the axis and arranges the elements in it when the SizeChanged event of the PreviewAxis is raised.
        /// </summary>
        private void PreviewAxis_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            RectangleGeometry clip = new RectangleGeometry();
            clip.Rect = new Rect(0, 0, this.ActualWidth, this.ActualHeight);
            this.Clip = clip;

            this.SizeInPixels = e.NewSize.Width;

            if (this.Timeline != null && this.Timeline.Initialized && this.Timeline.Axis.IsValid)
            {
                this.ArrangeElements();
            }
        }

        /// <summary>
        /// Sets the bindings needed for the PreviewAxis.
        /// </summary>
        internal void SetAxisBindings(TimelineAxis axis)
        {
            if (this.ReadLocalValue(PreviewAxis.FontFamilyProperty) == DependencyProperty.UnsetValue)
            {
                this.SetBinding(PreviewAxis.FontFamilyProperty, new Binding("FontFamily") { Source = axis });
            }
            if (this.ReadLocalValue(PreviewAxis.FontSizeProperty) == DependencyProperty.UnsetValue)
            {
                this.SetBinding(PreviewAxis.FontSizeProperty, new Binding("FontSize") { Source = axis });
            }
            if (this.ReadLocalValue(PreviewAxis.FontStretchProperty) == DependencyProperty.UnsetValue)
            {
                this.SetBinding(PreviewAxis.FontStretchProperty, new Binding("FontStretch") { Source = axis });
            }
            if (this.ReadLocalValue(PreviewAxis.FontStyleProperty) == DependencyProperty.UnsetValue)
            {
                this.SetBinding(PreviewAxis.FontStyleProperty, new Binding("FontStyle") { Source = axis });
            }
            if (this.ReadLocalValue(PreviewAxis.FontWeightProperty) == DependencyProperty.UnsetValue)
            {
                this.SetBinding(PreviewAxis.FontWeightProperty, new Binding("FontWeight") { Source = axis });
            }
            if (this.ReadLocalValue(PreviewAxis.ForegroundProperty) == DependencyProperty.UnsetValue)
            {
                this.SetBinding(PreviewAxis.ForegroundProperty, new Binding("Foreground") { Source = axis });
            }

            if (this.ReadLocalValue(PreviewAxis.ShowMajorTickMarksProperty) == DependencyProperty.UnsetValue)
            {
                this.SetBinding(PreviewAxis.ShowMajorTickMarksProperty, new Binding("ShowMajorTickMarks") { Source = axis });
            }
            if (this.ReadLocalValue(PreviewAxis.MajorTickMarkStyleProperty) == DependencyProperty.UnsetValue)
            {
                this.SetBinding(PreviewAxis.MajorTickMarkStyleProperty, new Binding("MajorTickMarkStyle") { Source = axis });
            }
            if (this.ReadLocalValue(PreviewAxis.ShowMinorTickMarksProperty) == DependencyProperty.UnsetValue)
            {
                this.SetBinding(PreviewAxis.ShowMinorTickMarksProperty, new Binding("ShowMinorTickMarks") { Source = axis });
            }
            if (this.ReadLocalValue(PreviewAxis.MinorTickMarkStyleProperty) == DependencyProperty.UnsetValue)
            {
                this.SetBinding(PreviewAxis.MinorTickMarkStyleProperty, new Binding("MinorTickMarkStyle") { Source = axis });
            }
            if (this.ReadLocalValue(PreviewAxis.AxisPaneStyleProperty) == DependencyProperty.UnsetValue)
            {
                this.SetBinding(PreviewAxis.AxisPaneStyleProperty, new Binding("AxisPaneStyle") { Source = axis });
            }
            if (this.ReadLocalValue(PreviewAxis.ShowLabelsProperty) == DependencyProperty.UnsetValue)
            {
                this.SetBinding(PreviewAxis.ShowLabelsProperty, new Binding("ShowLabels") { Source = axis });
            }
            if (this.ReadLocalValue(PreviewAxis.LabelStyleProperty) == DependencyProperty.UnsetValue)
            {
                this.SetBinding(PreviewAxis.LabelStyleProperty, new Binding("LabelStyle") { Source = axis });
            }
            if (this.ReadLocalValue(PreviewAxis.PaneStyleProperty) == DependencyProperty.UnsetValue)
            {
                this.SetBinding(PreviewAxis.PaneStyleProperty, new Binding("PaneStyle") { Source = axis });
            }
        }

        /// <summary>
        /// Sets the datatype info for the specified AxisLabel.
        /// </summary> 
        protected internal override void SetDataTypeInfo(AxisLabel axisLabel)
        {
            this.Timeline.Axis.SetDataTypeInfo(axisLabel);
        }

        internal override IEnumerable<double> GetIntervals(double interval)
        {
            return this.Timeline.Axis.GetIntervals(interval);
        }

        /// <summary>
        /// Arrange the elements in the PreviewAxis.
        /// </summary>
        internal override void ArrangeElements()
        {
            if (this.AxisPane == null)
            {
                return;
            }

            this.Timeline.Axis.CalculateActualUnit(this.WindowMinimum, this.WindowMaximum);
            this.UpdateVisiblePreviewEntriesData();
            this.AxisPane.ArrangeElements();
        }

        /// <summary>
        /// Updates the visible preview entries data and the timeline pools according to its visibility.
        /// </summary>
        internal void UpdateVisiblePreviewEntriesData()
        {
            if (!this.IsValid)
            {
                return;
            }

            this.VisibleEntries = new List<EventEntry>();
            this.Timeline.Series.Pool.ClearUsedPreviewAxisitems();

            AddItemPoints();
            AddItemSpans();

            this.Timeline.Series.Pool.RemoveUnused();
        }

        #region Points

        /// <summary>
        /// Adds points in the visible entries that are in the visible range
        /// </summary>
        private void AddItemPoints()
        {
            this.PointsValues = new List<double>();
            const double itemCoefficient = 8.0;
            double windowDiff = WindowMaximum - WindowMinimum;
            double pixelDiff = this.ActualWidth / itemCoefficient;
            this.PointsInterval = windowDiff / pixelDiff;

            //We have much more points then pixels - we need option that will decrease the amount of points we use
            foreach (TimelineSeries series in this.Timeline.Series)
            {
                if (series.Visibility == Visibility.Visible)
                {
                    if (series.IsValidDataSource)
                    {
                        Infragistics.FastItemsSource fastSource = series.FastItemsSource;
                        bool useMoreIntelligentSearch = fastSource.Count > MinCountForUsingPerformance;
                        for (int i = 0; i < fastSource.Count; i++)
                        {
                            double time = 0;
                            if (series.FastTimeColumn != null)
                            {
                                time = series.FastTimeColumn[i];
                            }
                            double endTime = time;
                            if (series.FastDurationColumn != null)
                            {
                                endTime = time + series.FastDurationColumn[i];
                            }
                            bool isSpan = time != endTime;
                            if (this.WindowMinimum < endTime && this.WindowMaximum > time && !isSpan)
                            {
                                AddItemPoint(null, series, fastSource[i], time, useMoreIntelligentSearch);
                            }
                        }
                    }
                    else if (series.EventEntries != null)
                    {
                        bool useMoreIntelligentSearch = series.EventEntries.Count > MinCountForUsingPerformance;
                        foreach (EventEntry entry in series.EventEntries)
                        {
                            double time = entry.TimeValue;
                            double endTime = entry.EndTimeValue;
                            
                            if (this.WindowMinimum < endTime && this.WindowMaximum > time && !entry.IsSpan)
                            {
                                AddItemPoint(entry, series, null, time, useMoreIntelligentSearch);
                            }
                        }
                    }
                }
            }
        }
        #endregion //Points

        #region Spans

        /// <summary>
        /// Adds spans in the visible entries that are in the visible range
        /// </summary>
        private void AddItemSpans()
        {
            List<SpanInfo> topSpanInfos = new List<SpanInfo>();
            List<SpanInfo> bottomSpanInfos = new List<SpanInfo>();

            foreach (TimelineSeries series in this.Timeline.Series)
            {
                if (series.Visibility == Visibility.Visible)
                {
                    if (series.IsValidDataSource)
                    {
                        for (int j = 0; j < series.FastItemsSource.Count; j++)
                        {
                            if (series.FastDurationColumn != null)
                            {
                                double start = 0;
                                if (series.FastTimeColumn != null)
                                {
                                    start = series.FastTimeColumn[j];
                                }
                                double end = start + series.FastDurationColumn[j];
                                bool isSpan = start != end;
                                if (isSpan)
                                {
                                    SpanInfo spanInfo = new SpanInfo();
                                    spanInfo.Index = j;
                                    spanInfo.Series = series;
                                    spanInfo.Start = start;
                                    spanInfo.End = end;
                                    if (series.Position == Position.TopOrLeft)
                                    {
                                        topSpanInfos.Add(spanInfo);
                                    }
                                    else
                                    {
                                        bottomSpanInfos.Add(spanInfo);
                                    }
                                }
                            }
                        }
                    }
                    else if (series.EventEntries != null)
                    {
                        for (int j = 0; j < series.EventEntries.Count; j++)
                        {
                            EventEntry entry = series.EventEntries[j] as EventEntry;
                            if (entry.IsSpan)
                            {
                                SpanInfo spanInfo = new SpanInfo();
                                spanInfo.Series = series;
                                spanInfo.Index = j;
                                spanInfo.Start = entry.TimeValue;
                                spanInfo.End = entry.EndTimeValue;
                                if (series.Position == Position.TopOrLeft)
                                {
                                    topSpanInfos.Add(spanInfo);
                                }
                                else
                                {
                                    bottomSpanInfos.Add(spanInfo);
                                }
                            }
                        }
                    }
                }
            }

            double pixelWidth = this.ActualWidth / 6;
            double pixelInterval = (this.WindowMaximum - this.WindowMinimum) / pixelWidth;

            List<int> visibleTopSpanIndexes = GetVisibleSpanIndexes(this.WindowMinimum, this.WindowMaximum, pixelInterval, topSpanInfos);
            foreach (int index in visibleTopSpanIndexes)
            {
                SpanInfo spanInfo = topSpanInfos[index];
                if (spanInfo.Series.IsValidDataSource)
                {
                    EventEntry entry = CreateEntry(spanInfo.Series, spanInfo.Series.FastItemsSource[spanInfo.Index]);
                    this.VisibleEntries.Add(entry);
                }
                else if (spanInfo.Series.EventEntries != null)
                {
                    this.VisibleEntries.Add(spanInfo.Series.EventEntries[spanInfo.Index] as EventEntry);
                }
            }

            List<int> visibleBottomSpanIndexes = GetVisibleSpanIndexes(this.WindowMinimum, this.WindowMaximum, pixelInterval, bottomSpanInfos);
            foreach (int index in visibleBottomSpanIndexes)
            {
                SpanInfo spanInfo = bottomSpanInfos[index];
                if (spanInfo.Series.IsValidDataSource)
                {
                    EventEntry entry = CreateEntry(spanInfo.Series, spanInfo.Series.FastItemsSource[spanInfo.Index]);
                    this.VisibleEntries.Add(entry);
                }
                else if (spanInfo.Series.EventEntries != null)
                {
                    this.VisibleEntries.Add(spanInfo.Series.EventEntries[spanInfo.Index] as EventEntry);
                }
            }
        }

        #endregion //Spans

        /// <summary>
        /// Adds item point in case that the entry's time is not in the range of another points in the preview axis
        /// </summary>
        /// <param name="entry">Preview Axis Entry - may be null</param>
        /// <param name="series">Series for the current data</param>
        /// <param name="fastItem">Item - may be null</param>
        /// <param name="time">Time for the entry</param>
        /// <param name="checkForOverlapping">Indicates if there is need of more smart search of points - large amount of points</param>
        /// <returns>Returns entry object for the preview axis</returns>
        private EventEntry AddItemPoint(EventEntry entry, TimelineSeries series, object fastItem, double time, bool checkForOverlapping)
        {
            if (!checkForOverlapping || CheckIfEventPointPossible(this.PointsValues, time - PointsInterval, time))
            {
                if (entry == null)
                {
                    entry = CreateEntry(series, fastItem);
                }
                this.VisibleEntries.Add(entry);
                PointsValues.Add(time);
            }

            return entry;
        }

        /// <summary>
        /// Create preview axis entry or returns already created entry for the current item
        /// </summary>
        /// <param name="series">Series corresponding for the current item</param>
        /// <param name="fastItem">Item to create entry for - not null</param>
        /// <returns>Returns entry object for the preview axis</returns>
        private EventEntry CreateEntry(TimelineSeries series, object fastItem)
        {
            TimelineSeriesCollection allSeries = this.Timeline.Series;
            EventEntry result = allSeries.Pool.GetEntry(series, fastItem);
            if (result == null)
            {
                result = series.CreateEntry(fastItem);
            }

            allSeries.Pool.AddPreviewAxisEntry(series, fastItem, result);
            return result;
        }

        /// <summary>
        /// Checks if it has point between start and end
        /// </summary>
        /// <param name="values">Values to check if there is a point already</param>
        /// <param name="min">Edge - start</param>
        /// <param name="max">Edge - end</param>
        /// <returns>True if there is no point between the edges yet</returns>
        private static bool CheckIfEventPointPossible(List<double> values, double min, double max)
        {
            foreach (double currentValue in values)
            {
                if (currentValue > min && currentValue < max)
                {
                    return false;
                }
            }

            return true;
        }

        private static int Partition(Func<int, double> value, List<int> indices, double pivot, int begin, int end)
        {
            int l = begin;
            int r = end;

            while (l <= r)
            {
                // Move l toward right as long as we encounter items <= pivot
                while (l < r)
                {
                    if (pivot.CompareTo(value(indices[l])) < 0)
                    {
                        break;
                    }
                    l++;
                }

                // Move r toward left as long as we encounter items > pivot
                while (l < r)
                {
                    if (pivot.CompareTo(value(indices[r])) >= 0)
                    {
                        break;
                    }
                    r--;
                }

                // Swap elements and continue
                if (l < r)
                {
                    int index = indices[l];
                    indices[l] = indices[r];
                    indices[r] = index;

                    r--;
                }
                l++;
            }

            // Find the first item greater than the pivot
            for (l = begin; l <= end; l++)
            {
                if (value(indices[l]) > pivot)
                {
                    break;
                }
            }

            return l;
        }

        /// <summary>
        /// The <see cref="GetVisibleSpanIndexes(double, double, double, List&lt;SpanInfo&gt;)"/> method tries to
        /// select only the items that are large or close enough to the current window size. Selecting the right
        /// amount of items helps to avoid performance issues.
        /// </summary>
        internal static List<int> GetVisibleSpanIndexes(double windowStart, double windowEnd, double resolution, List<SpanInfo> spanIntervals)
        {
            List<int> indices = new List<int>();
            List<int> visibleIndices = new List<int>();

            Rect rect = Rect.Empty;
            for (int i = 0; i < spanIntervals.Count; i++)
            {
                if (spanIntervals[i].Start <= windowEnd && spanIntervals[i].End >= windowStart)
                {
                    indices.Add(i);
                    rect.Union(new Point(spanIntervals[i].Start, spanIntervals[i].End));
                }
            }

            if (indices.Count < MinCountForUsingPerformance)
            {
                return indices;
            }

            var queue = new PriorityQueue<PositionInfo>();
            queue.Enqueue(new PositionInfo { rect = rect, position = 0, count = indices.Count }, double.PositiveInfinity);

            while (queue.Count != 0)
            {
                PositionInfo info = queue.Dequeue();

                if (info.count == 0)
                {
                    continue;
                }

                if (info.count == 1 || info.rect.Width < resolution || info.rect.Height < resolution)
                {
                    // This item is large enough to be visible.
                    visibleIndices.Add(indices[info.position + info.count / 2]);
                }
                else
                {
                    // Recursively subdivide the block and repeat.
                    Rect rectLow, rectHigh;
                    int index;
                    if (info.rect.Width > info.rect.Height)
                    {
                        double start = info.rect.Left + 0.5 * info.rect.Width;
                        index = Partition(i => spanIntervals[i].Start, indices, start, info.position, info.position + info.count - 1);
                        rectLow = new Rect(info.rect.Left, info.rect.Top, start - info.rect.Left, info.rect.Height);
                        rectHigh = new Rect(start, info.rect.Top, info.rect.Right - start, info.rect.Height);
                    }
                    else
                    {
                        double end = info.rect.Top + 0.5 * info.rect.Height;
                        index = Partition(i => spanIntervals[i].End, indices, end, info.position, info.position + info.count - 1);
                        rectLow = new Rect(info.rect.Left, info.rect.Top, info.rect.Width, end - info.rect.Top);
                        rectHigh = new Rect(info.rect.Left, end, info.rect.Width, info.rect.Bottom - end);
                    }

                    int countLow = index - info.position;
                    int countHigh = info.count - countLow;

                    if (countLow > 0)
                    {
                        double midX = rectLow.Left + 0.5 * rectLow.Width;
                        double midY = rectLow.Top + 0.5 * rectLow.Height;
                        double priority = RectUtil.GetArea(rectLow) / MathUtil.Hypot(midX - rect.Left, midY - rect.Top);
                        queue.Enqueue(new PositionInfo { rect = rectLow, position = info.position, count = countLow }, priority);
                    }

                    if (countHigh > 0)
                    {
                        double midX = rectHigh.Left + 0.5 * rectHigh.Width;
                        double midY = rectHigh.Top + 0.5 * rectHigh.Height;
                        double priority = RectUtil.GetArea(rectHigh) / MathUtil.Hypot(midX - rect.Left, midY - rect.Top);
                        queue.Enqueue(new PositionInfo { rect = rectHigh, position = info.position + countLow, count = countHigh }, priority);
                    }
                }
            }

            return visibleIndices;
        }
    }

    internal class SpanInfo
    {
        public TimelineSeries Series;
        public int Index;
        public double Start;
        public double End;
    }

    internal class PositionInfo
    {
        public Rect rect;
        public int position;
        public int count;
    }
}
