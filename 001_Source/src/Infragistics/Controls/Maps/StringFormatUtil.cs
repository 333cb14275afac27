using System;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Fills a caption format such as "{NAME}: {Value:N0}" with an element's values.
	/// </summary>
	internal static class StringFormatUtil
	{
		/// <summary>
		/// Replaces each {name} or {name:format} in format by the value getValue(name) gives, or else by the
		/// public property of that name of source. "{{" and "}}" stand for braces.
		/// </summary>
		public static string Format(string format, object source, Func<string, object> getValue)
		{
			if (string.IsNullOrEmpty(format))
				return format;
			StringBuilder result = new StringBuilder();
			int i = 0;
			while (i < format.Length)
			{
				char c = format[i];
				if ((c == '{' || c == '}') && i + 1 < format.Length && format[i + 1] == c)
				{
					result.Append(c);
					i += 2;
					continue;
				}
				int end = c == '{' ? format.IndexOf('}', i + 1) : -1;
				if (end < 0)
				{
					result.Append(c);
					i++;
					continue;
				}
				string token = format.Substring(i + 1, end - i - 1);
				int colon = token.IndexOf(':');
				string name = (colon < 0 ? token : token.Substring(0, colon)).Trim();
				string itemFormat = colon < 0 ? null : token.Substring(colon + 1);
				object value = getValue != null ? getValue(name) : null;
				if (value == null && source != null)
				{
					PropertyInfo property = source.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
					if (property != null && property.GetIndexParameters().Length == 0)
						value = property.GetValue(source, null);
				}
				IFormattable formattable = value as IFormattable;
				result.Append(formattable != null && itemFormat != null ? formattable.ToString(itemFormat, CultureInfo.CurrentCulture) : Convert.ToString(value, CultureInfo.CurrentCulture));
				i = end + 1;
			}
			return result.ToString();
		}
	}
}
