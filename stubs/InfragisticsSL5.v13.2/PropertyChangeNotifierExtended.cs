// Stand-in for Infragistics' shared base library (outside code): a notifier that also informs registered listeners.
using System.ComponentModel;

namespace Infragistics
{
	/// <summary>
	/// An object that raises <see cref="INotifyPropertyChanged.PropertyChanged"/> and also informs the listeners
	/// registered through <see cref="ISupportPropertyChangeNotifications"/>. It listens itself to the sub-objects
	/// it hands itself to, and passes their changes on to its own listeners.
	/// </summary>
	public abstract class PropertyChangeNotifierExtended : PropertyChangeNotifier, ISupportPropertyChangeNotifications, IPropertyChangeListener
	{
		private object _listeners;

		public void AddListener(ITypedPropertyChangeListener<object, string> listener, bool useWeakReference)
		{
			_listeners = ListenerList.Add(_listeners, listener, useWeakReference);
		}

		public void RemoveListener(ITypedPropertyChangeListener<object, string> listener)
		{
			_listeners = ListenerList.Remove(_listeners, listener);
		}

		internal bool HasListeners
		{
			get { return ListenerList.HasListeners(_listeners); }
		}

		protected override void OnPropertyChanged(string propertyName)
		{
			this.RaisePropertyChangedEvent(propertyName);
			this.NotifyListeners(this, propertyName, null);
		}

		/// <summary>Informs the registered listeners of a change in this object or one of its sub-objects.</summary>
		protected internal void NotifyListeners(object sender, string property, object extraInfo)
		{
			ListenerList.RaisePropertyChanged<object, string>(_listeners, sender, property, extraInfo);
		}

		/// <summary>Called when a sub-object this object listens to changes; passes the change on by default.</summary>
		internal virtual void OnSubObjectPropertyChanged(object sender, string property, object extraInfo)
		{
			this.NotifyListeners(sender, property, extraInfo);
		}

		void ITypedPropertyChangeListener<object, string>.OnPropertyValueChanged(object dataItem, string property, object extraInfo)
		{
			this.OnSubObjectPropertyChanged(dataItem, property, extraInfo);
		}
	}
}
