// Stand-in for Infragistics' shared base library (outside code).
namespace Infragistics
{
	/// <summary>An object that tells registered listeners when the value it holds for an item changes.</summary>
	public interface ISupportValueChangeNotifications<T>
	{
		void AddListener(IValueChangeListener<T> listener);
		void RemoveListener(IValueChangeListener<T> listener);
	}
}
