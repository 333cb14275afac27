using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;


namespace Infragistics.Controls.Schedules
{

	#region TimescaleBandBase

	/// <summary>
	/// Represents a set of intervals for a particular period of time.
	/// </summary>
	/// <remarks>
	/// <para class="body">
	/// The <see cref="TimescaleBase"/> classes respresent the way in which a timeline is 
	/// divided into discrete time inervals. These intervals are categorized into <b>bands</b>, which
	/// are ordered by their preference in expanding the items in the timeline. The bands
	/// in a time scale are considered to be nested concentrically with a band near the center
	/// containing intervals which will expand more horizontally than the bands further away.
	/// The <b>TimescaleBandBase</b> class implements the sets of intervals for a particular period of the timeline.
	/// </para>
	/// <para class="body">
	/// The <b>HorizontalAlignment</b> property specifies where to to anchor the band bands at the edges
	/// of the tick mark for their intervals.
	/// </para>
	/// <seealso cref="TimescaleUnit"/>
	/// </remarks>
	public abstract class TimescaleBandBase : PropertyChangeNotifierExtended
	{
		#region Member Variables

		/// <summary>
		/// Center spreads extra space evenly on both sides of the cell.
		/// </summary>
		private HorizontalAlignment _horizontalAlignment = HorizontalAlignment.Center;

		#endregion // Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the TimescaleBandBase class.
		/// </summary>
		protected TimescaleBandBase() { } 
		#endregion // Constructor

		#region Public properties

        #region HorizontalAlignment

        /// <summary>
        /// Returns or sets the way dates in the row are aligned at the boundary of their cell.
        /// </summary>
        /// <remarks>
        /// <para class="body">Band rows may use a cell size different from the cell size
        /// in the timeline. The HorizontalAlignment property indicates what should happen if these
        /// auto-calculated bands pixel sizes are different. By default, the extra space is spread
        /// evenly on either side of the cell. Possible alignment values include
        /// Center (the default), Left and Right.
        /// </para>
        /// </remarks>
        [DefaultValue(typeof(HorizontalAlignment), "Center")]
        public HorizontalAlignment HorizontalAlignment
        {
            get
            {
                return _horizontalAlignment;
            }
            set
            {
                this.SetField(ref _horizontalAlignment, value, "HorizontalAlignment");
            }
        } 
        #endregion 
        #endregion // Public properties

        #region Internal Properties

        /// <summary>
        /// Uses one fixed reference date as both the relative and the anchor date, so estimates
        /// depend only on the band and the culture and are comparable across bands.
        /// </summary>
        internal TimeSpan CalculateEstimatedDuration(TimescaleInfo info)
        {
            // grab dates that correspond to a 'non-relative' day (i.e. a day that doesn't have any special
            // relationship and therefore enough to determine the durations of intervals for a particular
            // band.
            DateTime date = new DateTime(2012, 12, 31);
            DateRange range = this.GetStart(date, date, info);

            // Normalizing keeps End - Start non-negative.
            range.Normalize();

            return range.End.Subtract(range.Start);
        }
        #endregion // Internal Properties

        #region Protected Methods

        /// <summary>
        /// Notifies listeners that the intervals of the band have changed.
        /// </summary>
        protected internal void InvalidateIntervals()
        {
            // IntervalsVersion is the name Timescale and TimescaleBase watch for to rebuild the
            // visible bands and drop the smallest-band cache.
            this.OnPropertyChanged("IntervalsVersion");
        }

        #endregion // Protected Methods

        #region Abstract members

        /// <summary>
        /// Returns the number of units per interval.
        /// </summary>
        protected internal abstract int UnitCountResolved { get; }

        /// <summary>
        /// Returns the unit specified on the band.
        /// </summary>
        protected internal abstract TimescaleUnit UnitResolved { get; }

        /// <summary>
        /// Note: it may seem weird to have to pass the anchor date since it is constant for a particluar timeline
        /// but in the future we will allow a flexible timescale definitions such as LA weeks where the anchor will
        /// be different for every element. 
        /// </summary>
		protected internal abstract string FormatRange(DateRange range, DateTime anchorDate, TimescaleInfo info, bool isToolTip);

        /// <summary>
        /// Returns the DateRange represented the unit that includes the specified date (only the dates are considered, 
        /// not the times). The anchorDate is used to represent a reference of where granularity hierarchy
        /// begins (e.g. a timeline through 2025 uses an anchor date of 2010/1/1 the first monday in 2010
        /// will be the first day of the week). Sometimes anchorDate may not be relevant in which case
        /// anchorDate === relativeDate).
        /// </summary>
		protected internal abstract DateRange GetStart(DateTime relativeDate, DateTime anchorDate, TimescaleInfo info);

        /// <summary>
        /// Returns the DateRange that is adjacent to the specfied DateRange (in the start or end direction, 
        /// dependent upon the value of the forward param).
        /// </summary>
		protected internal abstract DateRange GetAdjacent(DateRange previous, bool forward);

        #endregion // Abstract members

        #region IntervalDurationComarer

        internal class IntervalDurationComparer : IComparer<TimescaleBandBase>
		{
			/// <summary>
			/// Each band's duration is computed once per comparer and reused for every comparison
			/// in a sort.
			/// </summary>
			Dictionary<TimescaleBandBase, TimeSpan> _intervalDurations;
			TimescaleInfo _info;

			internal IntervalDurationComparer(TimescaleInfo info)
			{
				CoreUtilities.ValidateNotNull(info);

				_info = info;
				_intervalDurations = new Dictionary<TimescaleBandBase, TimeSpan>();
			}

			private TimeSpan GetDuration(TimescaleBandBase band)
			{
				TimeSpan duration;

				if (!_intervalDurations.TryGetValue(band, out duration))
				{
					_intervalDurations[band] = duration = band.CalculateEstimatedDuration(_info);
				}

				return duration;
			}

			#region IComparer<TimescaleBandBase> Members
			int IComparer<TimescaleBandBase>.Compare(TimescaleBandBase x, TimescaleBandBase y)
			{
				// Null bands sort ahead of all non-null bands.
				if (x == null)
					return y == null ? 0 : -1;
				if (y == null)
					return 1;

				// The arguments are swapped to sort descending: a one-day band sorts before a
				// one-hour band. Equal durations return 0.
				return GetDuration(y).CompareTo(GetDuration(x));
			}
			#endregion
		}
		#endregion
	}


    #endregion //TimescaleBandBase
}
