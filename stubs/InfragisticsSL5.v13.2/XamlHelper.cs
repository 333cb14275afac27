// Stand-in for Infragistics' shared base library (outside code): XAML conversion helpers.
using System;
using System.ComponentModel;
using System.Globalization;

namespace Infragistics
{
	/// <summary>Helpers for values set from XAML.</summary>
	public static class XamlHelper
	{
		/// <summary>
		/// Converts text to a nullable value: empty text (or "null"/"{x:Null}") gives null, other text is converted
		/// by the converter of the underlying type.
		/// </summary>
		public class NullableConverter<T> : TypeConverter where T : struct
		{
			public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
			{
				return sourceType == typeof(string) || sourceType == typeof(T) || base.CanConvertFrom(context, sourceType);
			}

			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
			{
				if (value is T)
					return (T?)(T)value;

				string text = value as string;

				if (text != null)
				{
					text = text.Trim();

					if (text.Length == 0 || string.Equals(text, "null", StringComparison.OrdinalIgnoreCase) || text == "{x:Null}")
						return null;

					return (T?)(T)TypeDescriptor.GetConverter(typeof(T)).ConvertFrom(context, culture, text);
				}

				return base.ConvertFrom(context, culture, value);
			}
		}
	}
}
