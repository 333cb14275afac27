/*
 * Converts work durations between stored ProjectDuration or ManualProjectDuration values and their
 * text form. Minutes per day, minutes per week and days per month relate the units, and a
 * configured unit says how bare numbers are read. Both binding directions share one method, which
 * picks the conversion from the requested target type. Text that cannot be parsed is kept, either
 * as the string itself or as a manual text value, rather than rejected. Equality and hashing cover
 * every setting.
 */
using System.Windows.Data;
using System.Globalization;
using Infragistics.Controls.Grids;
using System;
using Infragistics.Collections;
using System.Windows;

namespace Infragistics.Controls.Schedules.Primitives
{
	internal class ProjectDurationValueConverter : IValueConverter, IEquatable<ProjectDurationValueConverter>
	{
		/// <summary>
		/// These initial values are always overwritten, since every constructor chain ends in the
		/// constructor that assigns all six fields.
		/// </summary>
		private int _daysPerMonth = 20;
		private int _minutesPerWeek = 40 * 60;
		private int _minutesPerDay = 8 * 60;
		private ProjectDurationFormat _numericOnlyFormat = ProjectDurationFormat.Days;
		/// <summary>
		/// Passed only to parsing; formatting does not use it.
		/// </summary>
		private bool _storeNumericOnlyAsNullFormat;
		private string _format;

		/// <summary>
		/// Work-format overloads map their unit to the matching duration unit and then join the
		/// same chain as the duration-format overloads.
		/// </summary>
		internal ProjectDurationValueConverter(ProjectWorkFormat numericOnlyFormat, bool storeNumericOnlyAsNullFormat = false, string format = "0.##")
			: this(ToProjectDurationFormat(numericOnlyFormat), storeNumericOnlyAsNullFormat, format)
		{
		}

		/// <summary>
		/// Supplies 20 days per month, 480 minutes (8 hours) per day and 2400 minutes (40 hours)
		/// per week.
		/// </summary>
		internal ProjectDurationValueConverter(ProjectDurationFormat numericOnlyFormat, bool storeNumericOnlyAsNullFormat = false, string format = "0.##")
			: this(20, 480, 2400, numericOnlyFormat, storeNumericOnlyAsNullFormat, format)
		{
		}

		internal ProjectDurationValueConverter(int daysPerMonth, int minutesPerDay, int minutesPerWeek, ProjectWorkFormat numericOnlyFormat = ProjectWorkFormat.Hours, bool storeNumericOnlyAsNullFormat = false, string format = "0.##")
			: this(daysPerMonth, minutesPerDay, minutesPerWeek, ToProjectDurationFormat(numericOnlyFormat), storeNumericOnlyAsNullFormat, format)
		{
		}

		internal ProjectDurationValueConverter(int daysPerMonth, int minutesPerDay, int minutesPerWeek, ProjectDurationFormat numericOnlyFormat = ProjectDurationFormat.Days, bool storeNumericOnlyAsNullFormat = false, string format = "0.##")
		{
			_daysPerMonth = daysPerMonth;
			_minutesPerDay = minutesPerDay;
			_minutesPerWeek = minutesPerWeek;
			_numericOnlyFormat = numericOnlyFormat;
			_storeNumericOnlyAsNullFormat = storeNumericOnlyAsNullFormat;
			_format = format;
		}

		public override bool Equals(object obj)
		{
			return this.Equals(obj as ProjectDurationValueConverter);
		}

		public override int GetHashCode()
		{
			// XOR of every setting, with a null format contributing nothing. These are the same
			// fields that Equals compares.
			int hash = this._daysPerMonth.GetHashCode() ^
				this._minutesPerDay.GetHashCode() ^ 
				this._minutesPerWeek.GetHashCode() ^
				this._numericOnlyFormat.GetHashCode() ^
				this._storeNumericOnlyAsNullFormat.GetHashCode();

			if (this._format != null)
			{
				hash ^= this._format.GetHashCode();
			}

			return hash;
		}

		private object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// An object target receives the value untouched in either direction.
			if (targetType == typeof(object))
			{
				return value;
			}
			else if (targetType == typeof(string))
			{
				if (value is ProjectDuration)
				{
					var time = (ProjectDuration)value;
					return ProjectDurationConverter.ToString(time, _format, culture, _minutesPerDay, _minutesPerWeek, _daysPerMonth, _numericOnlyFormat);
				}
				if (value is ManualProjectDuration)
				{
					var time = (ManualProjectDuration)value;
					return ManualProjectDurationConverter.ToString(time, _format, culture, _minutesPerDay, _minutesPerWeek, _daysPerMonth, _numericOnlyFormat);
				}
			}
			else if (targetType == typeof(ProjectDuration))
			{
				if (value is ProjectDuration)
				{
					return value;
				}
				if (value is ManualProjectDuration)
				{
					var manualTime = (ManualProjectDuration)value;
					// A manual value holding free text yields its string rather than a
					// ProjectDuration.
					if (manualTime.Type == ManualValueType.Text)
					{
						return manualTime.Text;
					}
					return ((ManualProjectDuration)value).Value;
				}
				// A null input becomes ProjectDuration.Null rather than a null reference.
				if (value == null)
				{
					return ProjectDuration.Null;
				}
				if (value is string)
				{
					var stringValue = value as string;
					ProjectDuration duration;
					if (ProjectDurationConverter.TryParse(stringValue, culture, out duration, _minutesPerDay, _minutesPerWeek, _daysPerMonth, _numericOnlyFormat, _storeNumericOnlyAsNullFormat))
					{
						return duration;
					}
					// When parsing fails, the string itself is returned, so the typed text stays
					// as the value.
					return value;
				}
			}
			else if (targetType == typeof(ManualProjectDuration))
			{
				if (value is ManualProjectDuration)
				{
					return value;
				}
				if (value is ProjectDuration)
				{
					return new ManualProjectDuration((ProjectDuration)value);
				}
				if (value == null)
				{
					// A null input becomes a manual duration built from a null string.
					return new ManualProjectDuration((string)null);
				}
				if (value is string)
				{
					var stringValue = value as string;
					ProjectDuration duration;
					if (ProjectDurationConverter.TryParse(stringValue, culture, out duration, _minutesPerDay, _minutesPerWeek, _daysPerMonth, _numericOnlyFormat, _storeNumericOnlyAsNullFormat))
					{
						return new ManualProjectDuration(duration);
					}
					// Text that cannot be parsed is kept as a manual text value instead of
					// failing.
					return new ManualProjectDuration(stringValue);
				}
			}
			// Any other target type or input, such as an int asked for as text, yields UnsetValue.
			return DependencyProperty.UnsetValue;
		}

		private static ProjectDurationFormat ToProjectDurationFormat(ProjectWorkFormat format)
		{
			switch (format)
			{
				case ProjectWorkFormat.Hours:
					return ProjectDurationFormat.Hours;
				case ProjectWorkFormat.Days:
					return ProjectDurationFormat.Days;
				case ProjectWorkFormat.Minutes:
					return ProjectDurationFormat.Minutes;
				case ProjectWorkFormat.Months:
					return ProjectDurationFormat.Months;
				case ProjectWorkFormat.Weeks:
					return ProjectDurationFormat.Weeks;
				// Values outside the five named units fall back to hours.
				default:
					return ProjectDurationFormat.Hours;
			}
		}



		#region IEquatable<ProjectDurationValueConverter> Members

		public bool Equals(ProjectDurationValueConverter other)
		{
			return other != null &&
					other._daysPerMonth == this._daysPerMonth &&
					other._minutesPerDay == this._minutesPerDay &&
					other._minutesPerWeek == this._minutesPerWeek &&
					other._numericOnlyFormat == this._numericOnlyFormat &&
					other._storeNumericOnlyAsNullFormat == this._storeNumericOnlyAsNullFormat &&
					other._format == this._format;
		}

		#endregion

		#region IValueConverter Members

		object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return this.Convert(value, targetType, parameter, culture);
		}

		object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return this.Convert(value, targetType, parameter, culture);
		}

		#endregion
	}
}
