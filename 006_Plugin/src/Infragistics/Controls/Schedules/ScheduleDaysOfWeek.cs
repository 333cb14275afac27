using System;
using System.Linq;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// The settings of the seven days of the week.
	/// </summary>
	public class ScheduleDaysOfWeek : PropertyChangeNotifierExtended
	{
		private readonly ScheduleDayOfWeek[] _days = new ScheduleDayOfWeek[7];

		/// <summary>
		/// Returns or sets the settings of a day of the week.
		/// </summary>
		public ScheduleDayOfWeek this[DayOfWeek day]
		{
			get { return _days[(int)day]; }
			set
			{
				if (value != _days[(int)day])
				{
					ScheduleUtilities.ManageListenerHelper(ref _days[(int)day], value, this, true);
					this.OnPropertyChanged(day.ToString());
				}
			}
		}

		public ScheduleDayOfWeek Monday
		{
			get { return this[DayOfWeek.Monday]; }
			set { this[DayOfWeek.Monday] = value; }
		}

		public ScheduleDayOfWeek Tuesday
		{
			get { return this[DayOfWeek.Tuesday]; }
			set { this[DayOfWeek.Tuesday] = value; }
		}

		public ScheduleDayOfWeek Wednesday
		{
			get { return this[DayOfWeek.Wednesday]; }
			set { this[DayOfWeek.Wednesday] = value; }
		}

		public ScheduleDayOfWeek Thursday
		{
			get { return this[DayOfWeek.Thursday]; }
			set { this[DayOfWeek.Thursday] = value; }
		}

		public ScheduleDayOfWeek Friday
		{
			get { return this[DayOfWeek.Friday]; }
			set { this[DayOfWeek.Friday] = value; }
		}

		public ScheduleDayOfWeek Saturday
		{
			get { return this[DayOfWeek.Saturday]; }
			set { this[DayOfWeek.Saturday] = value; }
		}

		public ScheduleDayOfWeek Sunday
		{
			get { return this[DayOfWeek.Sunday]; }
			set { this[DayOfWeek.Sunday] = value; }
		}

		/// <summary>
		/// Returns whether any day of the week is worked.
		/// </summary>
		internal bool HasWorkingDays
		{
			get
			{
				return _days.Any(d => d != null && d.DaySettings != null && d.DaySettings.IsWorkday != false
					&& (d.DaySettings.IsWorkday == true || d.DaySettings.WorkingHours != null && d.DaySettings.WorkingHours.Count > 0));
			}
		}
	}
}
