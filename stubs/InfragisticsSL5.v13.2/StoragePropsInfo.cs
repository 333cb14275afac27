// Stand-in for Infragistics' shared base library (outside code): describes the stored properties of a class.
using System;
using System.Collections.Generic;

namespace Infragistics
{
	/// <summary>
	/// Describes the properties of a class whose values live in a property storage: each property has an
	/// integer key, a name and, optionally, the key it is mapped under (an enum value naming the property
	/// for data binding).
	/// </summary>
	public abstract class StoragePropsInfo
	{
		public enum CopyMethod
		{
			/// <summary>The value is copied as is.</summary>
			CopyValue,
			/// <summary>The value is a complex object (e.g. a collection) that is not copied.</summary>
			Complex,
		}

		private IMap<int, PropInfo> _props;
		private Dictionary<string, PropInfo> _propsByName;

		protected StoragePropsInfo()
		{
		}

		/// <summary>The property infos by key.</summary>
		public IMap<int, PropInfo> Props
		{
			get
			{
				this.EnsureInitialized();
				return _props;
			}
		}

		private void EnsureInitialized()
		{
			if (_props != null)
				return;

			var map = MapsFactory.CreateMapHelper<int, PropInfo>();
			_props = map;
			this.Initialize(map);

			_propsByName = new Dictionary<string, PropInfo>();

			foreach (int key in map)
				_propsByName[map[key]._name] = map[key];
		}

		protected abstract void Initialize(IMap<int, PropInfo> map);

		public static void FillMap(PropInfo[] infos, IMap<int, PropInfo> map)
		{
			foreach (PropInfo info in infos)
				map[info._key] = info;
		}

		public PropInfo GetPropInfoFromName(string name)
		{
			if (name == null)
				return null;

			this.EnsureInitialized();

			PropInfo info;
			_propsByName.TryGetValue(name, out info);
			return info;
		}

		/// <summary>Returns the property info mapped under the given key (e.g. a property enum value).</summary>
		public PropInfo GetMappedPropInfo(object mappedKey)
		{
			var props = this.Props;

			foreach (int key in props)
			{
				PropInfo info = props[key];

				if (info._mappedKey != null && info._mappedKey.Equals(mappedKey))
					return info;
			}

			return null;
		}

		#region PropInfo

		/// <summary>Describes one stored property.</summary>
		public abstract class PropInfo
		{
			internal readonly int _key;
			internal readonly string _name;
			internal readonly object _mappedKey;
			internal readonly CopyMethod _copyMethod;

			protected PropInfo(int key, string name, object mappedKey, CopyMethod copyMethod)
			{
				_key = key;
				_name = name;
				_mappedKey = mappedKey;
				_copyMethod = copyMethod;
			}

			public int Key { get { return _key; } }

			public string Name { get { return _name; } }

			public object MappedKey { get { return _mappedKey; } }

			public abstract Type ValueType { get; }

			/// <summary>Copies this property's value from one item/storage to another item/storage.</summary>
			public abstract void CopyValue(object sourceItem, object sourceStorage, object destItem, object destStorage);

			/// <summary>Returns the value of this property for the item, read from the item's own storage.</summary>
			public abstract object GetValue(object item);

			/// <summary>Sets the value of this property for the item, in the item's own storage.</summary>
			public abstract void SetValue(object item, object value);
		}

		/// <summary>Describes one stored property of items of type <typeparamref name="TItem"/>.</summary>
		public class TypedPropInfo<TItem, TValue> : PropInfo
		{
			private readonly Func<TItem, IPropertyStorage<TItem, int>> _storageRetriever;
			private readonly bool _isReadOnly;
			private readonly IEqualityComparer<TValue> _comparer;

			public TypedPropInfo(int key, string name, Func<TItem, IPropertyStorage<TItem, int>> storageRetriever,
				object mappedKey = null, bool isReadOnly = false, IEqualityComparer<TValue> comparer = null,
				CopyMethod copyMethod = CopyMethod.CopyValue)
				: base(key, name, mappedKey, copyMethod)
			{
				_storageRetriever = storageRetriever;
				_isReadOnly = isReadOnly;
				_comparer = comparer ?? EqualityComparer<TValue>.Default;
			}

			public override Type ValueType
			{
				get { return typeof(TValue); }
			}

			public bool IsReadOnly
			{
				get { return _isReadOnly; }
			}

			public override void CopyValue(object sourceItem, object sourceStorage, object destItem, object destStorage)
			{
				if (_copyMethod == CopyMethod.Complex)
					return;

				var source = (IPropertyStorage<TItem, int>)sourceStorage;
				var dest = (IPropertyStorage<TItem, int>)destStorage;

				if (source == null || dest == null || !source.PropertyStores.ContainsKey(_key) || !dest.PropertyStores.ContainsKey(_key))
					return;

				TValue value = source.GetValue<TValue>((TItem)sourceItem, _key);
				TValue current = dest.GetValue<TValue>((TItem)destItem, _key);

				if (!_comparer.Equals(value, current))
					dest.SetValue((TItem)destItem, _key, value);
			}

			public override object GetValue(object item)
			{
				var storage = _storageRetriever((TItem)item);
				return storage.GetValue<TValue>((TItem)item, _key);
			}

			public override void SetValue(object item, object value)
			{
				var storage = _storageRetriever((TItem)item);
				storage.SetValue((TItem)item, _key, value == null ? default(TValue) : (TValue)value);
			}
		}

		#endregion //PropInfo
	}
}
