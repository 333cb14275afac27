// Stand-in for Infragistics' shared base library (outside code).
namespace Infragistics
{
	/// <summary>A listener of property changes identified by name.</summary>
	public interface IPropertyChangeListener : ITypedPropertyChangeListener<object, string>
	{
	}
}
