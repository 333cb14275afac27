// Stand-in for Infragistics' shared base library (outside code).
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Infragistics.Controls
{
	/// <summary>
	/// Converts the name of a command type (e.g. "ShowOptions") to a command source of the type the converter is
	/// declared on, with its <c>CommandType</c> set.
	/// </summary>
	public class CommandSourceConverter : TypeConverter
	{
		private readonly Type _sourceType;

		public CommandSourceConverter(Type sourceType)
		{
			_sourceType = sourceType;
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;
			if (text == null)
				return base.ConvertFrom(context, culture, value);

			PropertyInfo commandType = _sourceType.GetProperty("CommandType");
			if (commandType == null || !commandType.PropertyType.IsEnum)
				throw new NotSupportedException(_sourceType.Name + " has no CommandType to set from \"" + text + "\".");

			object source = Activator.CreateInstance(_sourceType);
			commandType.SetValue(source, Enum.Parse(commandType.PropertyType, text.Trim(), true));
			return source;
		}
	}
}
