using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Infragistics.Collections;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// The visible bands of a timescale, each with its intervals (see <see cref="TimescaleBandData"/>), as the timescale area shows them.
	/// </summary>
	internal class TimescaleData
	{
		private readonly TimescaleBase _timescale;
		private readonly TimescaleManager _manager;
		private readonly ObservableCollectionExtended<TimescaleBandData> _visibleBands;

		internal TimescaleData(TimescaleBase timescale, TimescaleManager manager)
		{
			CoreUtilities.ValidateNotNull(timescale, "timescale");
			CoreUtilities.ValidateNotNull(manager, "manager");

			_timescale = timescale;
			_manager = manager;
			_visibleBands = new ObservableCollectionExtended<TimescaleBandData>();

			timescale.VisibleBands.CollectionChanged += this.OnVisibleBandsChanged;
			this.VerifyVisibleBands();
		}

		internal TimescaleManager Manager
		{
			get { return _manager; }
		}

		internal TimescaleBase Timescale
		{
			get { return _timescale; }
		}

		internal IList<TimescaleBandData> VisibleBands
		{
			get { return _visibleBands; }
		}

		private void OnVisibleBandsChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.VerifyVisibleBands();
		}

		private void VerifyVisibleBands()
		{
			// keep the data of the bands still shown
			List<TimescaleBandData> bands = new List<TimescaleBandData>();

			foreach (TimescaleBandBase band in _timescale.VisibleBands)
				bands.Add(_visibleBands.FirstOrDefault(b => b.Band == band) ?? new TimescaleBandData(band, _manager));

			_visibleBands.ReInitialize(bands);
		}
	}
}
