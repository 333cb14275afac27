// Stand-in for Infragistics' XamDialogWindow (outside code): the states of a dialog window.
namespace Infragistics.Controls.Interactions
{
	/// <summary>The states of a <see cref="XamDialogWindow"/>.</summary>
	public enum WindowState
	{
		/// <summary>The window is shown.</summary>
		Normal,

		/// <summary>The window is not shown.</summary>
		Hidden
	}
}
