using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Infragistics
{
	/// <summary>
	/// Allows us to convert between displayable strings and the actual value
	/// used by the designer. This allows for localizable values since the
	/// enum member name cannot be localized.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	internal static class EnumHelper<T> where T : struct
	{
		private static Dictionary<T, string> _toStringTable;
		private static Dictionary<string, T> _fromStringTable;
		private static Collections.ImmutableCollection<string> _stringsList;

		/// <summary>
		/// Initializes static members
		/// </summary>
		static EnumHelper()
		{
			// Because this check runs in the static constructor, a non-enum T fails on first use
			// of any member with a TypeInitializationException.
			if (!typeof(T).IsEnum)
				throw new InvalidOperationException("The 'T' must be an enumeration.");

			Dictionary<T, string> toTable = new Dictionary<T, string>();
			Dictionary<string, T> fromTable = new Dictionary<string, T>();
			List<string> stringsList = new List<string>();

			// go through the enum fields to initialize the table
			foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Static | BindingFlags.Public).Where(f => f.IsLiteral))
			{
				// get the value from the static member
				T value = (T)field.GetValue(null);

				// get the string. check whether there is a description attribute to provide a 
				// different display value otherwise just use the value.
				string display;
				// Only the first DescriptionAttribute found is used.
				object[] attributes = field.GetCustomAttributes(typeof(DescriptionAttribute), true);

				if (attributes != null && attributes.Length > 0)
					display = ((DescriptionAttribute)attributes[0]).Description;
				else
					display = Enum.GetName(typeof(T), value);

				// When several members share a value, the first declared member supplies the
				// display string and the list entry, but each alias's display string still maps
				// back to that value.
				if (!toTable.ContainsKey(value))
				{
					stringsList.Add(display);
					toTable.Add(value, display);
				}

				// If two members share a display string, the one declared later wins.
				fromTable[display] = value;
			}

			_stringsList = new Collections.ImmutableCollection<string>(stringsList);
			_toStringTable = toTable;
			_fromStringTable = fromTable;
		}

		/// <summary>
		/// Returns a list of the displayable strings 
		/// </summary>
		public static IList<string> DisplayStrings
		{
			get { return _stringsList; }
		}

		/// <summary>
		/// Returns the correct enum member based on the displayable value.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static T? FromDisplayString(string value)
		{
			if (null == value)
				return null;

			T val;

			// The lookup uses the default string comparer, so it is case-sensitive.
			if (!_fromStringTable.TryGetValue(value, out val))
				return null;

			return val;
		}

		/// <summary>
		/// Returns the displayable value for the enum member.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string ToDisplayString(T value)
		{
			string result;

			if (_toStringTable.TryGetValue(value, out result))
				return result;

			// Values not declared as members, such as flag combinations, fall back to
			// Enum.ToString.
			return value.ToString();
		}
	}
}
