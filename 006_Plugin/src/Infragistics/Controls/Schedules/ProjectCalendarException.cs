namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Days of a calendar (a range, or the occurrences of a recurrence) whose working time differs from the work week's.
	/// </summary>
	public class ProjectCalendarException : PropertyChangeNotifierExtended
	{
		private DateRange _dateRange;
		private DaySettings _daySettings;
		private DateRecurrence _recurrence;
		private string _displayName;

		/// <summary>
		/// Returns or sets the days (start and end included) the exception applies to; with a recurrence, its start is the first occurrence.
		/// </summary>
		public DateRange DateRange
		{
			get { return _dateRange; }
			set { this.SetField(ref _dateRange, value, "DateRange"); }
		}

		/// <summary>
		/// Returns or sets whether the days are worked and their working hours.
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

		/// <summary>
		/// Returns or sets the recurrence giving the days (null: every day of the range).
		/// </summary>
		public DateRecurrence Recurrence
		{
			get { return _recurrence; }
			set
			{
				if (value != _recurrence)
				{
					ScheduleUtilities.ManageListenerHelper(ref _recurrence, value, this, true);
					this.OnPropertyChanged("Recurrence");
				}
			}
		}

		public string DisplayName
		{
			get { return _displayName; }
			set { this.SetField(ref _displayName, value, "DisplayName"); }
		}
	}
}
