/*
 * Keeps a destination list in step with a view list in both directions. Adds and removes made on
 * the destination are pushed into the edit list through Add and Remove. Change notifications from
 * the view list reach OnPropertyValueChanged, and SyncDestHelper replays them onto the
 * destination. Each path raises its own counter while it works, and the other path returns early
 * while that counter is raised, so a change is not echoed back to the side it came from.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;


namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// A class that takes an IEditList and some ViewList and keeps a destination list consistent with the ViewList.
	/// This class helps make sure the underlying collection appropriately gets updated.
	/// </summary>
    internal class EditableViewListHelper<T>
        : Infragistics.IPropertyChangeListener, Infragistics.ITypedPropertyChangeListener<object, string>
        where T : class
    {
        internal readonly IEditList<T> _editList;
        internal readonly Infragistics.Collections.ViewList<T> _viewList;
        private readonly System.Collections.Generic.IList<T> _dest;
        /// <summary>
        /// These are counters rather than flags, so a nested call on one path keeps the guard
        /// raised until the outermost call ends.
        /// </summary>
        private int _modifyingDest, _modifyingSource;

        internal EditableViewListHelper(IEditList<T> editList, Infragistics.Collections.ViewList<T> viewList, System.Collections.Generic.IList<T> dest)
        {
            _editList = editList;
            // Stores the view list in _viewList and registers this helper as its listener, which
            // is how its notifications reach OnPropertyValueChanged.
            Infragistics.PropertyChangeListenerList.ManageListenerHelper<Infragistics.Collections.ViewList<T>>(ref _viewList, viewList, this, true);
			_dest = dest;
        }

        internal DataErrorInfo AddHelper(T item)
        {
            // A raised _modifyingDest means the destination is being filled from the view list, so
            // the item is already in the source and nothing is written back.
            if (_modifyingDest > 0) return null;
            if (!_editList.AllowAdd)
            {
                // A null SourceItems gets its own message, because the cause is a missing items
                // source rather than a read-only one.
                if (this._viewList.SourceItems == null)
                    throw new InvalidOperationException("Corresponding ItemsSource is null. You must set the corresponding ItemsSource property to a modifiable collection, like an instance of ObservableCollection<T>.");
                throw new InvalidOperationException("Items source does not support adding.");
            }
            _modifyingSource++;
            DataErrorInfo error;
            try
            {
                // Failures come back as a DataErrorInfo instead of an exception, and the finally
                // block lowers the counter even if EndEdit throws.
                _editList.EndEdit(item, out error);
            }
            finally
            {
                _modifyingSource--;
            }
            return error;
        }

        internal DataErrorInfo RemoveHelper(T item)
        {
            if (_modifyingDest > 0) return null;
            if (!_editList.AllowRemove)
                throw new InvalidOperationException("Items source does not support removing.");
            _modifyingSource++;
            DataErrorInfo error;
            try
            {
                _editList.Remove(item, out error);
            }
            finally
            {
                _modifyingSource--;
            }
            return error;
        }

		internal void Add(T item)
		{
            DataErrorInfo error = this.AddHelper(item);
			
			// A non-null error is turned into an exception, so a rejected add aborts the caller.
			if (null != error)
				this.RaiseException(error);
		}

		internal void Remove(T item)
		{
            DataErrorInfo error = this.RemoveHelper(item);
			
			if (null != error)
				this.RaiseException(error);

		}

		private void RaiseException(DataErrorInfo error)
		{
			// An underlying exception is rethrown as it is; otherwise the user error text becomes
			// an InvalidOperationException.
			if ( null != error.Exception )
				throw error.Exception;

			throw new InvalidOperationException(error.UserErrorText);
		}

        private void BeginUpdate()
        {
            // Only an ObservableCollectionExtended destination batches its notifications; any
            // other IList reports each Clear and Add.
            Infragistics.Collections.ObservableCollectionExtended<T> observable = _dest as Infragistics.Collections.ObservableCollectionExtended<T>;
            if (observable != null)
                observable.BeginUpdate();
        }

        private void EndUpdate()
        {
            Infragistics.Collections.ObservableCollectionExtended<T> observable = _dest as Infragistics.Collections.ObservableCollectionExtended<T>;
            if (observable != null)
                observable.EndUpdate();
        }


        private void PopulateDest()
        {
            BeginUpdate();
            _dest.Clear();
            foreach (var item in _viewList)
                _dest.Add(item);
            EndUpdate();
        }

        private void SyncDestHelper(System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
        {
            if (_modifyingSource > 0)
                return;
            _modifyingDest++;
            try
            {
                switch (args.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        // Items go in at consecutive positions: NewStartingIndex 1 with two new
                        // items inserts at 1 and then at 2.
                        int index = args.NewStartingIndex;
                        foreach (object obj in args.NewItems)
                        {
                            _dest.Insert(index++, (T)obj);
                        }
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        index = args.OldStartingIndex;
                        for (int i = 0; i < args.OldItems.Count; i++)
                            _dest.RemoveAt(index);
                        break;
                    case NotifyCollectionChangedAction.Replace:
                        int start = args.OldStartingIndex;
                        for (int i = 0; i < args.OldItems.Count; i++)
                        {
                            // Values are copied from the view list at the same positions rather
                            // than taken from args.NewItems.
                            _dest[start + i] = _viewList[start + i];
                        }
                        break;
                    case NotifyCollectionChangedAction.Reset:
                        // A reset carries no item details, so the destination is cleared and
                        // rebuilt from the whole view list.
                        PopulateDest();
                        break;
                }
            }
            finally
            {
                _modifyingDest--;
            }
        }


        void ITypedPropertyChangeListener<object, string>.OnPropertyValueChanged(object sender, string property, object extraInfo)
        {
            if (sender == _viewList)
            {
                var e = extraInfo as NotifyCollectionChangedEventArgs;
                if (e != null)
                    SyncDestHelper(e);
            }
        }
    }
}
