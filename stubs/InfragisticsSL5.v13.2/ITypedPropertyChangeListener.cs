// Stand-in for Infragistics' shared base library (outside code).
namespace Infragistics
{
	/// <summary>Receives the property changes of the objects it listens to.</summary>
	public interface ITypedPropertyChangeListener<TItem, TProperty>
	{
		void OnPropertyValueChanged(TItem dataItem, TProperty property, object extraInfo);
	}
}
