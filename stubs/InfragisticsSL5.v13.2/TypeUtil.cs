// Stand-in for Infragistics' shared base library (outside code): value conversion called by the controls.
using System;
using System.ComponentModel;
using System.Globalization;

namespace Infragistics
{
	/// <summary>Value conversion helpers.</summary>
	public static class TypeUtil
	{
		/// <summary>
		/// Converts value to type: through the type's TypeConverter when it reads the value's type, else
		/// through IConvertible.
		/// </summary>
		public static object ChangeType(Type type, object value)
		{
			if (value == null || type.IsInstanceOfType(value))
				return value;
			TypeConverter converter = TypeDescriptor.GetConverter(type);
			if (converter != null && converter.CanConvertFrom(value.GetType()))
				return converter.ConvertFrom(null, CultureInfo.InvariantCulture, value);
			Type target = Nullable.GetUnderlyingType(type) ?? type;
			if (target.IsEnum)
				return Enum.Parse(target, value.ToString(), true);
			return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
		}
	}
}
