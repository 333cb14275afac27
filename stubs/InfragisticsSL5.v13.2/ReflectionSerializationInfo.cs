// Stand-in for Infragistics' shared base library (outside code).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Infragistics
{
	/// <summary>Serializes the public read/write properties of a type whose value differs from the default.</summary>
	public class ReflectionSerializationInfo : ObjectSerializationInfo
	{
		private readonly Type _type;
		private readonly PropertyInfo[] _properties;

		public ReflectionSerializationInfo(Type type)
		{
			CoreUtilities.ValidateNotNull(type, "type");
			_type = type;
			_properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
				.Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.GetSetMethod() != null)
				.Where(p => { var b = p.GetCustomAttribute<BrowsableAttribute>(); return b == null || b.Browsable; })
				.ToArray();
		}

		protected override IEnumerable<PropertySerializationInfo> GetSerializedProperties()
		{
			return _properties.Select(p => new PropertySerializationInfo(p.PropertyType, p.Name));
		}

		public override Dictionary<string, object> Serialize(object obj)
		{
			var values = new Dictionary<string, object>();

			if (obj == null)
				return values;

			object defaults = _type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(_type) : null;

			foreach (PropertyInfo p in _properties)
			{
				object value = p.GetValue(obj, null);
				object defaultValue = defaults != null ? p.GetValue(defaults, null) : null;

				if (!object.Equals(value, defaultValue))
					values[p.Name] = value;
			}

			return values;
		}

		public override object Deserialize(Dictionary<string, object> values)
		{
			object obj = Activator.CreateInstance(_type);

			if (values == null)
				return obj;

			foreach (var pair in values)
			{
				PropertyInfo p = _properties.FirstOrDefault(x => x.Name == pair.Key);

				if (p != null)
					p.SetValue(obj, pair.Value, null);
			}

			return obj;
		}
	}
}
