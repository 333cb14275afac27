// Stand-in for Infragistics' XamDialogWindow (outside code): data of the WindowStateChanged event.
using System;

namespace Infragistics.Controls.Interactions
{
	/// <summary>Event data of <see cref="XamDialogWindow.WindowStateChanged"/>.</summary>
	public class WindowStateChangedEventArgs : EventArgs
	{
		public WindowStateChangedEventArgs(WindowState previousWindowState, WindowState newWindowState)
		{
			PreviousWindowState = previousWindowState;
			NewWindowState = newWindowState;
		}

		/// <summary>Gets the state the window left.</summary>
		public WindowState PreviousWindowState { get; private set; }

		/// <summary>Gets the state the window is in now.</summary>
		public WindowState NewWindowState { get; private set; }
	}
}
