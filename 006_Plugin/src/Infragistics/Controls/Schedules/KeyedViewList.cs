/*
 * Exposes a view list whose items can also be looked up by a key, which the supplied getter reads
 * from each item. When useIndexForKeyLookup is set, TryGetItem, ContainsKey and the key indexer
 * query an Index ordered by the key comparer. Without it, they fall back to IndexOfKey, a linear
 * scan that uses the equality comparer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Collections;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// A read-only collection of views created for items from the specified enumerable.
	/// </summary>
	internal class KeyedViewList<TItem, TKey> : Infragistics.Collections.ViewList<TItem>, Infragistics.Collections.IKeyedList<TItem, TKey>
		where TItem : class
	{
		#region Member Variables

		private Func<TItem, TKey> _keyGetter;
		private Index<TItem, TKey> _index;
		private IEqualityComparer<TKey> _keyEqualityComparer;

		#endregion Member Variables

		#region Constructor

		public KeyedViewList(
			System.Collections.IEnumerable source,
			IViewItemFactory<TItem> itemFactory,
			Func<TItem, TKey> keyGetter,
			IEqualityComparer<TKey> keyEqualityComparer = null,
			bool useIndexForKeyLookup = false,
			IComparer<TKey> keyComparerForIndex = null,
			bool hookIntoItems = true,
			Func<ViewList<TItem>, System.Collections.IEnumerable> preverifyCallback = null)
			: base(source, itemFactory, hookIntoItems, preverifyCallback)
		{
			CoreUtilities.ValidateNotNull(keyGetter);

			this._keyGetter = keyGetter;
			this._keyEqualityComparer = null != keyEqualityComparer ? keyEqualityComparer : EqualityComparer<TKey>.Default;
			// The index reads keys through _keyGetter and orders them with keyComparerForIndex, or
			// with Comparer<TKey>.Default when none is given.
			this._index = !useIndexForKeyLookup ? null : new Index<TItem, TKey>(this, i => this._keyGetter(i), null != keyComparerForIndex ? keyComparerForIndex : Comparer<TKey>.Default, null);
		}

		#endregion Constructor

		#region Public Members

		#region Indexer [key]

		public new TItem this[TKey key]
		{
			get
			{
				TItem item;
				this.TryGetItem(key, out item);

				// A missing key leaves item null, so an unknown key throws ArgumentException
				// instead of returning null.
				if (null == item)
				{
					throw new ArgumentException(string.Format("Invalid key {0}", key));
				}

				return item;
			}
		}

		#endregion //Indexer [key]

		#region ContainsKey

		public bool ContainsKey(TKey key)
		{
			if (null == this._index)
			{
				return this.IndexOfKey(key) >= 0;
			}

			// With an index, finding any matching item proves the key is present.
			return null != this._index.GetAnyMatchingItem(key);
		}

		#endregion //ContainsKey

		#region IndexOfKey

		public int IndexOfKey(TKey key)
		{
			// This is always a linear scan with the equality comparer, even when an index exists.
			for (int i = 0, c = this.Count; i < c; i++)
			{
				TItem item = this[i];
				if (this._keyEqualityComparer.Equals(key, this._keyGetter(item)))
				{
					return i;
				}
			}

			return -1;
		}

		#endregion //IndexOfKey

		#region TryGetItem

		public bool TryGetItem(TKey key, out TItem item)
		{
			if (null != this._index)
			{
				item = this._index.GetAnyMatchingItem(key);
				return null != item;
			}

			int index = this.IndexOfKey(key);
			if (index >= 0)
			{
				item = this[index];
				return true;
			}

			item = default(TItem);
			return false;
		}

		#endregion //TryGetItem

		#endregion //Public Members

		#region IKeyedList<TItem,TKey> Members

		/// <summary>
		/// Clearing through IKeyedList forwards to the view list's own
		/// ICollection&lt;TItem&gt;.Clear.
		/// </summary>
		void IKeyedList<TItem, TKey>.Clear()
		{
			((System.Collections.Generic.ICollection<TItem>)this).Clear();
		}

		#endregion
	}

}
