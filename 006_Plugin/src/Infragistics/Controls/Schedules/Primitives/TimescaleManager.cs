using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Infragistics.Controls.Primitives;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Keeps the dates a timescale area shows: the timescale, its calendar settings and anchor date, and the visible range, which follows
	/// the horizontal scroll position (in pixels) over a scroll range that covers the <see cref="MinimumRange"/> (the project) and a view beyond it.
	/// </summary>
	internal class TimescaleManager : PropertyChangeNotifierExtended
	{
		#region Member Variables

		private TimescaleBase _timescale;
		private TimescaleInfo _timescaleInfo;
		private DateTime _anchorDate = DateTime.Today;
		private DateRange? _minimumRange;
		private DateRange? _visibleDateRange;
		private readonly List<DateRange> _visibleRanges = new List<DateRange>();
		private readonly ScrollInfo _scrollInfo;
		private double _availableExtent;
		private double _ticksPerPixel;
		private DateTime _scrollOrigin = DateTime.Today;
		private bool _isUpdatingScrollInfo;

		#endregion // Member Variables

		#region Constructor

		internal TimescaleManager()
		{
			_scrollInfo = new ScrollInfo();
			_scrollInfo.ScrollInfoChanged += this.OnScrollInfoChanged;
		}

		#endregion // Constructor

		#region Properties

		/// <summary>
		/// Returns or sets the date the intervals of several units are counted from (the project start or finish).
		/// </summary>
		internal DateTime AnchorDate
		{
			get { return _anchorDate; }
			set
			{
				if (value != _anchorDate)
				{
					_anchorDate = value;
					this.OnPropertyChanged("AnchorDate");
				}
			}
		}

		/// <summary>
		/// Returns or sets the dates the scroll range must cover (the project's).
		/// </summary>
		internal DateRange? MinimumRange
		{
			get { return _minimumRange; }
			set
			{
				if (value != _minimumRange)
				{
					_minimumRange = value;
					this.VerifyScrollRange();
				}
			}
		}

		/// <summary>
		/// Returns the horizontal scroll range and position, in pixels.
		/// </summary>
		internal ScrollInfo ScrollInfo
		{
			get { return _scrollInfo; }
		}

		internal TimescaleBase Timescale
		{
			get { return _timescale; }
			set
			{
				if (value != _timescale)
				{
					_timescale = value;
					this.OnPropertyChanged("Timescale");
				}
			}
		}

		/// <summary>
		/// Returns or sets the calendar settings (null: the current culture's).
		/// </summary>
		internal TimescaleInfo TimescaleInfo
		{
			get { return _timescaleInfo ?? (_timescaleInfo = TimescaleInfo.CurrentCulture); }
			set
			{
				if (value != _timescaleInfo)
				{
					_timescaleInfo = value;
					this.OnPropertyChanged("TimescaleInfo");
				}
			}
		}

		/// <summary>
		/// Returns the dates visible in the area (null before the area was measured).
		/// </summary>
		internal DateRange? VisibleDateRange
		{
			get { return _visibleDateRange; }
		}

		/// <summary>
		/// Returns the visible ranges: the first one starts at the left edge of the area (none before the area was measured).
		/// </summary>
		internal IList<DateRange> VisibleRanges
		{
			get { return _visibleRanges; }
		}

		#endregion // Properties

		#region Methods

		/// <summary>
		/// Returns the date the intervals of the band are counted from.
		/// </summary>
		internal static DateTime GetAnchorDate(TimescaleManager manager, TimescaleBandBase band)
		{
			return manager != null ? manager.AnchorDate : DateTime.Today;
		}

		/// <summary>
		/// Returns the interval of the smallest visible band the (local) date falls in, or null without a timescale.
		/// </summary>
		internal DateRange? GetSmallestRange(DateTime date)
		{
			TimescaleBandBase band = _timescale != null ? _timescale.SmallestIntervalBand : null;

			if (band == null)
				return null;

			DateRange range = band.GetStart(date, GetAnchorDate(this, band), this.TimescaleInfo);
			range.Normalize();
			return range;
		}

		/// <summary>
		/// Takes the width of the area and the time a pixel stands for, and works out the visible dates.
		/// </summary>
		internal void InitializeExtents(double availableExtent, double ticksPerPixel)
		{
			if (double.IsInfinity(availableExtent) || double.IsNaN(availableExtent))
				availableExtent = 0;

			if (availableExtent == _availableExtent && ticksPerPixel == _ticksPerPixel && _visibleDateRange != null)
				return;

			// keep the visible start when the scale changes
			DateTime? visibleStart = _visibleDateRange != null ? _visibleDateRange.Value.Start : (DateTime?)null;

			_availableExtent = availableExtent;
			_ticksPerPixel = ticksPerPixel > 0 ? ticksPerPixel : TimeSpan.TicksPerHour;

			if (visibleStart == null && _minimumRange != null)
				visibleStart = _minimumRange.Value.Start;

			if (visibleStart != null)
				_scrollOrigin = visibleStart.Value.AddTicks(-(long)(_scrollInfo.Offset * _ticksPerPixel));

			this.VerifyScrollRange();
			this.VerifyVisibleDateRange();
		}

		/// <summary>
		/// Scrolls so that the (local) date is at the left edge of the area, or at its right edge.
		/// </summary>
		internal void ScrollTo(DateTime? date, bool alignToStart)
		{
			if (date == null || _ticksPerPixel <= 0)
				return;

			DateTime start = alignToStart ? date.Value : date.Value.AddTicks(-(long)(_availableExtent * _ticksPerPixel));
			double offset = (start - _scrollOrigin).Ticks / _ticksPerPixel;

			this.VerifyScrollRange(offset);
			_scrollInfo.Offset = offset;
		}

		/// <summary>
		/// Shows the range from its start (null: nothing is changed).
		/// </summary>
		internal void SetVisibleDateRange(DateRange? range)
		{
			if (range != null && range != _visibleDateRange)
				this.ScrollTo(range.Value.Start, true);
		}

		/// <summary>
		/// Makes the scroll range cover the minimum range, a view before and after it, and the current position.
		/// </summary>
		internal void VerifyScrollRange()
		{
			this.VerifyScrollRange(_scrollInfo.Offset);
		}

		private void VerifyScrollRange(double offset)
		{
			if (_ticksPerPixel <= 0 || _isUpdatingScrollInfo)
				return;

			double minimum = Math.Min(offset, 0);
			double maximum = Math.Max(offset, 0);

			if (_minimumRange != null)
			{
				DateRange range = _minimumRange.Value;
				range.Normalize();

				minimum = Math.Min(minimum, (range.Start - _scrollOrigin).Ticks / _ticksPerPixel - _availableExtent);
				maximum = Math.Max(maximum, (range.End - _scrollOrigin).Ticks / _ticksPerPixel);
			}

			_isUpdatingScrollInfo = true;

			try
			{
				_scrollInfo.SmallChange = Math.Max(1, _availableExtent / 10);
				_scrollInfo.LargeChange = Math.Max(1, _availableExtent);
				_scrollInfo.Initialize(minimum, maximum, _availableExtent, offset);
			}
			finally
			{
				_isUpdatingScrollInfo = false;
			}

			this.VerifyVisibleDateRange();
		}

		private void OnScrollInfoChanged(object sender, EventArgs e)
		{
			if (!_isUpdatingScrollInfo)
				this.VerifyVisibleDateRange();
		}

		private void VerifyVisibleDateRange()
		{
			if (_ticksPerPixel <= 0)
				return;

			DateTime start = _scrollOrigin.AddTicks((long)(_scrollInfo.Offset * _ticksPerPixel));
			DateRange visible = new DateRange(start, start.AddTicks((long)(_availableExtent * _ticksPerPixel)));

			if (visible == _visibleDateRange)
				return;

			_visibleDateRange = visible;
			_visibleRanges.Clear();
			_visibleRanges.Add(visible);

			this.OnPropertyChanged("VisibleDateRange");
		}

		#endregion // Methods
	}
}
