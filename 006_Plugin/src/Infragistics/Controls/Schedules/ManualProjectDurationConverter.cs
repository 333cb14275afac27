using System;
using System.ComponentModel;
using System.Globalization;

namespace Infragistics.Controls.Schedules
{
	/// <summary>Converts a <see cref="ManualProjectDuration"/> to and from the text typed by the user.</summary>
	public class ManualProjectDurationConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || sourceType == typeof(ProjectDuration) || base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is ProjectDuration)
				return new ManualProjectDuration((ProjectDuration)value);

			if (value is string)
				return FromString((string)value, culture ?? CultureInfo.CurrentCulture);

			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is ManualProjectDuration)
				return ToString((ManualProjectDuration)value, null, culture ?? CultureInfo.CurrentCulture);

			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>Reads typed text: a duration when it reads as one, else the text itself; empty text is no value.</summary>
		public static ManualProjectDuration FromString(string text, CultureInfo culture, int minutesPerDay = 480, int minutesPerWeek = 2400, int daysPerMonth = 20, ProjectDurationFormat numericOnlyUnit = ProjectDurationFormat.Days)
		{
			if (string.IsNullOrWhiteSpace(text))
				return default(ManualProjectDuration);

			ProjectDuration duration;

			if (ProjectDurationConverter.TryParse(text, culture, out duration, minutesPerDay, minutesPerWeek, daysPerMonth, numericOnlyUnit, false))
				return new ManualProjectDuration(duration);

			return new ManualProjectDuration(text);
		}

		/// <summary>Returns the text of the value: the duration's text, or the typed text.</summary>
		public static string ToString(ManualProjectDuration value, string format, IFormatProvider formatProvider, int minutesPerDay = 480, int minutesPerWeek = 2400, int daysPerMonth = 20, ProjectDurationFormat numericOnlyUnit = ProjectDurationFormat.Days)
		{
			switch (value.Type)
			{
				case ManualValueType.Value:
					return ProjectDurationConverter.ToString(value.Value.Value, format, formatProvider, minutesPerDay, minutesPerWeek, daysPerMonth, numericOnlyUnit);
				case ManualValueType.Text:
					return value.Text;
				default:
					return string.Empty;
			}
		}
	}
}
