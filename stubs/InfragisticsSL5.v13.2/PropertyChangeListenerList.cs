// Stand-in for Infragistics' shared base library (outside code): a list of property change listeners.
using System;
using System.Collections.Specialized;

namespace Infragistics
{
	/// <summary>
	/// Holds property change listeners (strongly or weakly) and forwards each change it receives to all of them.
	/// </summary>
	public class PropertyChangeListenerList : IPropertyChangeListener
	{
		private object _listeners;

		public void Add(ITypedPropertyChangeListener<object, string> listener, bool useWeakReference = false)
		{
			_listeners = ListenerList.Add(_listeners, listener, useWeakReference);
		}

		public void Remove(ITypedPropertyChangeListener<object, string> listener)
		{
			_listeners = ListenerList.Remove(_listeners, listener);
		}

		public bool HasListeners
		{
			get { return ListenerList.HasListeners(_listeners); }
		}

		public void OnPropertyValueChanged(object dataItem, string property, object extraInfo)
		{
			ListenerList.RaisePropertyChanged<object, string>(_listeners, dataItem, property, extraInfo);
		}

		public void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.OnPropertyValueChanged(sender, e.Action.ToString(), e);
		}

		/// <summary>
		/// Replaces the object held in <paramref name="member"/> with <paramref name="newValue"/>, moving the listener
		/// from the old object to the new one. Returns true when the member changed.
		/// </summary>
		public static bool ManageListenerHelper<T>(ref T member, T newValue, ITypedPropertyChangeListener<object, string> listener, bool useWeakReference) where T : class
		{
			if (object.ReferenceEquals(member, newValue))
				return false;

			var oldNotifier = member as ITypedSupportPropertyChangeNotifications<object, string>;

			if (oldNotifier != null && listener != null)
				oldNotifier.RemoveListener(listener);

			member = newValue;

			var newNotifier = newValue as ITypedSupportPropertyChangeNotifications<object, string>;

			if (newNotifier != null && listener != null)
				newNotifier.AddListener(listener, useWeakReference);

			return true;
		}
	}
}
