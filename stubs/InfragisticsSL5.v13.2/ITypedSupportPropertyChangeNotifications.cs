// Stand-in for Infragistics' shared base library (outside code).
namespace Infragistics
{
	/// <summary>An object that notifies registered listeners of its property changes.</summary>
	public interface ITypedSupportPropertyChangeNotifications<TItem, TProperty>
	{
		void AddListener(ITypedPropertyChangeListener<TItem, TProperty> listener, bool useWeakReference);
		void RemoveListener(ITypedPropertyChangeListener<TItem, TProperty> listener);
	}
}
