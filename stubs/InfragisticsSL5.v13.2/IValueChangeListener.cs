// Stand-in for Infragistics' shared base library (outside code).
namespace Infragistics
{
	/// <summary>Told when the value an object holds for an item changes.</summary>
	public interface IValueChangeListener<T>
	{
		void OnValueChanged(T item);
	}
}
