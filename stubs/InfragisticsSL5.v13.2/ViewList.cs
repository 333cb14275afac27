// Stand-in for Infragistics' shared base library (outside code): the view items of a list of data items.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Infragistics.Collections
{
	/// <summary>
	/// A read-only list of the view items standing for the data items of a source list, made by a view item
	/// factory. It follows the source's changes: a change marks it dirty and it is rebuilt when next read.
	/// </summary>
	public class ViewList<T> : IList<T>, IList, INotifyCollectionChanged, INotifyPropertyChanged, ISupportPropertyChangeNotifications where T : class
	{
		#region Member Variables

		private readonly IEnumerable _source;
		private readonly IViewItemFactory<T> _factory;
		private readonly bool _hookIntoItems;
		private readonly Func<ViewList<T>, IEnumerable> _preverifyCallback;
		private readonly PropertyChangeListenerList _listeners = new PropertyChangeListenerList();
		private List<T> _items = new List<T>();
		private bool _isDirty = true;
		private bool _isVerifying;

		#endregion //Member Variables

		#region Constructor

		public ViewList(IEnumerable source, IViewItemFactory<T> itemFactory, bool hookIntoItems, Func<ViewList<T>, IEnumerable> preverifyCallback = null)
		{
			_source = source;
			_factory = itemFactory;
			_hookIntoItems = hookIntoItems;
			_preverifyCallback = preverifyCallback;

			INotifyCollectionChanged ncc = source as INotifyCollectionChanged;

			if (ncc != null)
				ncc.CollectionChanged += this.OnSourceCollectionChanged;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>The source list of data items.</summary>
		public IEnumerable SourceItems
		{
			get { return _source; }
		}

		/// <summary>Whether the source changed since the list was last built.</summary>
		public bool IsDirty
		{
			get { return _isDirty; }
		}

		public int Count
		{
			get { this.VerifyList(); return _items.Count; }
		}

		public T this[int index]
		{
			get { this.VerifyList(); return _items[index]; }
			set { CoreUtilities.RaiseReadOnlyCollectionException(); }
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

		/// <summary>Rebuilds the list from the source when it is dirty.</summary>
		public void VerifyList()
		{
			if (!_isDirty || _isVerifying)
				return;

			_isVerifying = true;

			try
			{
				IEnumerable source = _preverifyCallback != null ? _preverifyCallback(this) ?? _source : _source;
				List<T> items = new List<T>();

				if (source != null && _factory != null)
				{
					foreach (object dataItem in source)
					{
						T item = _factory.CreateViewItem(dataItem);

						if (item != null)
							items.Add(item);
					}
				}

				_items = items;
				_isDirty = false;
			}
			finally
			{
				_isVerifying = false;
			}
		}

		/// <summary>Marks the list dirty and tells the listeners it was reset.</summary>
		public void Invalidate()
		{
			_isDirty = true;
			this.RaiseReset();
		}

		/// <summary>The data item a view item stands for.</summary>
		public object GetDataItem(T item)
		{
			return _factory != null ? _factory.GetDataItem(item) : null;
		}

		private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.Invalidate();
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

		public int IndexOf(T item)
		{
			this.VerifyList();
			return _items.IndexOf(item);
		}

		public bool Contains(T item)
		{
			return this.IndexOf(item) >= 0;
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			this.VerifyList();
			_items.CopyTo(array, arrayIndex);
		}

		public IEnumerator<T> GetEnumerator()
		{
			this.VerifyList();
			return _items.ToList().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion //Methods

		#region Read-only members

		void ICollection<T>.Add(T item) { CoreUtilities.RaiseReadOnlyCollectionException(); }
		void ICollection<T>.Clear() { CoreUtilities.RaiseReadOnlyCollectionException(); }
		bool ICollection<T>.Remove(T item) { CoreUtilities.RaiseReadOnlyCollectionException(); return false; }
		void IList<T>.Insert(int index, T item) { CoreUtilities.RaiseReadOnlyCollectionException(); }
		void IList<T>.RemoveAt(int index) { CoreUtilities.RaiseReadOnlyCollectionException(); }

		object IList.this[int index]
		{
			get { return this[index]; }
			set { CoreUtilities.RaiseReadOnlyCollectionException(); }
		}

		bool IList.IsFixedSize { get { return false; } }
		bool IList.IsReadOnly { get { return true; } }
		bool ICollection.IsSynchronized { get { return false; } }
		object ICollection.SyncRoot { get { return this; } }
		int IList.Add(object value) { CoreUtilities.RaiseReadOnlyCollectionException(); return -1; }
		void IList.Clear() { CoreUtilities.RaiseReadOnlyCollectionException(); }
		bool IList.Contains(object value) { return value is T && this.Contains((T)value); }
		int IList.IndexOf(object value) { return value is T ? this.IndexOf((T)value) : -1; }
		void IList.Insert(int index, object value) { CoreUtilities.RaiseReadOnlyCollectionException(); }
		void IList.Remove(object value) { CoreUtilities.RaiseReadOnlyCollectionException(); }
		void IList.RemoveAt(int index) { CoreUtilities.RaiseReadOnlyCollectionException(); }

		void ICollection.CopyTo(Array array, int index)
		{
			foreach (T item in this)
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
