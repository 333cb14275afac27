// Stand-in for Infragistics' shared base library (outside code): a list that does not keep its items alive.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Collections
{
	/// <summary>A list holding its items through weak references; collected items are skipped.</summary>
	public class WeakList<T> : IList<T> where T : class
	{
		private readonly List<WeakReference> _items = new List<WeakReference>();

		private void Compact()
		{
			_items.RemoveAll(wr => CoreUtilities.GetWeakReferenceTargetSafe(wr) == null);
		}

		public T this[int index]
		{
			get { this.Compact(); return (T)CoreUtilities.GetWeakReferenceTargetSafe(_items[index]); }
			set { this.Compact(); _items[index] = new WeakReference(value); }
		}

		public int Count
		{
			get { this.Compact(); return _items.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public void Add(T item)
		{
			_items.Add(new WeakReference(item));
		}

		public void Clear()
		{
			_items.Clear();
		}

		public bool Contains(T item)
		{
			return this.IndexOf(item) >= 0;
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			foreach (T item in this)
				array[arrayIndex++] = item;
		}

		public int IndexOf(T item)
		{
			this.Compact();
			return _items.FindIndex(wr => object.ReferenceEquals(CoreUtilities.GetWeakReferenceTargetSafe(wr), item));
		}

		public void Insert(int index, T item)
		{
			this.Compact();
			_items.Insert(index, new WeakReference(item));
		}

		public bool Remove(T item)
		{
			int index = this.IndexOf(item);

			if (index < 0)
				return false;

			_items.RemoveAt(index);
			return true;
		}

		public void RemoveAt(int index)
		{
			this.Compact();
			_items.RemoveAt(index);
		}

		public IEnumerator<T> GetEnumerator()
		{
			foreach (WeakReference wr in _items.ToArray())
			{
				T item = (T)CoreUtilities.GetWeakReferenceTargetSafe(wr);

				if (item != null)
					yield return item;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
