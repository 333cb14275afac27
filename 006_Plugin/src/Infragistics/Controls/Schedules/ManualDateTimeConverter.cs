using System;
using System.ComponentModel;
using System.Globalization;

namespace Infragistics.Controls.Schedules
{
	/// <summary>Converts a <see cref="ManualDateTime"/> to and from the text typed by the user.</summary>
	public class ManualDateTimeConverter : TypeConverter
	{
		private const DateTimeStyles ParseStyles = DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.AssumeLocal;

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || sourceType == typeof(DateTime) || base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is DateTime)
				return new ManualDateTime((DateTime)value);

			if (value is string)
				return FromString((string)value, culture ?? CultureInfo.CurrentCulture, null, null, null);

			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is ManualDateTime)
				return ToString((ManualDateTime)value, null, culture ?? CultureInfo.CurrentCulture);

			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// Reads typed text: a date (with the format when given, else any date the culture reads; a date without
		/// a time takes <paramref name="defaultTimeOfDay"/>), else the text itself; empty text is no value.
		/// </summary>
		public static ManualDateTime FromString(string text, CultureInfo culture, string format, TimeSpan? defaultTimeOfDay, TimeZoneToken localToken)
		{
			if (string.IsNullOrWhiteSpace(text))
				return default(ManualDateTime);

			culture = culture ?? CultureInfo.CurrentCulture;
			DateTime date;

			bool parsed = format != null && DateTime.TryParseExact(text.Trim(), format, culture, ParseStyles, out date)
				|| DateTime.TryParse(text.Trim(), culture, ParseStyles, out date);

			if (!parsed)
				return new ManualDateTime(text);

			if (defaultTimeOfDay != null && date.TimeOfDay == TimeSpan.Zero && !HasTimePart(text, culture))
				date = date.Date + defaultTimeOfDay.Value;

			return new ManualDateTime(date);
		}

		private static bool HasTimePart(string text, CultureInfo culture)
		{
			return text.IndexOf(culture.DateTimeFormat.TimeSeparator, StringComparison.Ordinal) >= 0;
		}

		/// <summary>Returns the text of the value: the date written with the format (default: short date), or the text.</summary>
		public static string ToString(ManualDateTime value, string format, CultureInfo culture)
		{
			switch (value.Type)
			{
				case ManualValueType.Value:
					return value.Value.Value.ToString(string.IsNullOrEmpty(format) ? "d" : format, culture ?? CultureInfo.CurrentCulture);
				case ManualValueType.Text:
					return value.Text;
				default:
					return string.Empty;
			}
		}
	}
}
