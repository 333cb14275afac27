using System;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Describes how dates repeat: every <see cref="Interval"/> days, weeks, months or years, a number of times or until a date.
	/// </summary>
	public class DateRecurrence : PropertyChangeNotifierExtended
	{
		private DateRecurrenceFrequency _frequency;
		private int _interval = 1;
		private int _count;
		private DateTime? _until;

		public DateRecurrenceFrequency Frequency
		{
			get { return _frequency; }
			set { this.SetField(ref _frequency, value, "Frequency"); }
		}

		/// <summary>
		/// Returns or sets how many units of the frequency separate two occurrences (1 or more).
		/// </summary>
		public int Interval
		{
			get { return _interval; }
			set
			{
				if (value < 1)
					throw new ArgumentOutOfRangeException("value");

				this.SetField(ref _interval, value, "Interval");
			}
		}

		/// <summary>
		/// Returns or sets the number of occurrences (0: not limited by a count).
		/// </summary>
		public int Count
		{
			get { return _count; }
			set { this.SetField(ref _count, value, "Count"); }
		}

		/// <summary>
		/// Returns or sets the last date an occurrence may start on (null: not limited by a date).
		/// </summary>
		public DateTime? Until
		{
			get { return _until; }
			set { this.SetField(ref _until, value, "Until"); }
		}
	}
}
