namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Whether a day is worked, and its working hours.
	/// </summary>
	public class DaySettings : PropertyChangeNotifierExtended
	{
		private bool? _isWorkday;
		private WorkingHoursCollection _workingHours;

		/// <summary>
		/// Returns or sets whether the day is worked (null: not said; the day's working hours, if any, tell).
		/// </summary>
		public bool? IsWorkday
		{
			get { return _isWorkday; }
			set { this.SetField(ref _isWorkday, value, "IsWorkday"); }
		}

		/// <summary>
		/// Returns or sets the working hours of the day (null: the default ones).
		/// </summary>
		public WorkingHoursCollection WorkingHours
		{
			get { return _workingHours; }
			set
			{
				if (value != _workingHours)
				{
					ScheduleUtilities.ManageListenerHelper(ref _workingHours, value, this, true);
					this.OnPropertyChanged("WorkingHours");
				}
			}
		}

		internal override void OnSubObjectPropertyChanged(object sender, string property, object extraInfo)
		{
			if (sender == _workingHours)
				this.OnPropertyChanged("WorkingHours");
			else
				base.OnSubObjectPropertyChanged(sender, property, extraInfo);
		}
	}
}
