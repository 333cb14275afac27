// Stand-in for Infragistics' shared base library (outside code): looks items up by a key.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Infragistics
{
	/// <summary>
	/// Finds the items of a source collection by a key taken from each item. The lookup reads the source as
	/// it is now, so that added/removed items and changed keys are always seen; the given callback is told
	/// of the source's collection changes.
	/// </summary>
	public class Index<TItem, TKey> : IEnumerable<TItem>
	{
		private readonly IEnumerable _source;
		private readonly Func<TItem, TKey> _keyGetter;
		private readonly IComparer<TKey> _comparer;

		public Index(IEnumerable source, Func<TItem, TKey> keyGetter, IComparer<TKey> comparer, Action<NotifyCollectionChangedEventArgs> onSourceChanged)
		{
			CoreUtilities.ValidateNotNull(source, "source");
			CoreUtilities.ValidateNotNull(keyGetter, "keyGetter");

			_source = source;
			_keyGetter = keyGetter;
			_comparer = comparer ?? Comparer<TKey>.Default;

			INotifyCollectionChanged ncc = source as INotifyCollectionChanged;

			if (ncc != null && onSourceChanged != null)
				ncc.CollectionChanged += (s, e) => onSourceChanged(e);
		}

		/// <summary>The items whose key matches.</summary>
		public IEnumerable<TItem> GetMatchingItems(TKey key)
		{
			List<TItem> result = new List<TItem>();

			foreach (TItem item in this)
			{
				if (_comparer.Compare(_keyGetter(item), key) == 0)
					result.Add(item);
			}

			return result;
		}

		/// <summary>The first item whose key matches, or the default value.</summary>
		public TItem GetAnyMatchingItem(TKey key)
		{
			foreach (TItem item in this)
			{
				if (_comparer.Compare(_keyGetter(item), key) == 0)
					return item;
			}

			return default(TItem);
		}

		public IEnumerator<TItem> GetEnumerator()
		{
			foreach (object item in _source)
			{
				if (item is TItem)
					yield return (TItem)item;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
