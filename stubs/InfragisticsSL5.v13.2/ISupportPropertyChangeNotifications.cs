// Stand-in for Infragistics' shared base library (outside code).
namespace Infragistics
{
	/// <summary>An object that notifies listeners of its property changes identified by name.</summary>
	public interface ISupportPropertyChangeNotifications : ITypedSupportPropertyChangeNotifications<object, string>
	{
	}
}
