using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;

namespace Infragistics.Controls.Schedules
{
	/// <summary>Answers questions about the properties of the items of a list (by the list's item type, or its first item).</summary>
	internal class LinqQueryManager
	{
		private readonly IEnumerable _list;
		private readonly PropertyDescriptorCollection _properties;

		internal LinqQueryManager(IEnumerable list)
		{
			_list = list;
			_properties = GetProperties(list);
		}

		private static PropertyDescriptorCollection GetProperties(IEnumerable list)
		{
			if (list == null)
				return PropertyDescriptorCollection.Empty;

			ITypedList typed = list as ITypedList;

			if (typed != null)
				return typed.GetItemProperties(null);

			Type itemType = list.GetType().GetInterfaces()
				.Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(System.Collections.Generic.IEnumerable<>))
				.Select(i => i.GetGenericArguments()[0]).FirstOrDefault();

			if (itemType != null && itemType != typeof(object))
				return TypeDescriptor.GetProperties(itemType);

			object first = list.Cast<object>().FirstOrDefault(i => i != null);
			return first != null ? TypeDescriptor.GetProperties(first) : PropertyDescriptorCollection.Empty;
		}

		/// <summary>Whether the items have a property of that name.</summary>
		public bool HasProperty(string name)
		{
			return !string.IsNullOrEmpty(name) && _properties.Find(name, false) != null;
		}

		/// <summary>The property of that name, or null.</summary>
		public PropertyDescriptor GetProperty(string name)
		{
			return string.IsNullOrEmpty(name) ? null : _properties.Find(name, false);
		}
	}
}
