using System;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// What a <see cref="TimescaleIntervalPresenter"/> shows: the interval of a band and its formatted text and tool tip.
	/// </summary>
	public class TimescaleIntervalInfo : PropertyChangeNotifier
	{
		private readonly TimescaleIntervalPresenter _presenter;
		private TimescaleBandBase _band;
		private DateRange _interval;
		private DateTime _anchorDate;
		private TimescaleInfo _timescaleInfo;
		private bool _isDirty;
		private string _text;
		private string _toolTipText;

		internal TimescaleIntervalInfo(TimescaleIntervalPresenter presenter)
		{
			_presenter = presenter;
		}

		/// <summary>
		/// Returns the date the intervals of several units are counted from.
		/// </summary>
		public DateTime AnchorDate
		{
			get { return _anchorDate; }
		}

		/// <summary>
		/// Returns the band the interval belongs to.
		/// </summary>
		public TimescaleBandBase Band
		{
			get { return _band; }
		}

		/// <summary>
		/// Returns the interval.
		/// </summary>
		public DateRange Interval
		{
			get { return _interval; }
		}

		/// <summary>
		/// Returns the text shown for the interval.
		/// </summary>
		public string Text
		{
			get
			{
				this.ProcessPendingChanges();
				return _text;
			}
		}

		/// <summary>
		/// Returns the tool tip of the interval.
		/// </summary>
		public string ToolTipText
		{
			get
			{
				this.ProcessPendingChanges();
				return _toolTipText;
			}
		}

		/// <summary>
		/// Makes the info show another interval (the texts are formatted when next needed).
		/// </summary>
		internal void Initialize(TimescaleBandBase band, DateRange interval, DateTime anchorDate, TimescaleInfo timescaleInfo)
		{
			if (band == _band && interval == _interval && anchorDate == _anchorDate && timescaleInfo == _timescaleInfo)
				return;

			_band = band;
			_interval = interval;
			_anchorDate = anchorDate;
			_timescaleInfo = timescaleInfo;
			_isDirty = true;

			if (_presenter != null)
				_presenter.InvalidateMeasure();
		}

		/// <summary>
		/// Formats the texts of a changed interval.
		/// </summary>
		internal void ProcessPendingChanges()
		{
			if (!_isDirty)
				return;

			_isDirty = false;

			string text = _band != null ? _band.FormatRange(_interval, _anchorDate, _timescaleInfo, false) : null;
			string toolTipText = _band != null ? _band.FormatRange(_interval, _anchorDate, _timescaleInfo, true) : null;

			if (text != _text)
			{
				_text = text;
				this.OnPropertyChanged("Text");
			}

			if (toolTipText != _toolTipText)
			{
				_toolTipText = toolTipText;
				this.OnPropertyChanged("ToolTipText");
			}

			this.OnPropertyChanged("Interval");
		}
	}
}
