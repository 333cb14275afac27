// Stand-in for Infragistics' shared base library (outside code).
using System.Collections.Generic;

namespace Infragistics
{
	/// <summary>A list of value change listeners that is itself a listener: it forwards each change to all of them.</summary>
	public class ValueChangeListenerList<T> : IValueChangeListener<T>, ISupportValueChangeNotifications<T>
	{
		private readonly List<IValueChangeListener<T>> _listeners = new List<IValueChangeListener<T>>();

		public bool HasListeners
		{
			get { return _listeners.Count > 0; }
		}

		public void AddListener(IValueChangeListener<T> listener)
		{
			if (listener != null && !_listeners.Contains(listener))
				_listeners.Add(listener);
		}

		public void RemoveListener(IValueChangeListener<T> listener)
		{
			_listeners.Remove(listener);
		}

		public void OnValueChanged(T item)
		{
			foreach (var listener in _listeners.ToArray())
				listener.OnValueChanged(item);
		}
	}
}
