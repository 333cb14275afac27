/*
 * Presents the visible bands of a TimescaleData through a TimescaleBandPanel named BandPanel in
 * the control template. The band panel is filled from two places: OnApplyTemplate, when the
 * template part appears, and the TimescaleData setter, when the data changes. Whichever runs
 * second supplies the bands. The read-only Timescale dependency property mirrors the timescale of
 * the current data.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using Infragistics.AutomationPeers;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Represents an element that displays the bands of a timescale.
	/// </summary>
	[TemplatePart(Name = PartBandPanel, Type = typeof(TimescaleBandPanel))]
	public class TimescaleHeaderPresenter : Control
	{
		#region Member Variables

		/// <summary>
		/// Records the size offered in the last MeasureOverride call, and stays Empty until the
		/// first measure.
		/// </summary>
		private Size _lastMeasureSize = Size.Empty;
		private const string PartBandPanel = "BandPanel";

		private TimescaleBandPanel _bandPanel;
        private TimescaleData _timescaleData;
		/// <summary>
		/// Records the desired size that base.MeasureOverride returned in the last measure pass.
		/// </summary>
		private Size _lastBaseDesiredSize;
        private IDateTimeCoordinateProvider _coordinateProvider;

		#endregion // Member Variables

		#region Static constructor

		static TimescaleHeaderPresenter()
		{
			// Registered read-only with a null default and no change callback, so it can only be
			// set through TimescalePropertyKey.
			TimescalePropertyKey = DependencyPropertyUtilities.RegisterReadOnly("Timescale", typeof(TimescaleBase), typeof(TimescaleHeaderPresenter), null, null);
			TimescaleProperty = TimescalePropertyKey.DependencyProperty;
		}

        #endregion // Static constructor

		#region Constructor

		/// <summary>
		/// Creates a new instance of the <see cref="TimescaleHeaderPresenter"/> class
		/// </summary>
		public TimescaleHeaderPresenter()
		{
			this.DefaultStyleKey = typeof(TimescaleHeaderPresenter);
		}

		#endregion // Constructor

		#region Base class overrides

		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new TimescaleHeaderPresenterAutomationPeer(this);
		}

		/// <summary>
		/// Measuring is left entirely to the base class, and this override only records its input
		/// and result.
		/// </summary>
		protected override Size MeasureOverride(Size availableSize)
		{
			_lastMeasureSize = availableSize;
			Size baseDesired = base.MeasureOverride(availableSize);
			_lastBaseDesiredSize = baseDesired;

			return baseDesired;
		}

		public override void OnApplyTemplate()
		{
			// The previous band panel is given null so it no longer shows these bands after the
			// template replaces it.
			if (_bandPanel != null)
			{
				_bandPanel.InitializeVisibleBands(null);
			}

			// If the template lacks the part or the part is of another type, _bandPanel becomes
			// null and later data changes are not pushed anywhere.
			_bandPanel = GetTemplateChild(PartBandPanel) as TimescaleBandPanel;

			// When the data arrives before the template, this is where the bands are first handed
			// over.
			if (_bandPanel != null && _timescaleData != null)
			{
				_bandPanel.InitializeVisibleBands(_timescaleData.VisibleBands);
			}

			base.OnApplyTemplate();
		} 

		#endregion // Base class overrides

		#region Public Properties

        #region Timescale

        private static readonly DependencyPropertyKey TimescalePropertyKey;

        /// <summary>
        /// Identifies the ReadOnly <see cref="Timescale"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TimescaleProperty;

        /// <summary>
        /// The <see cref="TimescaleBase"/> being presented by this instance.
        /// </summary>
        /// <seealso cref="TimescaleProperty"/>
        public TimescaleBase Timescale
        {
            get { return (TimescaleBase)this.GetValue(TimescaleProperty); }
            private set { this.SetValue(TimescalePropertyKey, value); }
        } 

        #endregion // Timescale

        #endregion // Public Properties

        #region Internal Properties

        internal IDateTimeCoordinateProvider CoordinateProvider { get { return _coordinateProvider; } set { _coordinateProvider = value; } }

        internal TimescaleData TimescaleData
        {
            get { return _timescaleData; }
            set
            {
                // Assigning the same instance again is ignored, so the band panel is not
                // reinitialized needlessly.
                if (value != _timescaleData)
                {
                    _timescaleData = value;

                    if (_bandPanel != null)
                    {
                        // Clearing the data hands null to the panel, the same as detaching it in
                        // OnApplyTemplate.
                        _bandPanel.InitializeVisibleBands(value != null ? value.VisibleBands : null);
                    }

                    // Keeps the public Timescale property in step with the data, and it becomes
                    // null when the data is cleared.
                    this.Timescale = value != null ? value.Timescale : null;
                }
            }
        } 

        #endregion //Internal Properties

	}
}
