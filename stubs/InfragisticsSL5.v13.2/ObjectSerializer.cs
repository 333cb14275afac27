// Stand-in for Infragistics' shared base library (outside code): writes objects as XML and reads them back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Infragistics
{
	/// <summary>
	/// Writes objects of the registered types as XML elements (simple property values as attributes, object
	/// values and collection items as child elements) and reads them back.
	/// </summary>
	public class ObjectSerializer
	{
		private readonly AttributeValueParser _parser;
		private readonly Dictionary<Type, ObjectSerializationInfo> _infos = new Dictionary<Type, ObjectSerializationInfo>();

		public ObjectSerializer(AttributeValueParser parser)
		{
			_parser = parser ?? new AttributeValueParser();
		}

		public void RegisterInfo(Type type, ObjectSerializationInfo info)
		{
			_infos[type] = info;
		}

		public void RegisterReflectionSerializationInfo(Type type)
		{
			_infos[type] = new ReflectionSerializationInfo(type);
		}

		private ObjectSerializationInfo GetInfo(Type type)
		{
			ObjectSerializationInfo info;
			return _infos.TryGetValue(type, out info) ? info : null;
		}

		/// <summary>Returns the XML text of the object.</summary>
		public string SaveAsXml(object obj)
		{
			XElement element = this.ToElement(obj);
			return element != null ? element.ToString(SaveOptions.DisableFormatting) : null;
		}

		/// <summary>Reads an object written by <see cref="SaveAsXml"/>.</summary>
		public object ParseXml(string xml)
		{
			if (string.IsNullOrWhiteSpace(xml))
				return null;

			return this.FromElement(XElement.Parse(xml));
		}

		private XElement ToElement(object obj)
		{
			if (obj == null)
				return null;

			ObjectSerializationInfo info = this.GetInfo(obj.GetType());

			if (info == null)
				throw new InvalidOperationException("No serialization info for " + obj.GetType().FullName + ".");

			XElement element = new XElement(obj.GetType().Name);

			foreach (var pair in info.Serialize(obj))
			{
				object value = pair.Value;

				if (value == null)
					continue;

				if (this.GetInfo(value.GetType()) != null)
					element.Add(new XElement(pair.Key, this.ToElement(value)));
				else if (value is IEnumerable && !(value is string))
					element.Add(new XElement(pair.Key, ((IEnumerable)value).Cast<object>().Select(this.ToElement)));
				else
					element.SetAttributeValue(pair.Key, _parser.ToString(value));
			}

			return element;
		}

		private object FromElement(XElement element)
		{
			var entry = _infos.FirstOrDefault(p => p.Key.Name == element.Name.LocalName);

			if (entry.Value == null)
				throw new InvalidOperationException("No serialization info for element " + element.Name + ".");

			ObjectSerializationInfo info = entry.Value;
			var properties = info.SerializedProperties.ToDictionary(p => p.Name);
			var values = new Dictionary<string, object>();

			foreach (XAttribute attribute in element.Attributes())
			{
				PropertySerializationInfo property;

				if (properties.TryGetValue(attribute.Name.LocalName, out property))
					values[property.Name] = _parser.Parse(attribute.Value, property.Type);
			}

			foreach (XElement child in element.Elements())
			{
				PropertySerializationInfo property;

				if (!properties.TryGetValue(child.Name.LocalName, out property))
					continue;

				var items = child.Elements().Select(this.FromElement).ToList();

				if (property.IsGetOnlyCollectionProperty || typeof(IEnumerable).IsAssignableFrom(property.Type) && property.Type != typeof(string))
					values[property.Name] = items;
				else
					values[property.Name] = items.FirstOrDefault();
			}

			return info.Deserialize(values);
		}
	}
}
