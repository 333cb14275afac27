// Stand-in for Infragistics' shared base library (outside code): a read-only view of a list that passes on
// the list's change notifications.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Infragistics.Collections
{
	/// <summary>A read-only wrapper around a list that raises the list's collection and property changes as its own.</summary>
	public class ReadOnlyNotifyCollection<T> : IList<T>, IList, INotifyCollectionChanged, INotifyPropertyChanged, ISupportPropertyChangeNotifications
	{
		private IList<T> _source;
		private PropertyChangeListenerList _listeners;

		public ReadOnlyNotifyCollection(IList<T> source)
		{
			CoreUtilities.ValidateNotNull(source, "source");
			_source = source;

			INotifyCollectionChanged ncc = source as INotifyCollectionChanged;

			if (ncc != null)
				ncc.CollectionChanged += this.OnSourceCollectionChanged;

			INotifyPropertyChanged npc = source as INotifyPropertyChanged;

			if (npc != null)
				npc.PropertyChanged += this.OnSourcePropertyChanged;
		}

		/// <summary>Makes the collection a view of another list (raising a Reset).</summary>
		public void SetSourceCollection(IList<T> source)
		{
			CoreUtilities.ValidateNotNull(source, "source");

			if (source == _source)
				return;

			INotifyCollectionChanged oldNcc = _source as INotifyCollectionChanged;

			if (oldNcc != null)
				oldNcc.CollectionChanged -= this.OnSourceCollectionChanged;

			INotifyPropertyChanged oldNpc = _source as INotifyPropertyChanged;

			if (oldNpc != null)
				oldNpc.PropertyChanged -= this.OnSourcePropertyChanged;

			_source = source;

			INotifyCollectionChanged ncc = source as INotifyCollectionChanged;

			if (ncc != null)
				ncc.CollectionChanged += this.OnSourceCollectionChanged;

			INotifyPropertyChanged npc = source as INotifyPropertyChanged;

			if (npc != null)
				npc.PropertyChanged += this.OnSourcePropertyChanged;

			this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}

		protected IList<T> Source
		{
			get { return _source; }
		}

		public event NotifyCollectionChangedEventHandler CollectionChanged;

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.OnCollectionChanged(e);
		}

		private void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var handler = this.PropertyChanged;

			if (handler != null)
				handler(this, e);
		}

		protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			var handler = this.CollectionChanged;

			if (handler != null)
				handler(this, e);

			this.NotifyListeners(this, e.Action.ToString(), e);
		}

		protected void NotifyListeners(object sender, string property, object extraInfo)
		{
			if (_listeners != null)
				_listeners.OnPropertyValueChanged(sender, property, extraInfo);
		}

		protected PropertyChangeListenerList Listeners
		{
			get
			{
				if (_listeners == null)
					_listeners = new PropertyChangeListenerList();

				return _listeners;
			}
		}

		public T this[int index]
		{
			get { return _source[index]; }
			set { CoreUtilities.RaiseReadOnlyCollectionException(); }
		}

		public int Count
		{
			get { return _source.Count; }
		}

		public bool IsReadOnly
		{
			get { return true; }
		}

		public bool Contains(T item)
		{
			return _source.Contains(item);
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			_source.CopyTo(array, arrayIndex);
		}

		public int IndexOf(T item)
		{
			return _source.IndexOf(item);
		}

		public IEnumerator<T> GetEnumerator()
		{
			return _source.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _source.GetEnumerator();
		}

		void ICollection<T>.Add(T item) { CoreUtilities.RaiseReadOnlyCollectionException(); }
		void ICollection<T>.Clear() { CoreUtilities.RaiseReadOnlyCollectionException(); }
		bool ICollection<T>.Remove(T item) { CoreUtilities.RaiseReadOnlyCollectionException(); return false; }
		void IList<T>.Insert(int index, T item) { CoreUtilities.RaiseReadOnlyCollectionException(); }
		void IList<T>.RemoveAt(int index) { CoreUtilities.RaiseReadOnlyCollectionException(); }

		object IList.this[int index]
		{
			get { return _source[index]; }
			set { CoreUtilities.RaiseReadOnlyCollectionException(); }
		}

		bool IList.IsFixedSize { get { return true; } }
		bool ICollection.IsSynchronized { get { return false; } }
		object ICollection.SyncRoot { get { return this; } }
		int IList.Add(object value) { CoreUtilities.RaiseReadOnlyCollectionException(); return -1; }
		void IList.Clear() { CoreUtilities.RaiseReadOnlyCollectionException(); }
		bool IList.Contains(object value) { return value is T && _source.Contains((T)value); }
		int IList.IndexOf(object value) { return value is T ? _source.IndexOf((T)value) : -1; }
		void IList.Insert(int index, object value) { CoreUtilities.RaiseReadOnlyCollectionException(); }
		void IList.Remove(object value) { CoreUtilities.RaiseReadOnlyCollectionException(); }
		void IList.RemoveAt(int index) { CoreUtilities.RaiseReadOnlyCollectionException(); }

		void ICollection.CopyTo(Array array, int index)
		{
			foreach (T item in _source)
				array.SetValue(item, index++);
		}

		void ITypedSupportPropertyChangeNotifications<object, string>.AddListener(ITypedPropertyChangeListener<object, string> listener, bool useWeakReference)
		{
			this.Listeners.Add(listener, useWeakReference);
		}

		void ITypedSupportPropertyChangeNotifications<object, string>.RemoveListener(ITypedPropertyChangeListener<object, string> listener)
		{
			this.Listeners.Remove(listener);
		}
	}
}
