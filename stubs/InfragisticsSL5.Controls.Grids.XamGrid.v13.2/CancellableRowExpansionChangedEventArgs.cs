// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>Event data about a row about to be expanded or collapsed; the handler can cancel it.</summary>
	public class CancellableRowExpansionChangedEventArgs : CancellableRowEventArgs
	{
	}
}
