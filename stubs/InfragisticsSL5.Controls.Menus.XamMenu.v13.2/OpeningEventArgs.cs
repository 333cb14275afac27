// Stand-in for Infragistics' XamMenu (outside code): event data of a context menu about to open.
namespace Infragistics.Controls.Menus
{
	/// <summary>Event data of <see cref="XamContextMenu.Opening"/>; setting Cancel keeps the menu closed.</summary>
	public class OpeningEventArgs : CancellableEventArgs
	{
	}
}
