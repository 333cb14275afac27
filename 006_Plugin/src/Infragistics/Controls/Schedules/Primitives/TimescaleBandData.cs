using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// A band of the timescale with the intervals of it that cover the dates the <see cref="TimescaleManager"/> shows; the intervals are
	/// worked out again when the visible dates, the anchor date, the calendar settings or the band change.
	/// </summary>
	internal class TimescaleBandData : PropertyChangeNotifierExtended
	{
		private readonly TimescaleBandBase _band;
		private readonly TimescaleManager _manager;
		private readonly TimescaleIntervalList _intervals;
		private readonly PropertyChangeListener<TimescaleBandData> _listener;

		internal TimescaleBandData(TimescaleBandBase band, TimescaleManager manager)
		{
			CoreUtilities.ValidateNotNull(band, "band");
			CoreUtilities.ValidateNotNull(manager, "manager");

			_band = band;
			_manager = manager;
			_intervals = new TimescaleIntervalList();
			_listener = new PropertyChangeListener<TimescaleBandData>(this, OnSubObjectPropertyChanged, true);

			band.AddListener(_listener, true);
			manager.AddListener(_listener, true);

			this.VerifyIntervals();
		}

		internal TimescaleBandBase Band
		{
			get { return _band; }
		}

		internal TimescaleIntervalList Intervals
		{
			get { return _intervals; }
		}

		internal TimescaleManager Manager
		{
			get { return _manager; }
		}

		private static void OnSubObjectPropertyChanged(TimescaleBandData owner, object dataItem, string property, object extraInfo)
		{
			switch (property)
			{
				case "IntervalsVersion":
				case "AnchorDate":
				case "TimescaleInfo":
				case "VisibleDateRange":
					owner.VerifyIntervals();
					break;
			}
		}

		/// <summary>
		/// Works out the intervals that cover the visible dates.
		/// </summary>
		private void VerifyIntervals()
		{
			DateRange? visible = _manager.VisibleDateRange;
			List<DateRange> intervals = new List<DateRange>();
			DateTime anchorDate = TimescaleManager.GetAnchorDate(_manager, _band);

			if (visible != null)
			{
				DateRange range = visible.Value;
				range.Normalize();

				DateRange interval = _band.GetStart(range.Start, anchorDate, _manager.TimescaleInfo);

				while (interval.Start < range.End && interval.End > interval.Start)
				{
					intervals.Add(interval);
					interval = _band.GetAdjacent(interval, true);
				}
			}

			if (anchorDate == _intervals.AnchorDate && intervals.Count == _intervals.Count && intervals.TrueForAll(i => _intervals.Contains(i)))
				return;

			_intervals.AnchorDate = anchorDate;
			_intervals.ReInitialize(intervals);
		}
	}
}
