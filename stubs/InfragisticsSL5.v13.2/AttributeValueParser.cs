// Stand-in for Infragistics' shared base library (outside code).
using System;
using System.ComponentModel;
using System.Globalization;

namespace Infragistics
{
	/// <summary>Converts property values to and from the invariant text written in XML attributes.</summary>
	public class AttributeValueParser
	{
		public virtual string ToString(object value)
		{
			if (value == null)
				return null;

			if (value is DateTime)
				return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);

			TypeConverter converter = TypeDescriptor.GetConverter(value.GetType());

			if (converter != null && converter.CanConvertTo(typeof(string)))
				return converter.ConvertToInvariantString(value);

			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		public virtual object Parse(string text, Type type)
		{
			if (text == null)
				return null;

			Type underlying = Nullable.GetUnderlyingType(type);

			if (underlying != null)
			{
				if (text.Length == 0)
					return null;

				type = underlying;
			}

			if (type == typeof(string))
				return text;

			if (type == typeof(DateTime))
				return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);

			if (type.IsEnum)
				return Enum.Parse(type, text);

			TypeConverter converter = TypeDescriptor.GetConverter(type);

			if (converter != null && converter.CanConvertFrom(typeof(string)))
				return converter.ConvertFromInvariantString(text);

			return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}
	}
}
