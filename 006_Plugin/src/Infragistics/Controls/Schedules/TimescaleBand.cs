using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Controls.Schedules.Primitives;
using System.Globalization;

namespace Infragistics.Controls.Schedules
{
    /// <summary>
    /// A class which represents a collection of intervals.
    /// </summary>
    /// <remarks>
    /// <para class="body">
    /// The <see cref="Timescale"/> classes define the intervals that are used by the timeline. 
    /// They do this by having <b>Bands</b>, which categorize intervals to achieve optimal balance 
    /// between the interval's content and the space available to display it.
    /// The callendar's bands in a timescale are considered to be nested concentrically with a band near the center
    /// containing intervals which will expand more horizontally than the bands further away.
    /// </para>
    /// <para class="body">
    /// Intervals are every unit of time present in the timescale. For example if you have a month interval 
    /// for your timescale, each interval could contain a month from January till December in the 
    /// specified timeline width.
    /// </para>
    /// </remarks>
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class TimescaleBand : TimescaleBandBase
    {
        #region Member Variables

        /// <summary>
        /// By default a band covers one day per interval and is visible.
        /// </summary>
        private TimescaleUnit _unit = TimescaleUnit.Days;
        private int _unitCount = 1;
        private bool _isVisible = true;

		/// <summary>
		/// These three are lazy caches. OnSubObjectPropertyChanged clears them when the properties
		/// they depend on change.
		/// </summary>
		private TimescaleUnitCalculator _unitHelper;
		private TimescaleUnitFormatter _displayFormatter;
		private TimescaleUnitFormatter _toolTipFormatter;

		private string _displayFormat;
		private string _toolTipFormat;
        #endregion // Member Variables

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TimescaleBand"/> class.
        /// </summary>
        public TimescaleBand()
        {
        }
        #endregion // Constructor

        #region Base class overrides

		#region FormatRange

		/// <summary>
		/// Used to format the display of the range.
		/// </summary>
		protected internal override string FormatRange(DateRange range, DateTime anchorDate, TimescaleInfo info, bool isToolTip)
		{
			var helper = this.GetHelper(info);
			var formatter = this.GetFormatter(isToolTip);
			if (formatter == null)
				return null;

			range.Normalize();
			// Only tooltips show a range, and only for a non-empty range. Display text always
			// shows just the start.
			var formatRange = range.IsEmpty ? false : isToolTip;
			var startString = formatter.Format(range.Start, info, anchorDate, false);
			var endString = startString;

			if (formatRange)
			{
				endString = formatter.Format(ScheduleUtilities.GetNonInclusiveEnd(range.End), info, anchorDate, true);

				// If both ends format alike, for example a one-day range under a day-only format,
				// only the start is shown.
				if (endString == startString)
					formatRange = false;
			}

			// The resource string receives the start and end text as its two arguments.
			return formatRange ? Project.GetString("Timescale_Format_Range", startString, endString) : startString;
		}

		#endregion // FormatRange

		#region GetStart

		/// <summary>
		/// Used to find the <see cref="DateRange"/> the specified date belongs to.
		/// </summary>
		protected internal override DateRange GetStart(DateTime relativeDate, DateTime anchorDate, TimescaleInfo info)
		{
			// info may be null; a new helper then uses the current culture.
			var helper = this.GetHelper(info);

			TimeSpan offset;
			DateTime unitStart = helper.GetUnitStart(relativeDate, anchorDate, out offset);

			DateTime end = helper.AddUnits(unitStart, true);

			// We need to account for the relative start. For example, two hours from 3:30 would be
			// from 3:30-5:30 and that should be used for the .End.
			//
			if (offset.Ticks != 0)
				end = end.Subtract(offset);

			return new DateRange(unitStart, end);
		}

		#endregion // GetStart

		#region GetAdjacent

		/// <summary>
		/// Used to find the interval before/after the previous interval.
		/// </summary>
		protected internal override DateRange GetAdjacent(DateRange previous, bool forward)
		{
			// With null info, a cached helper keeps its last calendar settings. A new helper uses
			// the current culture.
			var helper = this.GetHelper(null);

			// start immediately after the end of the previous interval
			DateTime startDate = forward ? previous.End : previous.Start;

			// Forward, the range runs from previous.End onward. Backward, it is built from
			// previous.Start toward an earlier date, which is why only that direction normalizes.
			DateTime endDate = helper.AddUnits(startDate, forward);

			var adjacent = new DateRange(startDate, endDate);

			if (!forward)
				adjacent.Normalize();

			return adjacent;
		}

		#endregion // GetAdjacent

		#region OnSubObjectPropertyChanged

		/// <summary>
		/// Reacts only to this band's own property changes. All changes still reach the base class.
		/// </summary>
		internal override void OnSubObjectPropertyChanged(object sender, string property, object extraInfo)
		{
			if (sender == this)
			{
				switch (property)
				{
					case "Unit":
					case "UnitCount":
						// Only clear the formatters if the format is empty.
						//
						if (property == "Unit")
						{
							// Default format strings are chosen per Unit, while explicit formats
							// ignore the unit, so only formatters built from a default are
							// dropped. UnitCount never affects the format string.
							if (string.IsNullOrEmpty(_displayFormat))
								_displayFormatter = null;
							if (string.IsNullOrEmpty(_toolTipFormat))
								_toolTipFormatter = null;
						}

						// The helper is rebuilt lazily. Intervals are invalidated so Timescale
						// re-sorts its visible bands.
						_unitHelper = null;
						this.InvalidateIntervals();
						break;
					// Display text changes the interval content, so intervals are invalidated.
					// ToolTipFormat only drops its cached formatter.
					case "DisplayFormat":
						_displayFormatter = null;
						this.InvalidateIntervals();
						break;
					case "ToolTipFormat":
						_toolTipFormatter = null;
						break;
					default:
						break;
				}
			}

			base.OnSubObjectPropertyChanged(sender, property, extraInfo);
		}
		#endregion // OnSubObjectPropertyChanged

		#region ToString

		/// <summary>
		/// Returns a string where each instance will return a string that is unique for the particular unit configuration.
		/// </summary>
        public override string ToString()
        {
            // A two-hour band gives "[2] Hours".
            return string.Format("[{0}] {1}", UnitCount, Unit);
        }
		#endregion // ToString

        #endregion // Base class overrides

        #region Abstract Overrides

		#region UnitCountResolved
		/// <summary>
		/// Returns the <see cref="UnitCount" />
		/// </summary>
		protected internal override int UnitCountResolved
		{
			get
			{
				return this.UnitCount;
			}
		}
		#endregion // UnitCountResolved

		#region UnitResolved
		/// <summary>
		/// Returns the <see cref="Unit" />
		/// </summary>
		protected internal override TimescaleUnit UnitResolved
		{
			get
			{
				return this.Unit;
			}
		}
		#endregion // UnitResolved

		#endregion // Abstract Overrides

		#region Public Properties

        #region DisplayFormat

        /// <summary>
        /// Returns or sets the format to use for the item content.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// The format specified here is based upon the <see cref="DateTimeFormatInfo"/> of the current 
        /// culture. If the default format is left null, the timeline will determine the appropriate
        /// format to use based upon the <see cref="TimescaleUnit"/> of the band.
        /// </para>
        /// </remarks>
        public string DisplayFormat
        {
            get { return _displayFormat; }
            set
            {
                this.SetField(ref _displayFormat, value, "DisplayFormat");
            }
        } 
        #endregion 

        #region IsVisible
        /// <summary>
        /// Returns/sets whether the timeline band is visible.
        /// </summary>
        [DefaultValue(true)]
        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                this.SetField(ref _isVisible, value, "IsVisible");
            }
        } 
        #endregion 

        #region ToolTipFormat

        /// <summary>
        /// Gets or sets the format of intervals.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// The format specified here is based upon the <see cref="DateTimeFormatInfo"/> of the current 
        /// culture. If the default format is left null, the timeline will determine the appropriate
        /// format to use based upon the <see cref="TimescaleUnit"/> of the band.
        /// </para>
        /// </remarks>
        public string ToolTipFormat
        {
            get
            {
                return _toolTipFormat;
            }
            set
            {
                this.SetField(ref _toolTipFormat, value, "ToolTipFormat");
            }
        }

        #endregion // ToolTipFormat 

        #region Unit

        /// <summary>
        /// The categorization of timeline intervals.
        /// </summary>
        /// <remarks>
        /// <para class="body">This defines a unit of time for a band. In combination with the <see cref="UnitCount"/>
        /// property, a band can categorize the timeline by specifying it categorizes timeline intervals into 
        /// 3 hour periods or 6 day periods. </para>
        /// </remarks>
        /// <seealso cref="UnitCount"/>
        [DefaultValue(typeof(TimescaleUnit), "Days")]
        public TimescaleUnit Unit
        {
            get { return _unit; }
            set
            {
                if (this.SetField(ref _unit, value, "Unit"))
                {
                    // UnitResolved is raised only when Unit actually changed. UnitCount does the
                    // same at 972.
                    this.OnPropertyChanged("UnitResolved");
                }
            }
        } 
        #endregion 

        #region UnitCount
        /// <summary>
        /// The amount in units the band contains.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">
        ///    <i>value</i> is less than 1.
        /// </exception>
        /// <seealso cref="Unit"/>
        [DefaultValue(1)]
        public int UnitCount
        {
            get { return _unitCount; }
            set
            {
                // Zero or negative throws before anything is assigned, so UnitCount is always at
                // least 1.
                if (value <= 0)
                    throw new ArgumentOutOfRangeException();

                if (this.SetField(ref _unitCount, value, "UnitCount"))
                {
                    this.OnPropertyChanged("UnitCountResolved");
                }
            }
        } 
        #endregion // UnitCount
        #endregion // Public Properties

        #region Internal Properties

        private string DebuggerDisplay
        {
            get
            {
                return string.Format("TimescaleBand: {0} {1}", _unitCount, _unit);
            }
        } 
        #endregion // Internal Properties

		#region Private/Internal Methods

		private TimescaleUnitCalculator CreateHelper(TimescaleInfo info)
		{
			if (info == null)
				info = TimescaleInfo.CurrentCulture;

			return new TimescaleUnitCalculator(_unit, _unitCount, info.Calendar, info.DateTimeFormat);
		}

		private TimescaleUnitFormatter GetFormatter(bool isToolTip)
		{
			var formatter = isToolTip ? _toolTipFormatter : _displayFormatter;

			if (formatter == null)
			{
				string format = isToolTip ? _toolTipFormat : _displayFormat;

				if (string.IsNullOrEmpty(format))
				{
					// A Days band's display text uses the resource
					// "Timescale_DefaultFormat_Days_Display".
					string descriptor = string.Format("Timescale_DefaultFormat_{0}_{1}", _unit, isToolTip ? "ToolTip" : "Display");
					format = Project.GetString(descriptor);
				}

				// An empty string counts the same as null and falls back to the default format.
				formatter = new TimescaleUnitFormatter(format);

				// make sure we have cached the correct formatter
				if (isToolTip)
					_toolTipFormatter = formatter;
				else
					_displayFormatter = formatter;
			}

			return formatter;
		}

		private TimescaleUnitCalculator GetHelper(TimescaleInfo info)
		{
			// The unit and count are reapplied on every call, so a cached helper never uses a
			// stale unit. Calendar settings change only when info is passed.
			if (_unitHelper == null)
				_unitHelper = this.CreateHelper(info);
			else if (info != null)
				_unitHelper.Initialize(info.Calendar, info.DateTimeFormat, info.FirstDayOfWeek, info.WeekRule);

			_unitHelper.Initialize(_unit, _unitCount);

			return _unitHelper;
		}
		#endregion //Private/Internal Methods
	}
} // Infragistics.Controls.Schedules
