/*
 * A read-only list whose items are filled in lazily by a subclass. The subclass's
 * VerifyList(IList<T>) runs on the first read after the collection is marked dirty.
 * DirtyCollection bumps a version counter, sets the dirty flag and raises Reset, Count and Item[]
 * notifications, so consumers re-read and the rebuild happens at that point. Each notification
 * goes to the standard CollectionChanged and PropertyChanged events and also to a listener list
 * registered through ISupportPropertyChangeNotifications. Mutating interface members route to
 * CoreUtilities.RaiseReadOnlyCollectionException, so the contents change only through the
 * subclass, via Items.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Collections.Specialized;

namespace Infragistics.Collections
{
	/// <summary>
	/// A read only collection class that delays the loading of items until first access in order to prevent unecessary
	/// operations during temporary states.
	/// </summary>
	/// <exclude />
	internal abstract class LazyReadOnlyNotifyCollection<T> : IList, IList<T>, INotifyCollectionChanged, INotifyPropertyChanged, ISupportPropertyChangeNotifications
	{
		#region Constructor

		/// <summary>
		/// The list starts empty while _isDirty starts true, so the first Count, indexer, Contains
		/// or enumeration call triggers the subclass population.
		/// </summary>
		protected LazyReadOnlyNotifyCollection()
		{
			_propChangeListeners = new PropertyChangeListenerList( );
			_items = new List<T>( );
		} 
		#endregion //Constructor

		#region Private/Internal Methods

		/// <summary>
		/// Fills the same list instance that Items exposes; it runs only when the parameterless
		/// VerifyList finds the collection dirty.
		/// </summary>
		protected abstract void VerifyList( IList<T> list );

		protected void VerifyList()
		{
			if ( _isDirty )
			{
				// The flag is cleared before the subclass runs, so a subclass that reads Count or
				// the indexer during the rebuild sees a clean collection and does not recurse back
				// into VerifyList.
				_isDirty = false;
				this.VerifyList( _items );
			}
		}

		internal void NotifyListeners( object sender, string property, object extraInfo )
		{
			this.OnSubObjectPropertyChanged( sender, property, extraInfo );
		}

		/// <summary>
		/// Forwards sender, property name and extra info unchanged to every registered listener;
		/// subclasses can override to intercept.
		/// </summary>
		internal virtual void OnSubObjectPropertyChanged( object sender, string property, object extraInfo )
		{
			if ( _propChangeListeners != null )
				ListenerList.RaisePropertyChanged<object, string>( _propChangeListeners, sender, property, extraInfo );
		}

		/// <summary>
		/// Nothing is rebuilt here; the list is refilled on the next read. The version bump makes
		/// any live enumerator throw on its next MoveNext or Reset.
		/// </summary>
		protected virtual void DirtyCollection()
		{
			_version++;
			_isDirty = true;
			NotifyReset();
		}

		protected virtual void OnCollectionChanged( NotifyCollectionChangedEventArgs e )
		{
			// Copying the field to a local means the null check and the invocation use the same
			// delegate, even if a handler is removed in between.
			var handler = _collectionChangedHandler;

			if( handler != null )
				handler( this, e );

			// let the listners know
			this.NotifyListeners( this, e.Action.ToString(), e );
		}

		protected virtual void OnPropertyChanged( string propertyName )
		{
			var handler = _propertyChangedHandler;

			if( handler != null )
				handler( this, new PropertyChangedEventArgs( propertyName ) );

			// let the listners know
			this.NotifyListeners( this, propertyName, null );
		}

		/// <summary>
		/// Listeners see three notifications in order: a property named "Reset" carrying ResetArgs
		/// as extra info, then "Count", then "Item[]".
		/// </summary>
		protected void NotifyReset()
		{
			this.OnCollectionChanged( ResetArgs );
			this.OnPropertyChanged( "Count" );
			this.OnPropertyChanged( "Item[]" );
		}
		#endregion //Private/Internal Methods		
		
		#region Fields

		#region Private

		/// <summary>
		/// A single args instance, shared by every collection of this type, is reused for each
		/// reset notification.
		/// </summary>
		private static readonly NotifyCollectionChangedEventArgs ResetArgs = new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Reset );

		/// <summary>
		/// The backing list is owned by this class; subclasses reach it only through Items or the
		/// VerifyList argument.
		/// </summary>
		private List<T> _items;

		private bool _isDirty = true;
		private NotifyCollectionChangedEventHandler _collectionChangedHandler;
		private PropertyChangedEventHandler _propertyChangedHandler;
		private PropertyChangeListenerList _propChangeListeners;

		/// <summary>
		/// This counter is compared by Enumerator to detect a DirtyCollection call made during
		/// enumeration.
		/// </summary>
		private int _version;

		#endregion //Private

		#endregion //Fields

		#region Properties

		#region Public Readonly
		
		public T this[int index]
		{
			get
			{
				this.VerifyList();
				return _items[index];
			}
		}

		#endregion Public Readonly

		#region Internal readonly

		/// <summary>
		/// Returns the raw list without verifying, so edits made through it skip both the rebuild
		/// and all notifications; check IsDirty first to know whether the contents are current.
		/// </summary>
		protected IList<T> Items
		{
			get
			{
				return _items;
			}
		}

		/// <summary>
		/// True until the next read rebuilds the list, so subclasses can tell whether Items holds
		/// stale data.
		/// </summary>
		protected bool IsDirty
		{
			get
			{
				return _isDirty;
			}
		} 
		#endregion //Internal readonly

		#endregion //Properties


		#region IList<T>, IList

		#region ICollection<T>

		void ICollection<T>.Add( T item )
		{
			CoreUtilities.RaiseReadOnlyCollectionException();
		}

		void ICollection<T>.Clear()
		{
			CoreUtilities.RaiseReadOnlyCollectionException();
		}

		public bool Contains( T item )
		{
			this.VerifyList();
			return _items.Contains( item );
		}

		void ICollection<T>.CopyTo( T[] array, int arrayIndex )
		{
			this.VerifyList();
			_items.CopyTo( array, arrayIndex );
		}

		public virtual int Count
		{
			get 
			{
				this.VerifyList( );
				return this._items.Count; 
			}
		}

		bool ICollection<T>.IsReadOnly
		{
			get { return true; }
		}

		bool ICollection<T>.Remove( T item )
		{
			CoreUtilities.RaiseReadOnlyCollectionException();
			return false;
		}

		#endregion //ICollection<T>

		#region IList<T>

		public int IndexOf( T item )
		{
			this.VerifyList( );
			return this._items.IndexOf( item );
		}

		void IList<T>.Insert( int index, T item )
		{
			CoreUtilities.RaiseReadOnlyCollectionException();
		}

		void IList<T>.RemoveAt( int index )
		{
			CoreUtilities.RaiseReadOnlyCollectionException();
		}

		T IList<T>.this[ int index ]
		{
			get
			{
				this.VerifyList( );
				return this._items[ index ];
			}
			set
			{
				CoreUtilities.RaiseReadOnlyCollectionException();
			}
		}

		#endregion //IList<T>

		#region ICollection
		void ICollection.CopyTo( Array array, int index )
		{
			this.VerifyList( );
			( (ICollection)this._items ).CopyTo( array, index );
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		/// <summary>
		/// The inner list itself serves as the lock object; no member of this class takes that
		/// lock.
		/// </summary>
		object ICollection.SyncRoot
		{
			get { return _items; }
		}

		#endregion //ICollection

		#region IList
		int IList.Add( object value )
		{
			CoreUtilities.RaiseReadOnlyCollectionException();
			return -1;
		}

		void IList.Clear( )
		{
			CoreUtilities.RaiseReadOnlyCollectionException();
		}

		bool IList.Contains( object value )
		{
			this.VerifyList( );
			return ( (IList)this._items ).Contains( value );
		}

		int IList.IndexOf( object value )
		{
			this.VerifyList( );
			return ( (IList)this._items ).IndexOf( value );
		}

		void IList.Insert( int index, object value )
		{
			CoreUtilities.RaiseReadOnlyCollectionException();
		}

		bool IList.IsFixedSize
		{
			get { return false; }
		}

		bool IList.IsReadOnly
		{
			get { return true; }
		}

		void IList.Remove( object value )
		{
			CoreUtilities.RaiseReadOnlyCollectionException();
		}

		void IList.RemoveAt( int index )
		{
			CoreUtilities.RaiseReadOnlyCollectionException();
		}

		object IList.this[ int index ]
		{
			get
			{
				this.VerifyList();
				return this._items[ index ];
			}
			set
			{
				CoreUtilities.RaiseReadOnlyCollectionException();
			}
		}

		#endregion //IList

		#endregion //IList, IList<T>	

		#region IEnumerable
		IEnumerator IEnumerable.GetEnumerator( )
		{
			return new Enumerator( this );
		}

		public IEnumerator<T> GetEnumerator()
		{
			return new Enumerator( this );
		}

		/// <summary>
		/// Reads through the collection's Count and indexer rather than a copy, so edits made in
		/// place through Items, which leave the version unchanged, show up mid-enumeration.
		/// </summary>
		private class Enumerator : IEnumerator<T>
		{
			private LazyReadOnlyNotifyCollection<T> _collection;

			private int _version;
			private T _current;
			private int _index;


			internal Enumerator( LazyReadOnlyNotifyCollection<T> collection )
			{
				_collection = collection;

				// cause the list to get created so the snapshot is after it is initialized
				collection.VerifyList( );

				// The version is captured after VerifyList, so a collection that was dirty at
				// creation does not count as changed.
				_version = collection._version;

				this.Reset( );
			}

			private void ThrowIfVersionChanged()
			{
				if (_version != _collection._version)
				{
					throw new InvalidOperationException();
				}
			}

			#region IEnumerator<T> Members

			public void Dispose( )
			{
			}

			object IEnumerator.Current
			{
				get { return _current; }
			}

			public bool MoveNext( )
			{
				// Checking the version first means a DirtyCollection call made during enumeration
				// throws here, before Count or the indexer can silently rebuild the list.
				this.ThrowIfVersionChanged();
				if ( _index < _collection.Count )
				{
					_current = _collection[ _index ];
					_index++;
					return true;
				}
				// Pinning the index at Count makes further MoveNext calls keep returning false,
				// with Current at default(T).
				_index = _collection.Count;
				_current = default( T );
				return false;

			}

			public void Reset()
			{
				this.ThrowIfVersionChanged();
				_index = 0;
				_current = default( T );
			}

			public T Current
			{
				get { return _current; }
			}
			#endregion
		}

		#endregion //IEnumerable

		#region INotifyCollectionChanged
		public event NotifyCollectionChangedEventHandler CollectionChanged
		{
			add
			{
				// Handlers are combined into the private field that OnCollectionChanged reads.
				this._collectionChangedHandler = Delegate.Combine( _collectionChangedHandler, value ) as NotifyCollectionChangedEventHandler;
			}
			remove
			{
				this._collectionChangedHandler = Delegate.Remove( _collectionChangedHandler, value ) as NotifyCollectionChangedEventHandler;
			}
		}
		#endregion //INotifyCollectionChanged

		#region INotifyPropertyChanged
		/// <summary>
		/// Implemented explicitly, so subscribers must go through INotifyPropertyChanged.
		/// </summary>
		event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
		{
			add
			{
				this._propertyChangedHandler = Delegate.Combine( _propertyChangedHandler, value ) as PropertyChangedEventHandler;
			}
			remove
			{
				this._propertyChangedHandler = Delegate.Remove( _propertyChangedHandler, value ) as PropertyChangedEventHandler;
			}
		}
		#endregion //INotifyPropertyChanged

		#region ISupportPropertyChangeNotifications Members

		void ITypedSupportPropertyChangeNotifications<object, string>.AddListener( ITypedPropertyChangeListener<object, string> listener, bool useWeakReference )
		{
			// Each listener added here receives every notification sent through NotifyListeners,
			// optionally held by a weak reference.
			_propChangeListeners.Add( listener, useWeakReference );
		}

		void ITypedSupportPropertyChangeNotifications<object, string>.RemoveListener( ITypedPropertyChangeListener<object, string> listener )
		{
			_propChangeListeners.Remove( listener );
		}

		#endregion
	}
}
