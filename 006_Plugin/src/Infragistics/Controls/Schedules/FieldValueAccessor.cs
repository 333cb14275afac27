using System;
using System.ComponentModel;
using Infragistics;

namespace Infragistics.Controls.Schedules
{
	/// <summary>Reads and writes a property of data items through its property descriptor.</summary>
	internal class FieldValueAccessor : IFieldValueAccessor
	{
		private readonly PropertyDescriptor _property;

		internal FieldValueAccessor(PropertyDescriptor property)
		{
			CoreUtilities.ValidateNotNull(property, "property");
			_property = property;
		}

		public string Name
		{
			get { return _property.Name; }
		}

		public Type FieldType
		{
			get { return _property.PropertyType; }
		}

		public bool IsReadOnly
		{
			get { return _property.IsReadOnly; }
		}

		public object GetValue(object dataItem)
		{
			if (dataItem == null)
				return null;

			PropertyDescriptor pd = _property.ComponentType.IsInstanceOfType(dataItem) ? _property : TypeDescriptor.GetProperties(dataItem)[_property.Name];
			return pd != null ? pd.GetValue(dataItem) : null;
		}

		public void SetValue(object dataItem, object value)
		{
			if (dataItem == null || _property.IsReadOnly)
				return;

			PropertyDescriptor pd = _property.ComponentType.IsInstanceOfType(dataItem) ? _property : TypeDescriptor.GetProperties(dataItem)[_property.Name];

			if (pd == null)
				return;

			if (value != null && !pd.PropertyType.IsInstanceOfType(value))
			{
				Type target = Nullable.GetUnderlyingType(pd.PropertyType) ?? pd.PropertyType;

				if (target.IsEnum)
					value = Enum.ToObject(target, value);
				else if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
					value = Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);
				else if (target == typeof(string))
					value = value.ToString();
			}

			pd.SetValue(dataItem, value);
		}
	}
}
