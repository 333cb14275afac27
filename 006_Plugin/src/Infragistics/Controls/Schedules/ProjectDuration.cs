using System;
using System.Globalization;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// A duration of a project task: a time span together with the unit it is shown in
	/// (<see cref="Format"/>) and whether it is an estimate.
	/// </summary>
	/// <remarks>
	/// <para class="body">For the non elapsed formats the time span counts working time (a day is as long
	/// as the minutes per day of the project, 8 hours by default); for the elapsed formats it counts calendar time.</para>
	/// </remarks>
	public struct ProjectDuration : IEquatable<ProjectDuration>, IComparable<ProjectDuration>
	{
		#region Member Variables

		private readonly TimeSpan _duration;
		private readonly ProjectDurationFormat _format;
		private readonly bool _isEstimated;

		/// <summary>A zero duration without a format.</summary>
		public static readonly ProjectDuration Null = new ProjectDuration(TimeSpan.Zero, ProjectDurationFormat.Null, false);

		#endregion //Member Variables

		#region Constructor

		public ProjectDuration(TimeSpan duration, ProjectDurationFormat format, bool isEstimated)
		{
			_duration = duration;
			_format = format;
			_isEstimated = isEstimated;
		}

		public ProjectDuration(TimeSpan duration, ProjectDurationFormat format)
			: this(duration, format, false)
		{
		}

		#endregion //Constructor

		#region Properties

		/// <summary>The length of the duration.</summary>
		public TimeSpan Duration
		{
			get { return _duration; }
		}

		/// <summary>The unit the duration is shown in.</summary>
		public ProjectDurationFormat Format
		{
			get { return _format; }
		}

		/// <summary>Whether the duration is an estimate (shown with a trailing "?").</summary>
		public bool IsEstimated
		{
			get { return _isEstimated; }
		}

		/// <summary>Whether the duration counts calendar (not working) time.</summary>
		public bool IsElapsed
		{
			get { return ProjectUtilities.IsElapsed(_format); }
		}

		#endregion //Properties

		#region Methods

		/// <summary>Returns a duration with the same format and estimate flag and the given length.</summary>
		public ProjectDuration UpdateDuration(TimeSpan duration)
		{
			return new ProjectDuration(duration, _format, _isEstimated);
		}

		/// <summary>Returns a duration with the same length and the given format.</summary>
		public ProjectDuration UpdateFormat(ProjectDurationFormat format)
		{
			return new ProjectDuration(_duration, format, _isEstimated);
		}

		/// <summary>Returns the duration with the estimated flag flipped.</summary>
		public ProjectDuration ToggleEstimated()
		{
			return new ProjectDuration(_duration, _format, !_isEstimated);
		}

		/// <summary>Creates the duration of <paramref name="units"/> units of the format.</summary>
		public static ProjectDuration FromFormatUnits(double units, ProjectDurationFormat format, bool isEstimated = false, int minutesPerDay = 480, int minutesPerWeek = 2400, int daysPerMonth = 20)
		{
			double minutes = units * GetMinutesPerUnit(format, minutesPerDay, minutesPerWeek, daysPerMonth);
			return new ProjectDuration(TimeSpan.FromTicks((long)Math.Round(minutes * TimeSpan.TicksPerMinute)), format, isEstimated);
		}

		/// <summary>Returns the number of units of the format in the time span.</summary>
		public static double ToFormatUnits(TimeSpan duration, ProjectDurationFormat format, int minutesPerDay = 480, int minutesPerWeek = 2400, int daysPerMonth = 20)
		{
			double perUnit = GetMinutesPerUnit(format, minutesPerDay, minutesPerWeek, daysPerMonth);
			return perUnit == 0 ? 0 : duration.TotalMinutes / perUnit;
		}

		/// <summary>The number of minutes in one unit of the format.</summary>
		internal static double GetMinutesPerUnit(ProjectDurationFormat format, int minutesPerDay, int minutesPerWeek, int daysPerMonth)
		{
			switch (format)
			{
				case ProjectDurationFormat.Seconds:
				case ProjectDurationFormat.ElapsedSeconds:
					return 1d / 60;
				case ProjectDurationFormat.Minutes:
				case ProjectDurationFormat.ElapsedMinutes:
					return 1;
				case ProjectDurationFormat.Hours:
				case ProjectDurationFormat.ElapsedHours:
					return 60;
				case ProjectDurationFormat.ElapsedDays:
					return 24 * 60;
				case ProjectDurationFormat.ElapsedWeeks:
					return 7 * 24 * 60;
				case ProjectDurationFormat.ElapsedMonths:
					return 30 * 24 * 60;
				case ProjectDurationFormat.Weeks:
					return minutesPerWeek;
				case ProjectDurationFormat.Months:
					return (double)minutesPerDay * daysPerMonth;
				case ProjectDurationFormat.Percent:
				case ProjectDurationFormat.ElapsedPercent:
					// a percentage (of the predecessor's duration) is stored as tenths of a percent in minutes
					return 0.1;
				case ProjectDurationFormat.Days:
				case ProjectDurationFormat.Null:
				default:
					return minutesPerDay;
			}
		}

		public int CompareTo(ProjectDuration other)
		{
			return _duration.CompareTo(other._duration);
		}

		public bool Equals(ProjectDuration other)
		{
			return _duration == other._duration && _format == other._format && _isEstimated == other._isEstimated;
		}

		public override bool Equals(object obj)
		{
			return obj is ProjectDuration && this.Equals((ProjectDuration)obj);
		}

		public override int GetHashCode()
		{
			return _duration.GetHashCode() ^ ((int)_format << 1) ^ (_isEstimated ? 1 : 0);
		}

		public static bool operator ==(ProjectDuration x, ProjectDuration y)
		{
			return x.Equals(y);
		}

		public static bool operator !=(ProjectDuration x, ProjectDuration y)
		{
			return !x.Equals(y);
		}

		public override string ToString()
		{
			return ProjectDurationConverter.ToString(this, null, CultureInfo.InvariantCulture, 480, 2400, 20, ProjectDurationFormat.Days);
		}

		#endregion //Methods
	}
}
