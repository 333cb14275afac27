// Stand-in for Infragistics' XamGrid (outside code): reads the data items of the grid's items source.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Infragistics.Controls.Grids
{
	/// <summary>Gives the grid the records of its items source and reads their property values.</summary>
	public class DataManagerBase
	{
		private readonly IEnumerable _source;
		private readonly CachedTypedInfo _cachedTypedInfo;

		public DataManagerBase(IEnumerable source)
		{
			_source = source;
			_cachedTypedInfo = new CachedTypedInfo { CachedType = ResolveItemType(source) };
		}

		public IEnumerable DataSource
		{
			get { return _source; }
		}

		public CachedTypedInfo CachedTypedInfo
		{
			get { return _cachedTypedInfo; }
		}

		public int RecordCount
		{
			get { return this.GetRecords().Count; }
		}

		public IList<object> GetRecords()
		{
			return _source == null ? new List<object>() : _source.Cast<object>().ToList();
		}

		public object GetRecord(int index)
		{
			IList list = _source as IList;

			if (list != null)
				return list[index];

			return this.GetRecords()[index];
		}

		/// <summary>The index of the record in the items source, or -1.</summary>
		public int ResolveIndexForRecord(object record)
		{
			IList list = _source as IList;

			if (list != null)
				return list.IndexOf(record);

			int i = 0;

			foreach (object item in this.GetRecords())
			{
				if (object.Equals(item, record))
					return i;

				i++;
			}

			return -1;
		}

		private static Type ResolveItemType(IEnumerable source)
		{
			if (source == null)
				return null;

			foreach (Type type in source.GetType().GetInterfaces())
			{
				if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>))
					return type.GetGenericArguments()[0];
			}

			foreach (object item in source)
			{
				if (item != null)
					return item.GetType();
			}

			return null;
		}

		/// <summary>Reads the value at the (dotted, optionally indexed) property path from the data item.</summary>
		public static object ResolveValue(object data, string path)
		{
			if (data == null || string.IsNullOrEmpty(path))
				return data;

			object current = data;

			foreach (string part in path.Split('.'))
			{
				if (current == null)
					return null;

				string name = part;
				string index = null;
				int bracket = part.IndexOf('[');

				if (bracket >= 0)
				{
					name = part.Substring(0, bracket);
					index = part.Substring(bracket + 1).TrimEnd(']');
				}

				if (name.Length > 0)
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties(current)[name];
					current = pd != null ? pd.GetValue(current) : null;
				}

				if (index != null && current != null)
				{
					PropertyInfo indexer = current.GetType().GetProperty("Item", new[] { typeof(string) });
					current = indexer != null ? indexer.GetValue(current, new object[] { index }) : null;
				}
			}

			return current;
		}
	}
}
