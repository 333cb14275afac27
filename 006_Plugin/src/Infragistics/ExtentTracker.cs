using System.Collections.Generic;
using System.Linq;

namespace Infragistics
{
	/// <summary>
	/// Tracks extents based on an object.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	internal class ExtentTracker<T> : ISupportPropertyChangeNotifications
		, ITypedSupportPropertyChangeNotifications<object, string>
        where T : class
	{
		#region Fields

		Collections.WeakDictionary<T, double?> _extents;
		PropertyChangeListenerList _listeners;

		#endregion // Fields

		#region Constructor

		internal ExtentTracker()
		{
            // Keys are held weakly so tracked items can be collected without being removed; the
            // extent values are held strongly.
            _extents = new Infragistics.Collections.WeakDictionary<T, double?>(weakKeys: true, weakValues: false);
			_listeners = new PropertyChangeListenerList();
		}

		#endregion // Constructor

		#region Properties

		/// <summary>
		/// Gets/sets the desired extent for the item.
		/// </summary>
		public double? this[T item]
		{
			get
			{
				double? desiredExtent;
				// An untracked item and an item explicitly set to null both read as null.
				_extents.TryGetValue(item, out desiredExtent);

				return desiredExtent;
			}
			set
			{
				double? oldValue;

				// A write happens only when the entry is new, when null-ness changes, or when the
				// values differ beyond the AreClose tolerance. A nearly equal value changes
				// nothing and raises no notification.
				if (!_extents.TryGetValue(item, out oldValue) ||
					oldValue.HasValue != value.HasValue ||
					oldValue.HasValue && !CoreUtilities.AreClose(oldValue.Value, value.Value))
				{
					_extents[item] = value;

					// Setting null stores a null entry without notifying listeners.
					if (value != null)
						_listeners.OnPropertyValueChanged(this, "DesiredExtent", item);
				}
			}
		}

		#endregion // Properties

		#region Methods 

		/// <summary>
		/// Clears the table and notifies listeners.
		/// </summary>
		public void Clear()
		{
			// Clearing an empty table raises no notification.
			if (_extents.Count > 0)
			{
				_extents.Clear();
				// property changed with null indicates invalidation but not specific to any entry
				_listeners.OnPropertyValueChanged(this, string.Empty, null);
			}
		}

		/// <summary>
		/// Removes any entries that are not found in the specified collection.
		/// </summary>
		/// <param name="current"></param>
		internal void ClearExcept(ICollection<T> current)
		{
			// turn into a NON-LAZY collection so we don't have any dependency on using the extents
			// dictionary while we are enumerating. 
			T[] toBeRemoved = this._extents.Keys.Except(current).ToArray();

			// Listeners are notified once for the whole batch, and only if something was removed.
			if (toBeRemoved.Length > 0)
			{
				foreach (T item in toBeRemoved)
				{
					this._extents.Remove(item);
				}

				// property changed with null indicates invalidation but not specific to any entry
				this._listeners.OnPropertyValueChanged(this, string.Empty, null);
			}
		}

		#endregion // Methods

		#region ITypedSupportPropertyChangeNotifications<object,string> members

		void ITypedSupportPropertyChangeNotifications<object, string>.AddListener(ITypedPropertyChangeListener<object, string> listener, bool useWeakReference) {
			this._listeners.Add(listener, useWeakReference);
		}

		void ITypedSupportPropertyChangeNotifications<object, string>.RemoveListener(ITypedPropertyChangeListener<object, string> listener) {
			this._listeners.Remove(listener);
		}

		#endregion // ITypedSupportPropertyChangeNotifications<object,string> members
	}
}
