using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Infragistics.Collections
{
    /// <summary>
    /// Represents an adapter collection bound to the source collection
    /// that is NOT inheriting from ObservableCollection but implments the INotifyCollectionChanged interface.
    /// </summary>
    /// <typeparam name="TWrapper"></typeparam>
    /// <typeparam name="TItem"></typeparam>
    internal class AdapterNotifyCollection<TWrapper, TItem> : IList<TWrapper>, IList, INotifyCollectionChanged, INotifyPropertyChanged
    {
        #region Members

        private IList<TItem> _source;
        private Func<TItem, TWrapper> _toWrapperCallback;
        private Func<TWrapper, TItem> _toItemCallback;

        /// <summary>
        /// Handlers notified when a property of the collection changes.
        /// </summary>
        protected PropertyChangedEventHandler PropertyChanged;

        #endregion // Members

        #region Constructor

        /// <summary>
        /// Creates an instance of the adapter collection.
        /// </summary>
        /// <param name="source">A source item collection.</param>
        /// <param name="toWrapperCallback">An item wrapper creator callback.</param>
        /// <param name="toItemCallback">A source item creator callback.</param>
        public AdapterNotifyCollection(IList<TItem> source, Func<TItem, TWrapper> toWrapperCallback, Func<TWrapper, TItem> toItemCallback)
        {
            CoreUtilities.ValidateNotNull(toWrapperCallback, "toWrapperCallback");
            CoreUtilities.ValidateNotNull(toItemCallback, "toItemCallback");

            this._toWrapperCallback = toWrapperCallback;
            this._toItemCallback = toItemCallback;

            Initialize(source);
        }

        #endregion // Constructor

        #region Methods

        /// <summary>
        /// Initializes the adapter collection.
        /// </summary>
        /// <param name="source">A source item collection.</param>
        public void Initialize(IList<TItem> source)
        {
            if (source != null && source == this._source)
                return;

            if (this._source != null)
            {
                INotifyCollectionChanged sourceCollectionChanged = this._source as INotifyCollectionChanged;
                if (sourceCollectionChanged != null)
                    sourceCollectionChanged.CollectionChanged -= this.OnSourceCollectionChanged;

                INotifyPropertyChanged sourcePropertyChanged = this._source as INotifyPropertyChanged;
                if (sourcePropertyChanged != null)
                    sourcePropertyChanged.PropertyChanged -= this.OnSourceCollectionPropertyChanged;
            }

            this._source = source;
            
            if (this._source != null)
            {
                INotifyCollectionChanged sourceCollectionChanged = this._source as INotifyCollectionChanged;

                if (sourceCollectionChanged != null)
                    sourceCollectionChanged.CollectionChanged += new NotifyCollectionChangedEventHandler(OnSourceCollectionChanged);

                INotifyPropertyChanged sourcePropertyChanged = this._source as INotifyPropertyChanged;

                if (sourcePropertyChanged != null)
                    sourcePropertyChanged.PropertyChanged += new PropertyChangedEventHandler(OnSourceCollectionPropertyChanged);
            }

            if (this._source == null)
                this._source = new TItem[0];

            this.OnCollectionReset();        
        }

        private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedEventHandler eh = CollectionChanged;
            if (eh != null)
                eh(this, e);
        }

        private void OnCollectionReset()
        {
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            this.OnPropertyChanged("Item[]");
            this.OnPropertyChanged("Count");
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler eh = PropertyChanged;
            if (eh != null)
                eh(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion // Methods

        #region Event Handlers

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedEventHandler eh = this.CollectionChanged;

            if (eh == null)
                return;

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (e.NewItems.Count > 1)
                    {
                        e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
                    }
                    else
                    {
                        e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new TWrapper[] { this._toWrapperCallback((TItem)e.NewItems[0]) }, e.NewStartingIndex);
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    if (e.NewItems.Count > 1)
                    {
                        e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
                    }
                    else
                    {
                        e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, new TWrapper[] { this._toWrapperCallback((TItem)e.NewItems[0]) }, new TWrapper[] { this._toWrapperCallback((TItem)e.OldItems[0]) }, e.NewStartingIndex);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    if (e.OldItems.Count > 1)
                    {
                        e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
                    }
                    else
                    {
                        e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new TWrapper[] { this._toWrapperCallback((TItem)e.OldItems[0]) }, e.OldStartingIndex);
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    if (e.NewItems.Count > 1)
                    {
                        e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
                    }
                    else
                    {
                        e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, new TWrapper[] { this._toWrapperCallback((TItem)e.NewItems[0]) }, e.NewStartingIndex, e.OldStartingIndex);
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    break;
            }            
            eh(this, e);
        }

        private void OnSourceCollectionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler eh = PropertyChanged;
            if (eh != null)
                eh(this, e);
        }

        #endregion // Event Handlers        

        #region Explicit Implementations

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { this.PropertyChanged += value; }
            remove { this.PropertyChanged -= value; }
        }

        #region IEnumerable<TWrapper>

        /// <summary>
        /// Gets an enumerator for the items in the collection.
        /// </summary>
        /// <returns>An enumerator for the items in the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return new Enumerator(this);
        }

        /// <summary>
        /// Gets an enumerator for the items in the collection.
        /// </summary>
        /// <returns>An enumerator for the items in the collection.</returns>
        IEnumerator<TWrapper> IEnumerable<TWrapper>.GetEnumerator()
        {
            return new Enumerator(this);
        }

        #endregion IEnumerable<TWrapper>

        #region ICollection

        /// <summary>
        /// Copies the collection items to the specified array.
        /// </summary>
        /// <param name="array">An array into which the collection items should be copied.</param>
        /// <param name="index">The index at which the first collection item should be pasted into the array.</param>
        void ICollection.CopyTo(Array array, int index)
        {
            for (int i = 0, count = this._source.Count; i < count; i++)
            {
                array.SetValue(_toWrapperCallback(this._source[i]), index++);
            }
        }

        #region Count
 
        /// <summary>
        /// Gets the count of items in the collection. 
        /// </summary>
        public int Count
        {
            get { return this._source.Count; }
        }
        #endregion // Count

        #region IsSynchronized
 
        bool ICollection.IsSynchronized
        {
            get { return ((ICollection)this._source).IsSynchronized; }
        }
        #endregion // IsSynchronized

        #region SyncRoot
 
        object ICollection.SyncRoot
        {
            get { return ((ICollection)this._source).SyncRoot; }
        }
        #endregion // SyncRoot

        #endregion // ICollection

        #region ICollection<TWrapper>

        /// <summary>
        /// Adds the specified item to the collection.
        /// </summary>
        /// <param name="item">The item to be added.</param>
        public void Add(TWrapper item)
        {
            this._source.Add(this._toItemCallback(item));
        }

        /// <summary>
        /// Clears the collection.
        /// </summary>
        public void Clear()
        {
            this._source.Clear();
        }

        /// <summary>
        /// Returns a value indicating whether the specified	item belongs to the collection.
        /// </summary>
        /// <param name="item">An item being checked.</param>
        /// <returns>True if the specified item belongs to the collection; otherwise false.</returns>
        public bool Contains(TWrapper item)
        {
            return this._source.Contains(this._toItemCallback(item));
        }

        /// <summary>
        /// Copies the collection items to the specified array.
        /// </summary>
        /// <param name="array">An array into which the collection items should be copied.</param>
        /// <param name="arrayIndex">The index at which the first collection item should be pasted into the array.</param>
        void ICollection<TWrapper>.CopyTo(TWrapper[] array, int arrayIndex)
        {
            for (int i = 0, count = this._source.Count; i < count; i++)
            {
                array[arrayIndex++] = _toWrapperCallback(this._source[i]);
            }
        }

        #region IsReadOnly

        /// <summary>
        /// Gets a value indicating whether the collection is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get { return this._source.IsReadOnly; }
        }

        #endregion // IsReadOnly

        /// <summary>
        /// Removes the specified item from the collection.
        /// </summary>
        /// <param name="item">The item to be removed.</param>
        /// <returns>True if the item was removed; otherwise false.</returns>
        public bool Remove(TWrapper item)
        {
            return this._source.Remove(this._toItemCallback(item));
        }

        #endregion // ICollection<TWrapper>

        #region IList

        int IList.Add(object value)
        {
            this.Add((TWrapper)value);
            return this._source.Count - 1;
        }

        bool IList.Contains(object value)
        {
            return this.Contains((TWrapper)value);
        }

        int IList.IndexOf(object value)
        {
            return this.IndexOf((TWrapper)value);
        }

        void IList.Insert(int index, object value)
        {
            this.Insert(index, (TWrapper)value);
        }

        bool IList.IsFixedSize
        {
            get { return this._source is IList && ((IList)this._source).IsFixedSize; }
        }

        void IList.Remove(object value)
        {
            this._source.Remove(this._toItemCallback((TWrapper)value));
        }

        /// <summary>
        /// Removes the item at the specified position.
        /// </summary>
        /// <param name="index">The index of an item being removed.</param>
        public void RemoveAt(int index)
        {
            this._source.RemoveAt(index);
        }

        object IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                this[index] = (TWrapper)value;
            }
        }

        #endregion // IList

        #region IList<TWrapper>

        /// <summary>
        /// Gets the index of the specified item in the collection.
        /// </summary>
        /// <param name="item">The item for which the index is requested.</param>
        /// <returns>Index of the item or -1 if the item is not found in the collection.</returns>
        public int IndexOf(TWrapper item)
        {
            return this._source.IndexOf(this._toItemCallback(item));
        }

        /// <summary>
        /// Inserts the item into the specified index.
        /// </summary>
        /// <param name="index">The index where the item is to be inserted.</param>
        /// <param name="item">An item to be inserted.</param>
        public void Insert(int index, TWrapper item)
        {
            this._source.Insert(index, this._toItemCallback(item));
        }

        /// <summary>
        /// Gets or sets the item at the specified index.
        /// </summary>
        public TWrapper this[int index]
        {
            get
            {
                return this._toWrapperCallback(this._source[index]);
            }
            set
            {
                this._source[index] = this._toItemCallback(value);
            }
        }

        #endregion // IList<TWrapper>

        #region INotifyCollectionChanged

        /// <summary>
        /// Occurs when the collection changes.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        #endregion // INotifyCollectionChanged

        #endregion // Explicit Implementations

        #region Inner Classes

        #region Enumerator

        private class Enumerator : IEnumerator<TWrapper>
        {
            private Func<TItem, TWrapper> _toWrapperCallback;
            private IEnumerator<TItem> _sourceEnumerator;

            internal Enumerator(AdapterNotifyCollection<TWrapper, TItem> source)
            {
                _toWrapperCallback = source._toWrapperCallback;
                IList<TItem> sourceList = source._source ?? new TItem[0];
                _sourceEnumerator = sourceList.GetEnumerator();
                this.Reset();
            }

            public TWrapper Current
            {
                get { return _toWrapperCallback(_sourceEnumerator.Current); }
            }
        
            public void Dispose()
            {
                _sourceEnumerator.Dispose();
            }

            object IEnumerator.Current
            {
                get { return this.Current; }
            }

            public bool MoveNext()
            {
                return this._sourceEnumerator.MoveNext();
            }

            public void Reset()
            {
                this._sourceEnumerator.Reset();
            }
        }
        #endregion // Enumerator

        #endregion // Inner Classes
    }
}
