// Stand-in for Infragistics' shared base library (outside code).
using System;

namespace Infragistics
{
	/// <summary>A property storage over a map of property stores.</summary>
	public class PropertyStorage<TItem, TKey> : IPropertyStorage<TItem, TKey>
	{
		private readonly IMap<TKey, IPropertyStore> _stores;
		private readonly StoragePropsInfo _propsInfo;

		public PropertyStorage(IMap<TKey, IPropertyStore> stores, StoragePropsInfo propsInfo)
		{
			CoreUtilities.ValidateNotNull(stores, "stores");
			_stores = stores;
			_propsInfo = propsInfo;
		}

		public StoragePropsInfo PropsInfo
		{
			get { return _propsInfo; }
		}

		public IMap<TKey, IPropertyStore> PropertyStores
		{
			get { return _stores; }
		}

		private IPropertyStore GetStore(TKey key)
		{
			IPropertyStore store;

			if (!_stores.TryGetValue(key, out store) || store == null)
				throw new ArgumentException("No property store for key " + key + ".");

			return store;
		}

		public TValue GetValue<TValue>(TItem item, TKey key)
		{
			IPropertyStore store = this.GetStore(key);
			var typed = store as IPropertyStore<TItem, TValue>;

			if (typed != null)
				return typed.GetValue(item);

			object value = store.GetValueObject(item);
			return value == null ? default(TValue) : (TValue)value;
		}

		public void SetValue<TValue>(TItem item, TKey key, TValue value)
		{
			IPropertyStore store = this.GetStore(key);
			var typed = store as IPropertyStore<TItem, TValue>;

			if (typed != null)
				typed.SetValue(item, value);
			else
				store.SetValueObject(item, value);
		}

		public bool HasValue(TItem item, TKey key)
		{
			IPropertyStore store;
			return _stores.TryGetValue(key, out store) && store != null && store.HasValueObject(item);
		}
	}
}
