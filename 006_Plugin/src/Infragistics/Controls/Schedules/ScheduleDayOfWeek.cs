using System;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// The settings of a day of the week.
	/// </summary>
	public class ScheduleDayOfWeek : PropertyChangeNotifierExtended
	{
		private DayOfWeek _dayOfWeek;
		private DaySettings _daySettings;

		/// <summary>
		/// Returns or sets the day of the week.
		/// </summary>
		public DayOfWeek DayOfWeek
		{
			get { return _dayOfWeek; }
			set { this.SetField(ref _dayOfWeek, value, "DayOfWeek"); }
		}

		/// <summary>
		/// Returns or sets whether the day is worked and its working hours.
		/// </summary>
		public DaySettings DaySettings
		{
			get { return _daySettings; }
			set
			{
				if (value != _daySettings)
				{
					ScheduleUtilities.ManageListenerHelper(ref _daySettings, value, this, true);
					this.OnPropertyChanged("DaySettings");
				}
			}
		}
	}
}
