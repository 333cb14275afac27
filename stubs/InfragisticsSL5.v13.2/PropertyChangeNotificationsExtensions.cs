// Stand-in for Infragistics' shared base library (outside code): listener calls on objects that implement the
// notification interface explicitly.
namespace Infragistics
{
	public static class PropertyChangeNotificationsExtensions
	{
		/// <summary>Has the listener hear the property changes of the object.</summary>
		public static void AddListener(this ISupportPropertyChangeNotifications notifier, ITypedPropertyChangeListener<object, string> listener, bool useWeakReference)
		{
			((ITypedSupportPropertyChangeNotifications<object, string>)notifier).AddListener(listener, useWeakReference);
		}

		/// <summary>Stops the listener hearing the property changes of the object.</summary>
		public static void RemoveListener(this ISupportPropertyChangeNotifications notifier, ITypedPropertyChangeListener<object, string> listener)
		{
			((ITypedSupportPropertyChangeNotifications<object, string>)notifier).RemoveListener(listener);
		}
	}
}
