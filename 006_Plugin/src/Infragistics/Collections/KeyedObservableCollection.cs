using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Infragistics.Collections
{
	/// <summary>
	/// An observable collection whose items have a unique key (read with the key getter, or from the item's
	/// property named by the key property name). Items with a duplicate or disallowed key are refused.
	/// </summary>
	public class KeyedObservableCollection<TItem, TKey> : ObservableCollectionExtended<TItem>, IKeyedList<TItem, TKey>
	{
		#region Member Variables

		private readonly string _keyPropertyName;
		private readonly Func<TItem, TKey> _keyGetter;
		private readonly HashSet<TKey> _disallowedKeys;
		private readonly IEqualityComparer<TKey> _comparer;

		#endregion //Member Variables

		#region Constructor

		public KeyedObservableCollection(string keyPropertyName, Func<TItem, TKey> keyGetter, IEnumerable<TKey> disallowedKeys, IEqualityComparer<TKey> comparer)
			: base(true, false)
		{
			_keyPropertyName = keyPropertyName;
			_comparer = comparer ?? EqualityComparer<TKey>.Default;
			_keyGetter = keyGetter ?? this.GetKeyFromProperty;
			_disallowedKeys = disallowedKeys != null ? new HashSet<TKey>(disallowedKeys, _comparer) : null;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>The item with the key.</summary>
		public TItem this[TKey key]
		{
			get
			{
				TItem item;

				if (!this.TryGetItem(key, out item))
					throw new KeyNotFoundException(string.Format("Invalid key {0}", key));

				return item;
			}
		}

		#endregion //Properties

		#region Methods

		private TKey GetKeyFromProperty(TItem item)
		{
			if (item == null || _keyPropertyName == null)
				return default(TKey);

			PropertyDescriptor pd = TypeDescriptor.GetProperties(item)[_keyPropertyName];
			return pd != null ? (TKey)pd.GetValue(item) : default(TKey);
		}

		internal TKey GetKey(TItem item)
		{
			return _keyGetter(item);
		}

		public bool ContainsKey(TKey key)
		{
			return this.IndexOfKey(key) >= 0;
		}

		public int IndexOfKey(TKey key)
		{
			for (int i = 0, count = this.Count; i < count; i++)
			{
				if (_comparer.Equals(_keyGetter(this[i]), key))
					return i;
			}

			return -1;
		}

		public bool TryGetItem(TKey key, out TItem item)
		{
			int index = this.IndexOfKey(key);
			item = index >= 0 ? this[index] : default(TItem);
			return index >= 0;
		}

		private void VerifyKey(TItem item, int ignoreIndex)
		{
			TKey key = _keyGetter(item);

			if (key == null)
				return;

			if (_disallowedKeys != null && _disallowedKeys.Contains(key))
				throw new ArgumentException(string.Format("The key '{0}' is not allowed in this collection.", key));

			for (int i = 0, count = this.Count; i < count; i++)
			{
				if (i != ignoreIndex && _comparer.Equals(_keyGetter(this[i]), key))
					throw new ArgumentException(string.Format("An item with the key '{0}' is already in the collection.", key));
			}
		}

		protected override void InsertItem(int index, TItem item)
		{
			this.VerifyKey(item, -1);
			base.InsertItem(index, item);
		}

		protected override void SetItem(int index, TItem item)
		{
			this.VerifyKey(item, index);
			base.SetItem(index, item);
		}

		#endregion //Methods
	}
}
