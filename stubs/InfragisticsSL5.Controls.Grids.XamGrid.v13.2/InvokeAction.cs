// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	public enum InvokeAction
	{
		Code,
		MouseClick,
		Keyboard,
		SyncManager,
		DataPresenter,
	}
}
