// Stand-in for Infragistics' XamGrid (outside code).
using System;
using System.ComponentModel;

namespace Infragistics.Controls.Grids
{
	/// <summary>Writes an edited cell value back to the property of the row data.</summary>
	internal static class DataManagerBaseWriter
	{
		internal static void SetValue(object data, string path, object value)
		{
			if (data == null || string.IsNullOrEmpty(path))
				return;

			int dot = path.LastIndexOf('.');
			object target = dot < 0 ? data : DataManagerBase.ResolveValue(data, path.Substring(0, dot));
			string name = dot < 0 ? path : path.Substring(dot + 1);

			if (target == null)
				return;

			int bracket = name.IndexOf('[');

			if (bracket >= 0)
			{
				object collection = bracket == 0 ? target : DataManagerBase.ResolveValue(target, name.Substring(0, bracket));
				string index = name.Substring(bracket + 1).TrimEnd(']');
				var indexer = collection == null ? null : collection.GetType().GetProperty("Item", new[] { typeof(string) });

				if (indexer != null && indexer.CanWrite)
					indexer.SetValue(collection, value, new object[] { index });

				return;
			}

			PropertyDescriptor pd = TypeDescriptor.GetProperties(target)[name];

			if (pd == null || pd.IsReadOnly)
				return;

			if (object.Equals(pd.GetValue(target), value))
				return;

			if (value != null && !pd.PropertyType.IsInstanceOfType(value))
			{
				TypeConverter converter = pd.Converter;

				if (converter != null && converter.CanConvertFrom(value.GetType()))
					value = converter.ConvertFrom(value);
			}

			pd.SetValue(target, value);
		}
	}
}
