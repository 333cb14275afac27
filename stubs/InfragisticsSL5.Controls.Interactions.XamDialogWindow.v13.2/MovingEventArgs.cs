// Stand-in for Infragistics' XamDialogWindow (outside code): data of the Moving event.
namespace Infragistics.Controls.Interactions
{
	/// <summary>
	/// Event data of <see cref="XamDialogWindow.Moving"/>, raised with the window at its new <see cref="XamDialogWindow.Left"/>
	/// and <see cref="XamDialogWindow.Top"/>; canceling it puts the window back.
	/// </summary>
	public class MovingEventArgs : CancellableEventArgs
	{
	}
}
