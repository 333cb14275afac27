/*
 * Holds the timeline's series and decides, on each refresh, which events appear on the axis.
 * UpdateVisibleEntriesData rebuilds the axis's VisibleEntries in two passes over the visible
 * series. AddItemPoints picks titles for each side and thins crowded points, then AddItemSpans
 * gathers duration events and lets PreviewAxis choose which spans fit. Entries for data-bound
 * series are taken through CreateEntry and the Pool, while series with EventEntries contribute
 * their own entry objects. Timeline must be set before a refresh, and the title and point lists
 * are rebuilt on every refresh.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;

namespace Infragistics.Controls.Timelines
{
    public class TimelineSeriesCollection : ObservableCollection<TimelineSeries>
    {
        /// <summary>
        /// Series with more than this many items get point thinning in AddItemPoints; smaller
        /// series add every point in the window.
        /// </summary>
        private const int MinCountForUsingPerformance = 40;
        /// <summary>
        /// The visible window is cut into this many intervals, and a title's crowding check looks
        /// back one interval from its time.
        /// </summary>
        private const double TitleIntervalsCount = 20.0;
        /// <summary>
        /// A new title is still accepted when this many are already in its look-back interval, so
        /// up to seven can share one interval on a side.
        /// </summary>
        private const int MaxTitlesInInterval = 6;
        /// <summary>
        /// Dividing the axis width in pixels by this gives how many points fit across it, from
        /// which PointsInterval is derived.
        /// </summary>
        internal const int EventPointWidth = 8;

        public TimelineSeriesCollection()
        {
            // The pool is created once and kept across refreshes, so entries for the same series
            // and item can be handed out again.
            Pool = new Pool();
        }

        private XamTimeline _timeline;
        internal XamTimeline Timeline
        {
            get { return _timeline; }
            set { _timeline = value; }
        }

        /// <summary>
        /// Titles accepted in the last AddItemPoints pass for TopOrLeft series; BottomTitles holds
        /// those for every other position. Both lists are replaced, not cleared, on each pass.
        /// </summary>
        private List<EventEntry> _topTitles;
        internal List<EventEntry> TopTitles
        {
            get { return _topTitles; }
            set { _topTitles = value; }
        }

        private List<EventEntry> _bottomTitles;
        internal List<EventEntry> BottomTitles
        {
            get { return _bottomTitles; }
            set { _bottomTitles = value; }
        }

        /// <summary>
        /// The times of accepted titles, added in step with TopTitles and BottomTitles and read
        /// only by the crowding check.
        /// </summary>
        private List<double> _topTitlesValues;
        private List<double> TopTitlesValues
        {
            get { return _topTitlesValues; }
            set { _topTitlesValues = value; }
        }

        private List<double> _bottomTitlesValues;
        private List<double> BottomTitlesValues
        {
            get { return _bottomTitlesValues; }
            set { _bottomTitlesValues = value; }
        }

        /// <summary>
        /// The times of points added to VisibleEntries in the current pass, checked by
        /// CheckIfEventPointPossible.
        /// </summary>
        private List<double> _axisPointsValues;
        private List<double> AxisPointsValues
        {
            get { return _axisPointsValues; }
            set { _axisPointsValues = value; }
        }

        private double _titlesInterval;
        private double TitlesInterval
        {
            get { return _titlesInterval; }
            set { _titlesInterval = value; }
        }

        private double _pointsInterval;
        private double PointsInterval
        {
            get { return _pointsInterval; }
            set { _pointsInterval = value; }
        }

        private Pool _pool;
        internal Pool Pool
        {
            get { return _pool; }
            set { _pool = value; }
        }

        /// <summary>
        /// Covers only visible series. With none visible the loop never runs and the range comes
        /// back as MaxValue to MinValue, with minimum above maximum.
        /// </summary>
        public DataRange Range
        {
            get
            {
                double minValue = double.MaxValue;
                double maxValue = double.MinValue;
                foreach (TimelineSeries series in this)
                {
                    if (series.Visibility != Visibility.Visible)
                        continue;

                    {
                        double serMinValue = series.MinTimeValue;
                        double serMaxValue = series.MaxTimeValue;

                        if (minValue > serMinValue)
                        {
                            minValue = serMinValue;
                        }
                        if (maxValue < serMaxValue)
                        {
                            maxValue = serMaxValue;
                        }
                    }
                }
                return new DataRange(minValue, maxValue);
            }
        }

        /// <summary>
        /// The order matters: Pool.ClearUsedSeriesItems runs first, both passes then request
        /// entries, and Pool.RemoveUnused runs last. Points come before spans, so span entries
        /// follow point entries in VisibleEntries. With no axis or an invalid one, the method
        /// returns after the clear and leaves VisibleEntries as it was.
        /// </summary>
        internal void UpdateVisibleEntriesData()
        {
            Pool.ClearUsedSeriesItems();
            TimelineAxis axis = Timeline.Axis;
            if (axis == null || !axis.IsValid)
                return;

            axis.VisibleEntries = new List<EventEntry>();
            AddItemPoints(axis);
            AddItemSpans(axis);
            Pool.RemoveUnused();
        }

        /// <summary>
        /// Touches only series not bound to a valid data source; each of their own entries drops
        /// its title and control references.
        /// </summary>
        internal void CleanAddedEntries()
        {
            foreach (TimelineSeries series in this)
            {
                if (!series.IsValidDataSource && series.EventEntries != null)
                {
                    foreach (EventEntry entry in series.EventEntries)
                    {
                        entry.EventTitle = null;
                        entry.Control = null;
                    }
                }
            }
        }

        #region Add Items

        private void AddItemPoints(TimelineAxis axis)
        {
            TopTitles = new List<EventEntry>();
            BottomTitles = new List<EventEntry>();
            TopTitlesValues = new List<double>();
            BottomTitlesValues = new List<double>();
            AxisPointsValues = new List<double>();

            // For example, a window from 0 to 1000 on an 800-pixel axis gives TitlesInterval 50
            // and axisWidth 100, so PointsInterval is 10, the time covered by eight pixels. A zero
            // ActualWidth makes this division yield infinity.
            double range = axis.WindowMaximum - axis.WindowMinimum;
            TitlesInterval = range / TitleIntervalsCount;
            double axisWidth = axis.ActualWidth / EventPointWidth;
            PointsInterval = range / axisWidth;

            foreach (TimelineSeries series in this)
            {
                if (series.Visibility != Visibility.Visible)
                    continue;

                if (series.IsValidDataSource)
                {
                    Infragistics.FastItemsSource fs = series.FastItemsSource;
                    bool checkForOverlapping = fs.Count > MinCountForUsingPerformance;
                    for (int i = 0; i < fs.Count; i++)
                    {
                        // With no time column every item sits at 0, and with no duration column
                        // every item is a point.
                        double t = 0;
                        if (series.FastTimeColumn != null)
                        {
                            t = series.FastTimeColumn[i];
                        }
                        double endt = t;
                        if (series.FastDurationColumn != null)
                        {
                            endt = t + series.FastDurationColumn[i];
                        }
                        EventEntry entry = null;

                        // Skips only items lying wholly outside the window; a span that just
                        // overlaps it is kept.
                        if (axis.WindowMinimum > endt || axis.WindowMaximum < t)
                            continue;

                        // Any entry created for the title is passed on to AddItemPoint, so a point
                        // with both a title and a marker shares one entry object.
                        entry = AddItemTitle(entry, series, fs[i], t);
                        bool isSpan = t != endt;
                        if (!isSpan)
                        {
                            // we don't want to add itemspans as points
                            entry = AddItemPoint(entry, series, fs[i], t, checkForOverlapping);
                        }
                    }
                }
                else if (series.EventEntries != null)
                {
                    // Entries already exist here, so the return values of AddItemTitle and
                    // AddItemPoint are not needed.
                    bool checkForOverlapping = series.EventEntries.Count > MinCountForUsingPerformance;
                    foreach (EventEntry entry in series.EventEntries)
                    {
                        double t = entry.TimeValue;
                        double endt = entry.EndTimeValue;

                        if (axis.WindowMinimum > endt || axis.WindowMaximum < t)
                            continue;

                        AddItemTitle(entry, series, null, t);
                        if (!entry.IsSpan)
                        {
                            // we don't want to add itemspans as points
                            AddItemPoint(entry, series, null, t, checkForOverlapping);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Position picks the side: TopOrLeft goes to the top lists and any other value to the
        /// bottom ones. An entry is created only when the title is accepted, so a rejected title
        /// returns the entry passed in, which may be null.
        /// </summary>
        private EventEntry AddItemTitle(EventEntry entry, TimelineSeries series, object fastItem, double time)
        {
            if (series.Position == Position.TopOrLeft)
            {
                if (CheckIfTitlePossible(TopTitlesValues, time - TitlesInterval, time))
                {
                    if (entry == null)
                    {
                        entry = CreateEntry(series, fastItem);
                    }
                    TopTitles.Add(entry);
                    TopTitlesValues.Add(time);
                }
            }
            else
            {
                if (CheckIfTitlePossible(BottomTitlesValues, time - TitlesInterval, time))
                {
                    if (entry == null)
                    {
                        entry = CreateEntry(series, fastItem);
                    }
                    BottomTitles.Add(entry);
                    BottomTitlesValues.Add(time);
                }
            }
            return entry;
        }

        /// <summary>
        /// With thinning off, every point is accepted. Entries go straight into
        /// Timeline.Axis.VisibleEntries, which UpdateVisibleEntriesData has just replaced.
        /// </summary>
        private EventEntry AddItemPoint(EventEntry entry, TimelineSeries series, object fastItem, double time, bool checkForOverlapping)
        {
            if (!checkForOverlapping || CheckIfEventPointPossible(AxisPointsValues, time - PointsInterval, time))
            {
                if (entry == null)
                {
                    entry = CreateEntry(series, fastItem);
                }
                Timeline.Axis.VisibleEntries.Add(entry);
                AxisPointsValues.Add(time);
            }
            return entry;
        }

        /// <summary>
        /// Spans are not filtered by the window here; the window and a minimum interval go to
        /// PreviewAxis.GetVisibleSpanIndexes instead, with top and bottom spans judged separately.
        /// </summary>
        private void AddItemSpans(TimelineAxis axis)
        {
            List<SpanInfo> topSpans = new List<SpanInfo>();
            List<SpanInfo> bottomSpans = new List<SpanInfo>();
            foreach (TimelineSeries series in this)
            {
                if (series.Visibility != Visibility.Visible)
                    continue;

                if (series.IsValidDataSource)
                {
                    for (int i = 0; i < series.FastItemsSource.Count; i++)
                    {
                        // A data-bound item can be a span only when a duration column exists; a
                        // zero duration leaves it a point.
                        if (series.FastDurationColumn != null)
                        {
                            double t = 0;
                            if (series.FastTimeColumn != null)
                            {
                                t = series.FastTimeColumn[i];
                            }
                            double endT = t + series.FastDurationColumn[i];
                            bool isSpan = t != endT;

                            if (isSpan)
                            {
                                SpanInfo info = new SpanInfo();
                                info.Index = i;
                                info.Series = series;
                                info.Start = t;
                                info.End = endT;
                                if (series.Position == Position.TopOrLeft)
                                {
                                    topSpans.Add(info);
                                }
                                else
                                {
                                    bottomSpans.Add(info);
                                }
                            }
                        }
                    }
                }
                else if (series.EventEntries != null)
                {
                    for (int i = 0; i < series.EventEntries.Count; i++)
                    {
                        EventEntry entry = series.EventEntries[i] as EventEntry;
                        if (entry.IsSpan)
                        {
                            SpanInfo info = new SpanInfo();
                            info.Series = series;
                            info.Index = i;
                            info.Start = entry.TimeValue;
                            info.End = entry.EndTimeValue;
                            if (series.Position == Position.TopOrLeft)
                            {
                                topSpans.Add(info);
                            }
                            else
                            {
                                bottomSpans.Add(info);
                            }
                        }
                    }
                }
            }

            // For example, a window from 0 to 1000 on a 600-pixel axis gives 100 slots of six
            // pixels, so minInterval is 10 time units.
            double _axisWidth = axis.ActualWidth / 6;
            double minInterval = (axis.WindowMaximum - axis.WindowMinimum) / _axisWidth;

            // The returned indexes point into topSpans; SpanInfo.Index then leads back to the item
            // within its series.
            List<int> topVisibleSpanIndexes = PreviewAxis.GetVisibleSpanIndexes(axis.WindowMinimum, axis.WindowMaximum, minInterval, topSpans);
            foreach (int index in topVisibleSpanIndexes)
            {
                SpanInfo span = topSpans[index];
                if (span.Series.IsValidDataSource)
                {
                    // Data-bound spans get entries through CreateEntry, while series with
                    // EventEntries add their own objects.
                    EventEntry entry = CreateEntry(span.Series, span.Series.FastItemsSource[span.Index]);
                    axis.VisibleEntries.Add(entry);
                }
                else if (span.Series.EventEntries != null)
                {
                    axis.VisibleEntries.Add(span.Series.EventEntries[span.Index] as EventEntry);
                }
            }

            List<int> bottomVisibleSpanIndexes = PreviewAxis.GetVisibleSpanIndexes(axis.WindowMinimum, axis.WindowMaximum, minInterval, bottomSpans);
            foreach (int index in bottomVisibleSpanIndexes)
            {
                SpanInfo span = bottomSpans[index];
                if (span.Series.IsValidDataSource)
                {
                    EventEntry entry = CreateEntry(span.Series, span.Series.FastItemsSource[span.Index]);
                    axis.VisibleEntries.Add(entry);
                }
                else if (span.Series.EventEntries != null)
                {
                    axis.VisibleEntries.Add(span.Series.EventEntries[span.Index] as EventEntry);
                }
            }
        }

        /// <summary>
        /// Reuses the pool's entry for this series and item when there is one, otherwise asks the
        /// series to build one; either way it is then registered with the pool through
        /// AddSeriesEntry.
        /// </summary>
        private EventEntry CreateEntry(TimelineSeries series, object fastItem)
        {
            EventEntry entry = Pool.GetEntry(series, fastItem);
            if (entry == null)
            {
                entry = series.CreateEntry(fastItem);
            }
            Pool.AddSeriesEntry(series, fastItem, entry);
            return entry;
        }

        #endregion // Add Items

        #region Private Methods

        /// <summary>
        /// Counts accepted times in the closed range from min to max and fails once the count
        /// passes MaxTitlesInInterval. For example, with interval 50 and titles at 60, 70, 80, 90,
        /// 95 and 100, a new title at 100 counts six in 50 to 100 and is accepted; one more value
        /// in range would reject it.
        /// </summary>
        private static bool CheckIfTitlePossible(List<double> values, double min, double max)
        {
            int titlesPerArea = 0;
            foreach (double d in values)
            {
                if (d >= min && d <= max)
                {
                    titlesPerArea++;

                    if (titlesPerArea > MaxTitlesInInterval)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Uses an open range, so an earlier point exactly one interval back, or at the very same
        /// time, does not block the new one. For example, with interval 10, a point at 95 rejects a
        /// new point at 100, but points at 90 or 100 do not.
        /// </summary>
        private static bool CheckIfEventPointPossible(List<double> values, double min, double max)
        {
            foreach (double d in values)
            {
                if (d > min && d < max)
                {
                    return false;
                }
            }
            return true;
        }

        #endregion // Private Methods
    }
}
