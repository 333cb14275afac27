/*
 * Base for timescale configurations. It holds a zoom Scale and exposes the sorted visible bands
 * that a subclass supplies, wrapped once in a read-only notifying collection. It also caches the
 * visible band whose estimated interval duration is smallest. That cache is dropped whenever a
 * band raises IntervalsVersion or the visible-band collection reports a change, and it is rebuilt
 * on the next access.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Collections;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// A base class for classes that provide configuration for a group of <see cref="TimescaleBandBase">TimescaleBands</see>.
	/// </summary>
	public abstract class TimescaleBase : PropertyChangeNotifierExtended
	{
        #region Member Variables

        /// <summary>
        /// Created on the first read of VisibleBands, never in the constructor.
        /// </summary>
        private ReadOnlyNotifyCollection<TimescaleBandBase> _visibleBands;
        /// <summary>
        /// Always stays within 25 to 1000 inclusive, which the Scale setter enforces.
        /// </summary>
        private int _scale = 100;
		/// <summary>
		/// A null value means the smallest band must be recomputed. The band itself is held weakly.
		/// </summary>
		private WeakReference _smallestIntervalBand;
        #endregion // Member Variables

        #region Constructor

		/// <summary>
		/// Initializes a new instance of the TimescaleBase class.
		/// </summary>
		protected TimescaleBase() { } 
        #endregion // Constructor


        #region Base class overrides

        /// <summary>
        /// Only IntervalsVersion from a band invalidates the cache, and other band property changes
        /// leave it intact. Every notification from the visible-band collection invalidates it.
        /// Notifications are always forwarded to the base class afterwards.
        /// </summary>
        internal override void OnSubObjectPropertyChanged(object sender, string property, object extraInfo )
        {
            if (sender is TimescaleBandBase)
            {
                switch (property)
                {
                    case "IntervalsVersion":
                        _smallestIntervalBand = null;
                        break;
                }
            }
            else if (sender == _visibleBands)
            {
                _smallestIntervalBand = null;
            }

            base.OnSubObjectPropertyChanged(sender, property, extraInfo);
        }
        #endregion // Base class overrides 

		#region Public properties

        #region Scale
        /// <summary>
        /// Returns or sets the scale to use for the timeline.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <i>value</i> is less than 25 or greater than 1000.
        /// </exception>
        /// <remarks>
        /// <para class="body">
        /// The default value is 100.
        /// </para>
        /// </remarks>
        [DefaultValue(100)]
        public int Scale
        {
            get { return _scale; }
            set
            {
                // For example, 24 and 1001 throw, while 25 and 1000 are accepted.
                if (value < 25 || value > 1000)
                    throw new ArgumentOutOfRangeException(Project.GetString("LE_InvalidTimescaleScale"));
                this.SetField(ref _scale, value, "Scale");
            }
        } 
        #endregion 

        #region VisibleBands

        /// <summary>
        /// Returns a collection of the visible <see cref="TimescaleBand">TimescaleBands</see>.
        /// </summary>
        [Browsable(false)]
        public ReadOnlyNotifyCollection<TimescaleBandBase> VisibleBands
        {
            get
            {
                // The abstract VisibleBandsSource is read only once here, so the subclass must
                // have its source collection ready by the first access. The helper receives the
                // field by ref together with this instance.
                if (null == _visibleBands)
                {
                    var sourceCollection = this.VisibleBandsSource;
                    ScheduleUtilities.ManageListenerHelper(ref _visibleBands, new ItemNotificationCollection<TimescaleBandBase>(sourceCollection), this);
                }

                return _visibleBands;
            }
        }   
        #endregion 
        #endregion // Public properties

        #region Internal Properties

        /// <summary>
        /// Finds the visible band whose interval has the smallest estimated duration under the
        /// current culture. For example, with bands estimating one day and one hour, the one-hour
        /// band is chosen. The strict less-than means that on a tie the earlier band in
        /// VisibleBands wins.
        /// </summary>
        internal TimescaleBandBase SmallestIntervalBand
        {
            get
            {
                if (null == _smallestIntervalBand)
                {
                    TimescaleBandBase smallestIntervalBand = null;
                    TimeSpan smallestUnitDuration = TimeSpan.Zero;
					// The estimate always uses the current culture's timescale info, whatever
					// culture the timeline itself displays.
					TimescaleInfo info = TimescaleInfo.CurrentCulture;

					foreach (TimescaleBandBase band in this.VisibleBands)
                    {
                        TimeSpan unitDuration = band.CalculateEstimatedDuration(info);

                        if (smallestIntervalBand == null || unitDuration < smallestUnitDuration)
                        {
                            smallestUnitDuration = unitDuration;
                            smallestIntervalBand = band;
                        }
                    }

                    // With no visible bands the field stays null, so the scan repeats on every
                    // access until bands exist.
                    _smallestIntervalBand = smallestIntervalBand == null ? null : new WeakReference(smallestIntervalBand);
                }

                // If the cached band has been collected, null is returned and the field stays set
                // until the next invalidation clears it.
                return CoreUtilities.GetWeakReferenceTargetSafe(_smallestIntervalBand) as TimescaleBandBase;
            }
        } 
        #endregion // Internal Properties

        #region Abstract members

        /// <summary>
        /// Returns the sorted collection of visible bands.
        /// </summary>
        protected abstract IList<TimescaleBandBase> VisibleBandsSource { get; } 

        #endregion // Abstract members
	}
}
