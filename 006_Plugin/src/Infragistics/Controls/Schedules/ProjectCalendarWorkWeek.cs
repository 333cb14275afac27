namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Working days and hours of a calendar that apply within a range of dates.
	/// </summary>
	public class ProjectCalendarWorkWeek : PropertyChangeNotifierExtended
	{
		private DateRange _dateRange;
		private ScheduleDaysOfWeek _daysOfWeek;
		private string _displayName;

		/// <summary>
		/// Returns or sets the dates (start and end days included) the work week applies to.
		/// </summary>
		public DateRange DateRange
		{
			get { return _dateRange; }
			set { this.SetField(ref _dateRange, value, "DateRange"); }
		}

		/// <summary>
		/// Returns or sets the settings of the days of the week (null: the calendar's).
		/// </summary>
		public ScheduleDaysOfWeek DaysOfWeek
		{
			get { return _daysOfWeek; }
			set
			{
				if (value != _daysOfWeek)
				{
					ScheduleUtilities.ManageListenerHelper(ref _daysOfWeek, value, this, true);
					this.OnPropertyChanged("DaysOfWeek");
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
