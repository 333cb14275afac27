// Stand-in for Infragistics' XamDataChart (outside code): reads a value or a label of a data item by member path.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Infragistics.Controls.Charts
{
	/// <summary>Reads a member of a data item: a property by name, or an entry of a <see cref="GroupBy"/> row.</summary>
	internal static class MemberPath
	{
		public static object Read(object item, string path)
		{
			if (item == null || string.IsNullOrEmpty(path))
				return item;
			IDictionary<string, object> row = item as IDictionary<string, object>;
			if (row != null)
			{
				object value;
				return row.TryGetValue(path, out value) ? value : null;
			}
			var property = item.GetType().GetProperty(path);
			return property != null ? property.GetValue(item, null) : null;
		}

		/// <summary>The number at the path, or null where the item or its value is missing.</summary>
		public static double? Number(object item, string path)
		{
			object value = item == null ? null : Read(item, path);
			if (value == null)
				return null;
			try
			{
				return Convert.ToDouble(value, CultureInfo.InvariantCulture);
			}
			catch (FormatException)
			{
				return null;
			}
		}

		/// <summary>Fills a label such as "{Key}" ("{}" is the item itself) from the item.</summary>
		public static string Format(object label, object item)
		{
			if (item == null)
				return string.Empty;
			string text = label as string;
			if (string.IsNullOrEmpty(text))
				return Convert.ToString(item, CultureInfo.CurrentCulture);
			return Regex.Replace(text, @"\{([^}]*)\}", m => Convert.ToString(Read(item, m.Groups[1].Value), CultureInfo.CurrentCulture));
		}
	}
}
