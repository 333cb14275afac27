using System;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// A range of time within a day (e.g. the working hours from 8:00 to 12:00).
	/// </summary>
	public struct TimeRange : IEquatable<TimeRange>
	{
		private TimeSpan _start;
		private TimeSpan _end;

		/// <summary>
		/// Initializes a new <see cref="TimeRange"/>
		/// </summary>
		/// <param name="start">The time of day the range starts.</param>
		/// <param name="end">The time of day the range ends (up to a whole day).</param>
		public TimeRange(TimeSpan start, TimeSpan end)
		{
			_start = start;
			_end = end;
		}

		/// <summary>Returns or sets the time of day the range starts.</summary>
		public TimeSpan Start
		{
			get { return _start; }
			set { _start = value; }
		}

		/// <summary>Returns or sets the time of day the range ends.</summary>
		public TimeSpan End
		{
			get { return _end; }
			set { _end = value; }
		}

		public bool Equals(TimeRange other)
		{
			return _start == other._start && _end == other._end;
		}

		public override bool Equals(object obj)
		{
			return obj is TimeRange && this.Equals((TimeRange)obj);
		}

		public override int GetHashCode()
		{
			return _start.GetHashCode() ^ _end.GetHashCode();
		}

		public override string ToString()
		{
			return _start + " - " + _end;
		}
	}
}
