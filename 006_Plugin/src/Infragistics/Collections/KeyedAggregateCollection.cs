using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Infragistics.Collections
{
	/// <summary>
	/// A read-only keyed list showing the items of several keyed collections one after the other; it raises
	/// a reset when any of them changes.
	/// </summary>
	public class KeyedAggregateCollection<TItem, TKey> : IKeyedList<TItem, TKey>, INotifyCollectionChanged, INotifyPropertyChanged, ISupportPropertyChangeNotifications
	{
		#region Member Variables

		private IList<KeyedObservableCollection<TItem, TKey>> _collections = new KeyedObservableCollection<TItem, TKey>[0];
		private readonly PropertyChangeListenerList _listeners = new PropertyChangeListenerList();

		#endregion //Member Variables

		#region Properties

		/// <summary>The collections shown, in order.</summary>
		public IList<KeyedObservableCollection<TItem, TKey>> Collections
		{
			get { return _collections; }
			set
			{
				foreach (var c in _collections)
					c.CollectionChanged -= this.OnSourceCollectionChanged;

				_collections = value ?? new KeyedObservableCollection<TItem, TKey>[0];

				foreach (var c in _collections)
					c.CollectionChanged += this.OnSourceCollectionChanged;

				this.RaiseReset();
			}
		}

		private IEnumerable<TItem> Items
		{
			get { return _collections.SelectMany(c => c); }
		}

		public int Count
		{
			get { return _collections.Sum(c => c.Count); }
		}

		public TItem this[int index]
		{
			get
			{
				foreach (var c in _collections)
				{
					if (index < c.Count)
						return c[index];

					index -= c.Count;
				}

				throw new ArgumentOutOfRangeException("index");
			}
			set { CoreUtilities.RaiseReadOnlyCollectionException(); }
		}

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

		public bool IsReadOnly
		{
			get { return true; }
		}

		#endregion //Properties

		#region Events

		public event NotifyCollectionChangedEventHandler CollectionChanged;

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion //Events

		#region Methods

		public bool ContainsKey(TKey key)
		{
			return _collections.Any(c => c.ContainsKey(key));
		}

		public int IndexOfKey(TKey key)
		{
			int offset = 0;

			foreach (var c in _collections)
			{
				int index = c.IndexOfKey(key);

				if (index >= 0)
					return offset + index;

				offset += c.Count;
			}

			return -1;
		}

		public bool TryGetItem(TKey key, out TItem item)
		{
			foreach (var c in _collections)
			{
				if (c.TryGetItem(key, out item))
					return true;
			}

			item = default(TItem);
			return false;
		}

		public int IndexOf(TItem item)
		{
			int i = 0;

			foreach (TItem x in this.Items)
			{
				if (EqualityComparer<TItem>.Default.Equals(x, item))
					return i;

				i++;
			}

			return -1;
		}

		public bool Contains(TItem item)
		{
			return this.IndexOf(item) >= 0;
		}

		public void CopyTo(TItem[] array, int arrayIndex)
		{
			foreach (TItem item in this.Items)
				array[arrayIndex++] = item;
		}

		public IEnumerator<TItem> GetEnumerator()
		{
			return this.Items.ToList().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.RaiseReset();
		}

		private void RaiseReset()
		{
			var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
			var handler = this.CollectionChanged;

			if (handler != null)
				handler(this, args);

			var propHandler = this.PropertyChanged;

			if (propHandler != null)
			{
				propHandler(this, new PropertyChangedEventArgs("Count"));
				propHandler(this, new PropertyChangedEventArgs("Item[]"));
			}

			_listeners.OnCollectionChanged(this, args);
		}

		#endregion //Methods

		#region Read-only members

		void ICollection<TItem>.Add(TItem item) { CoreUtilities.RaiseReadOnlyCollectionException(); }
		void IKeyedList<TItem, TKey>.Clear() { CoreUtilities.RaiseReadOnlyCollectionException(); }
		void ICollection<TItem>.Clear() { CoreUtilities.RaiseReadOnlyCollectionException(); }
		bool ICollection<TItem>.Remove(TItem item) { CoreUtilities.RaiseReadOnlyCollectionException(); return false; }
		void IList<TItem>.Insert(int index, TItem item) { CoreUtilities.RaiseReadOnlyCollectionException(); }
		void IList<TItem>.RemoveAt(int index) { CoreUtilities.RaiseReadOnlyCollectionException(); }

		object IList.this[int index]
		{
			get { return this[index]; }
			set { CoreUtilities.RaiseReadOnlyCollectionException(); }
		}

		bool IList.IsFixedSize { get { return true; } }
		bool IList.IsReadOnly { get { return true; } }
		bool ICollection.IsSynchronized { get { return false; } }
		object ICollection.SyncRoot { get { return this; } }
		int IList.Add(object value) { CoreUtilities.RaiseReadOnlyCollectionException(); return -1; }
		void IList.Clear() { CoreUtilities.RaiseReadOnlyCollectionException(); }
		bool IList.Contains(object value) { return value is TItem && this.Contains((TItem)value); }
		int IList.IndexOf(object value) { return value is TItem ? this.IndexOf((TItem)value) : -1; }
		void IList.Insert(int index, object value) { CoreUtilities.RaiseReadOnlyCollectionException(); }
		void IList.Remove(object value) { CoreUtilities.RaiseReadOnlyCollectionException(); }
		void IList.RemoveAt(int index) { CoreUtilities.RaiseReadOnlyCollectionException(); }

		void ICollection.CopyTo(Array array, int index)
		{
			foreach (TItem item in this.Items)
				array.SetValue(item, index++);
		}

		void ITypedSupportPropertyChangeNotifications<object, string>.AddListener(ITypedPropertyChangeListener<object, string> listener, bool useWeakReference)
		{
			_listeners.Add(listener, useWeakReference);
		}

		void ITypedSupportPropertyChangeNotifications<object, string>.RemoveListener(ITypedPropertyChangeListener<object, string> listener)
		{
			_listeners.Remove(listener);
		}

		#endregion //Read-only members
	}
}
