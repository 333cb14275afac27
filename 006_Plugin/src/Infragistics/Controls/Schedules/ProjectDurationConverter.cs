using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Infragistics;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Converts a <see cref="ProjectDuration"/> to text ("3 days", "2.5 hrs?", "4 ewks", "50%") and parses such
	/// text back ("3d", "+2 days", "1.5h", "2ed", "3"), the way durations and lags are typed in project plans.
	/// </summary>
	public class ProjectDurationConverter : TypeConverter
	{
		#region Member Variables

		// the unit words accepted when parsing, by format (elapsed forms take an "e" in front)
		private static readonly KeyValuePair<string, ProjectDurationFormat>[] g_unitAliases = new KeyValuePair<string, ProjectDurationFormat>[]
		{
			Alias("s", ProjectDurationFormat.Seconds), Alias("sec", ProjectDurationFormat.Seconds), Alias("secs", ProjectDurationFormat.Seconds),
			Alias("second", ProjectDurationFormat.Seconds), Alias("seconds", ProjectDurationFormat.Seconds),
			Alias("m", ProjectDurationFormat.Minutes), Alias("mi", ProjectDurationFormat.Minutes), Alias("min", ProjectDurationFormat.Minutes),
			Alias("mins", ProjectDurationFormat.Minutes), Alias("minute", ProjectDurationFormat.Minutes), Alias("minutes", ProjectDurationFormat.Minutes),
			Alias("h", ProjectDurationFormat.Hours), Alias("hr", ProjectDurationFormat.Hours), Alias("hrs", ProjectDurationFormat.Hours),
			Alias("hour", ProjectDurationFormat.Hours), Alias("hours", ProjectDurationFormat.Hours),
			Alias("d", ProjectDurationFormat.Days), Alias("dy", ProjectDurationFormat.Days), Alias("dys", ProjectDurationFormat.Days),
			Alias("day", ProjectDurationFormat.Days), Alias("days", ProjectDurationFormat.Days),
			Alias("w", ProjectDurationFormat.Weeks), Alias("wk", ProjectDurationFormat.Weeks), Alias("wks", ProjectDurationFormat.Weeks),
			Alias("week", ProjectDurationFormat.Weeks), Alias("weeks", ProjectDurationFormat.Weeks),
			Alias("mo", ProjectDurationFormat.Months), Alias("mon", ProjectDurationFormat.Months), Alias("mons", ProjectDurationFormat.Months),
			Alias("month", ProjectDurationFormat.Months), Alias("months", ProjectDurationFormat.Months),
			Alias("%", ProjectDurationFormat.Percent),
		};

		#endregion //Member Variables

		#region TypeConverter

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;

			if (text == null)
				return base.ConvertFrom(context, culture, value);

			ProjectDuration duration;

			if (!TryParse(text, culture ?? CultureInfo.CurrentCulture, out duration))
				throw new FormatException(SR.GetString("LE_InvalidDurationText", text));

			return duration;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is ProjectDuration)
				return ToString((ProjectDuration)value, null, culture ?? CultureInfo.CurrentCulture);

			return base.ConvertTo(context, culture, value, destinationType);
		}

		#endregion //TypeConverter

		#region Methods

		private static KeyValuePair<string, ProjectDurationFormat> Alias(string text, ProjectDurationFormat format)
		{
			return new KeyValuePair<string, ProjectDurationFormat>(text, format);
		}

		/// <summary>
		/// Returns the text of the duration: its number of units of its format (or of <paramref name="numericOnlyUnit"/>
		/// when it has none), written with the numeric <paramref name="format"/> (default "0.##"), the unit and a "?" when estimated.
		/// </summary>
		public static string ToString(ProjectDuration duration, string format, IFormatProvider formatProvider, int minutesPerDay = 480, int minutesPerWeek = 2400, int daysPerMonth = 20, ProjectDurationFormat numericOnlyUnit = ProjectDurationFormat.Days)
		{
			ProjectDurationFormat unit = duration.Format == ProjectDurationFormat.Null ? numericOnlyUnit : duration.Format;

			if (unit == ProjectDurationFormat.Null)
				unit = ProjectDurationFormat.Days;

			double value = ProjectDuration.ToFormatUnits(duration.Duration, unit, minutesPerDay, minutesPerWeek, daysPerMonth);

			if (string.IsNullOrEmpty(format) || format == "G" || format == "g")
				format = "0.##";

			string number = value.ToString(format, formatProvider ?? CultureInfo.CurrentCulture);
			string label = GetFormatString(unit, true, value);
			string separator = unit == ProjectDurationFormat.Percent || unit == ProjectDurationFormat.ElapsedPercent ? string.Empty : " ";

			return number + separator + label + (duration.IsEstimated ? "?" : string.Empty);
		}

		/// <summary>
		/// Returns the unit word of the format for the value: singular for 1, plural otherwise; abbreviated
		/// ("hrs", "edays") when <paramref name="useAbbreviation"/> is true, else written out ("hours", "elapsed days").
		/// </summary>
		public static string GetFormatString(ProjectDurationFormat format, bool useAbbreviation, double value)
		{
			bool isElapsed = ProjectUtilities.IsElapsed(format);
			ProjectDurationFormat baseFormat = isElapsed ? ProjectUtilities.ToNonElapsed(format) : format;
			bool plural = Math.Abs(value) != 1;

			string name;

			switch (baseFormat)
			{
				case ProjectDurationFormat.Seconds: name = "Seconds"; break;
				case ProjectDurationFormat.Minutes: name = "Minutes"; break;
				case ProjectDurationFormat.Hours: name = "Hours"; break;
				case ProjectDurationFormat.Weeks: name = "Weeks"; break;
				case ProjectDurationFormat.Months: name = "Months"; break;
				case ProjectDurationFormat.Percent: name = "Percent"; break;
				default: name = "Days"; break;
			}

			string key = "DurationUnit_" + (isElapsed ? "Elapsed" : string.Empty) + name + "_" + (useAbbreviation ? "Abbr" : "Full") + (plural ? "_Plural" : string.Empty);
			return SR.GetString(key);
		}

		/// <summary>Parses a duration with the default day/week/month lengths, a bare number being a number of days.</summary>
		public static bool TryParse(string text, CultureInfo culture, out ProjectDuration result)
		{
			return TryParse(text, culture, out result, 480, 2400, 20, ProjectDurationFormat.Days, false);
		}

		/// <summary>
		/// Parses a duration: an optional sign, a number, optional white space, an optional unit (an "e" in front
		/// for elapsed time) and an optional "?" for an estimate. A bare number is a number of
		/// <paramref name="numericOnlyUnit"/> (kept without format when <paramref name="storeNumericOnlyAsNullFormat"/>).
		/// </summary>
		public static bool TryParse(string text, CultureInfo culture, out ProjectDuration result, int minutesPerDay, int minutesPerWeek, int daysPerMonth, ProjectDurationFormat numericOnlyUnit, bool storeNumericOnlyAsNullFormat)
		{
			result = ProjectDuration.Null;

			if (string.IsNullOrWhiteSpace(text))
				return false;

			culture = culture ?? CultureInfo.CurrentCulture;
			string s = text.Trim();

			bool isEstimated = false;

			if (s.EndsWith("?", StringComparison.Ordinal))
			{
				isEstimated = true;
				s = s.Substring(0, s.Length - 1).TrimEnd();
			}

			// split the number from the unit
			NumberFormatInfo nfi = culture.NumberFormat;
			int i = 0;

			if (i < s.Length && (s[i] == '+' || s[i] == '-' || s.Substring(i).StartsWith(nfi.NegativeSign, StringComparison.Ordinal) || s.Substring(i).StartsWith(nfi.PositiveSign, StringComparison.Ordinal)))
				i++;

			while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.' || s[i] == ',' || nfi.NumberDecimalSeparator.IndexOf(s[i]) >= 0))
				i++;

			string numberText = s.Substring(0, i);
			string unitText = s.Substring(i).Trim();

			double number;

			if (!double.TryParse(numberText, NumberStyles.Float, culture, out number)
				&& !double.TryParse(numberText, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
				return false;

			ProjectDurationFormat format;

			if (unitText.Length == 0)
			{
				double minutes = number * ProjectDuration.GetMinutesPerUnit(numericOnlyUnit, minutesPerDay, minutesPerWeek, daysPerMonth);
				result = new ProjectDuration(TimeSpan.FromTicks((long)Math.Round(minutes * TimeSpan.TicksPerMinute)),
					storeNumericOnlyAsNullFormat ? ProjectDurationFormat.Null : numericOnlyUnit, isEstimated);
				return true;
			}

			if (!TryParseUnit(unitText, culture, out format))
				return false;

			result = ProjectDuration.FromFormatUnits(number, format, isEstimated, minutesPerDay, minutesPerWeek, daysPerMonth);
			return true;
		}

		private static bool TryParseUnit(string unitText, CultureInfo culture, out ProjectDurationFormat format)
		{
			string unit = unitText.ToLower(culture);

			foreach (var alias in g_unitAliases)
			{
				if (alias.Key == unit)
				{
					format = alias.Value;
					return true;
				}
			}

			// elapsed units: "e" + a unit ("ed", "edays", "e%")
			if (unit.Length > 1 && unit[0] == 'e')
			{
				ProjectDurationFormat baseFormat;

				if (TryParseUnit(unit.Substring(1), culture, out baseFormat))
				{
					format = ProjectUtilities.ToElapsed(baseFormat);
					return true;
				}
			}

			// the localized unit words
			foreach (ProjectDurationFormat candidate in new[] { ProjectDurationFormat.Seconds, ProjectDurationFormat.Minutes, ProjectDurationFormat.Hours, ProjectDurationFormat.Days, ProjectDurationFormat.Weeks, ProjectDurationFormat.Months, ProjectDurationFormat.ElapsedSeconds, ProjectDurationFormat.ElapsedMinutes, ProjectDurationFormat.ElapsedHours, ProjectDurationFormat.ElapsedDays, ProjectDurationFormat.ElapsedWeeks, ProjectDurationFormat.ElapsedMonths })
			{
				foreach (bool abbreviated in new[] { true, false })
				{
					foreach (double value in new[] { 1d, 2d })
					{
						if (string.Equals(GetFormatString(candidate, abbreviated, value), unitText, StringComparison.CurrentCultureIgnoreCase))
						{
							format = candidate;
							return true;
						}
					}
				}
			}

			format = ProjectDurationFormat.Null;
			return false;
		}

		#endregion //Methods
	}
}
