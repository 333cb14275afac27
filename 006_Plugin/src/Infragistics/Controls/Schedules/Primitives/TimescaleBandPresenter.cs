using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using Infragistics.Collections;
using Infragistics.Controls;
using Infragistics.AutomationPeers;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Represents a single band within the timescale headers.
	/// </summary>
	[TemplatePart(Name = PartIntervalPanel, Type = typeof(TimescaleIntervalPanel))]
	public class TimescaleBandPresenter : Control
	{
		#region Private Members

		private const string PartIntervalPanel = "IntervalPanel";
		private TimescaleIntervalPanel _intervalPanel;
		#endregion // Private Members

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="TimescaleBandPresenter"/> class.
		/// </summary>
		public TimescaleBandPresenter()
		{
			this.DefaultStyleKey = typeof(TimescaleBandPresenter);

			// Starts empty so Intervals is never null. BandData swaps this collection's source and
			// never replaces the instance.
			_intervals = new ReadOnlyNotifyCollection<DateRange>(new DateRange[0]);
		}

		#endregion // Constructor

		#region Base class overrides

		/// <summary>
		/// Returns a <see cref="AutomationPeer"/> for use by the Silverlight automation infrastructure.
		/// </summary>
		/// <returns>A <see cref="AutomationPeer"/> object for the <see cref="TimescaleBandPresenter"/>.</returns>
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new AutomationPeers.TimescaleBandPresenterAutomationPeer(this);
		}

		/// <summary>
		/// Invoked when application code or an internal process (such as a rebuilding layout pass) calls <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
		/// </summary>
		public override void OnApplyTemplate()
		{
			TimescaleIntervalPanel oldPanel = _intervalPanel;

			_intervalPanel = this.GetTemplateChild(PartIntervalPanel) as TimescaleIntervalPanel;

			// Re-applying the same template part does nothing, so the panel keeps its state.
			if (oldPanel != _intervalPanel)
				this.OnIntervalPanelChanged(oldPanel, _intervalPanel);

			base.OnApplyTemplate();
		}

		#endregion // Base class overrides

		#region Public Properties

		#region BandPropertyKey

		private static readonly DependencyPropertyKey BandPropertyKey = DependencyPropertyUtilities.RegisterReadOnly(
			"Band",
			typeof(TimescaleBandBase),
			typeof(TimescaleBandPresenter),
			null,
			null);

		/// <summary>
		/// Identifies the <see cref="TimescaleBandPresenter.Band"/> read-only dependency property
		/// </summary>
		/// <seealso cref="TimescaleBandPresenter.Band"/>
		public static readonly DependencyProperty BandProperty = BandPropertyKey.DependencyProperty;

		/// <summary>
		/// Gets the band associated with the presenter.
		/// </summary>
		/// <seealso cref="TimescaleBandPresenter.BandProperty"/>
		public TimescaleBandBase Band
		{
			get
			{
				return (TimescaleBandBase)this.GetValue(BandProperty);
			}
			private set
			{
				this.SetValue(BandPropertyKey, value);
			}
		}

		#endregion // BandPropertyKey

		#region Intervals

		private ReadOnlyNotifyCollection<DateRange> _intervals;

		/// <summary>
		/// Gets the collection of <see cref="DateRange"/> that decrribe the associated interval boundaries.
		/// </summary>
		public ReadOnlyNotifyCollection<DateRange> Intervals
		{
			get { return _intervals; }
		}
		#endregion Intervals

		#endregion // Public Properties

		#region Internal Properties

		#region BandData

		private TimescaleBandData _bandData;

		internal TimescaleBandData BandData
		{
			get
			{
				return _bandData;
			}
			set
			{
				if (value != _bandData)
				{
					// if the value is being set to null we still want to reset the shared collection 
					// that vends the intervals but we don't want to change the instance on the presenter
					// because we can only have one sharing the collection at a time.
					_bandData = value;

					// Before the template is applied there is no panel. OnIntervalPanelChanged
					// passes BandData to it once one appears.
					if (_intervalPanel != null)
						_intervalPanel.BandData = value;

					// With null BandData the shared collection is emptied, but Intervals stays the
					// same object.
					this.Intervals.SetSourceCollection(value != null ? value.Intervals : new DateRange[0]);
					// Band always follows BandData, and is null when BandData is null.
					this.Band = value != null ? value.Band : null; 
				}
			}
		}

		#endregion // BandData

		#endregion Internal Properties

		#region Private Methods

		private void OnIntervalPanelChanged(TimescaleIntervalPanel oldPanel, TimescaleIntervalPanel newPanel)
		{
			if (oldPanel != null)
			{
				// A panel leaving the template is detached from this band's coordinates and data.
				oldPanel.CoordinateProvider = null;
				oldPanel.BandData = null;
			}

			if (newPanel != null)
			{
				// When no header ancestor is found, the new panel's CoordinateProvider is left as
				// it is.
				var header = this.GetVisualAncestor<TimescaleHeaderPresenter>();

				if (header != null)
				{
					// give the panel the current values since this element may have been repositioned
					newPanel.CoordinateProvider = header.CoordinateProvider;
				}

				// Covers BandData set before the template was applied.
				newPanel.BandData = this.BandData;
			}
		}

		#endregion // Private Methods
	}
}
