// Stand-in for Infragistics' shared base library (outside code): an observable collection with range
// operations, update batching, item hooks and property change listeners.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Infragistics.Collections
{
	/// <summary>
	/// An <see cref="ObservableCollection{T}"/> that can add and remove ranges, batch its change notifications
	/// between <see cref="BeginUpdate"/> and <see cref="EndUpdate"/>, call hooks around each item added or
	/// removed, and pass its changes (and, when asked, its items' changes) to registered listeners.
	/// </summary>
	public class ObservableCollectionExtended<T> : ObservableCollection<T>, ISupportPropertyChangeNotifications
	{
		private readonly bool _notifyOnItemPropertyChanges;
		private readonly bool _useWeakReferenceForItems;
		private PropertyChangeListenerList _propChangeListeners;
		private int _updateCount;
		private bool _changedDuringUpdate;

		public ObservableCollectionExtended()
			: this(false, false)
		{
		}

		public ObservableCollectionExtended(IEnumerable<T> items)
			: this(false, false)
		{
			if (items != null)
				this.AddRange(items);
		}

		/// <param name="notifyOnItemPropertyChanges">Whether the items' own property changes are passed to the listeners.</param>
		/// <param name="useWeakReferenceForItems">Whether the collection listens to its items weakly.</param>
		public ObservableCollectionExtended(bool notifyOnItemPropertyChanges, bool useWeakReferenceForItems)
		{
			_notifyOnItemPropertyChanges = notifyOnItemPropertyChanges;
			_useWeakReferenceForItems = useWeakReferenceForItems;
		}

		#region Properties

		/// <summary>The listeners informed of the changes of this collection.</summary>
		public PropertyChangeListenerList PropChangeListeners
		{
			get
			{
				if (_propChangeListeners == null)
					_propChangeListeners = new PropertyChangeListenerList();

				return _propChangeListeners;
			}
		}

		public bool IsUpdating
		{
			get { return _updateCount > 0; }
		}

		/// <summary>Whether <see cref="OnItemAdded"/> and <see cref="OnItemRemoved"/> etc. are called for each item.</summary>
		protected virtual bool NotifyItemsChanged
		{
			get { return _notifyOnItemPropertyChanges; }
		}

		#endregion //Properties

		#region Methods

		public void AddRange(IEnumerable<T> collection)
		{
			this.InsertRange(this.Count, collection);
		}

		public virtual void InsertRange(int index, IEnumerable<T> collection)
		{
			if (collection == null)
				return;

			this.BeginUpdate();

			try
			{
				foreach (T item in new List<T>(collection))
					this.InsertItem(index++, item);
			}
			finally
			{
				this.EndUpdate();
			}
		}

		public virtual void RemoveRange(int index, int count)
		{
			this.BeginUpdate();

			try
			{
				for (int i = index + count - 1; i >= index; i--)
					this.RemoveItem(i);
			}
			finally
			{
				this.EndUpdate();
			}
		}

		/// <summary>Replaces the contents of the collection with the given items.</summary>
		public void ReInitialize(IEnumerable<T> items)
		{
			this.BeginUpdate();

			try
			{
				this.Clear();

				if (items != null)
				{
					foreach (T item in new List<T>(items))
						this.InsertItem(this.Count, item);
				}
			}
			finally
			{
				this.EndUpdate();
			}
		}

		public void BeginUpdate()
		{
			_updateCount++;
		}

		public void EndUpdate()
		{
			if (_updateCount == 0)
				return;

			_updateCount--;

			if (_updateCount == 0)
			{
				this.OnEndUpdate();

				if (_changedDuringUpdate)
				{
					_changedDuringUpdate = false;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Count"));
					this.OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
					this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
				}
			}
		}

		protected virtual void OnEndUpdate()
		{
		}

		protected virtual void OnItemAdding(T itemAdded)
		{
		}

		protected virtual void OnItemAdded(T itemAdded)
		{
			if (_notifyOnItemPropertyChanges)
			{
				var notifier = itemAdded as ITypedSupportPropertyChangeNotifications<object, string>;

				if (notifier != null)
					notifier.AddListener(this.PropChangeListeners, _useWeakReferenceForItems);
			}
		}

		protected virtual void OnItemRemoving(T itemRemoved)
		{
		}

		protected virtual void OnItemRemoved(T itemRemoved)
		{
			if (_notifyOnItemPropertyChanges)
			{
				var notifier = itemRemoved as ITypedSupportPropertyChangeNotifications<object, string>;

				if (notifier != null && _propChangeListeners != null)
					notifier.RemoveListener(_propChangeListeners);
			}
		}

		#endregion //Methods

		#region Base class overrides

		protected override void InsertItem(int index, T item)
		{
			bool notify = this.NotifyItemsChanged;

			if (notify)
				this.OnItemAdding(item);

			base.InsertItem(index, item);

			if (notify)
				this.OnItemAdded(item);
		}

		protected override void RemoveItem(int index)
		{
			bool notify = this.NotifyItemsChanged;
			T item = this[index];

			if (notify)
				this.OnItemRemoving(item);

			base.RemoveItem(index);

			if (notify)
				this.OnItemRemoved(item);
		}

		protected override void SetItem(int index, T item)
		{
			bool notify = this.NotifyItemsChanged;
			T oldItem = this[index];

			if (notify)
			{
				this.OnItemRemoving(oldItem);
				this.OnItemAdding(item);
			}

			base.SetItem(index, item);

			if (notify)
			{
				this.OnItemRemoved(oldItem);
				this.OnItemAdded(item);
			}
		}

		protected override void ClearItems()
		{
			bool notify = this.NotifyItemsChanged;
			List<T> oldItems = notify ? new List<T>(this) : null;

			if (notify)
			{
				foreach (T item in oldItems)
					this.OnItemRemoving(item);
			}

			base.ClearItems();

			if (notify)
			{
				foreach (T item in oldItems)
					this.OnItemRemoved(item);
			}
		}

		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			if (_updateCount > 0)
			{
				_changedDuringUpdate = true;
				return;
			}

			base.OnCollectionChanged(e);

			if (_propChangeListeners != null)
				_propChangeListeners.OnCollectionChanged(this, e);
		}

		protected override void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (_updateCount > 0)
			{
				_changedDuringUpdate = true;
				return;
			}

			base.OnPropertyChanged(e);
		}

		#endregion //Base class overrides

		#region ISupportPropertyChangeNotifications

		void ITypedSupportPropertyChangeNotifications<object, string>.AddListener(ITypedPropertyChangeListener<object, string> listener, bool useWeakReference)
		{
			this.PropChangeListeners.Add(listener, useWeakReference);
		}

		void ITypedSupportPropertyChangeNotifications<object, string>.RemoveListener(ITypedPropertyChangeListener<object, string> listener)
		{
			this.PropChangeListeners.Remove(listener);
		}

		#endregion //ISupportPropertyChangeNotifications
	}
}
