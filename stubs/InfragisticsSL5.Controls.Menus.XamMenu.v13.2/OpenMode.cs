// Stand-in for Infragistics' XamMenu (outside code): the mouse button that opens a context menu.
namespace Infragistics.Controls.Menus
{
	/// <summary>Which click opens a context menu.</summary>
	public enum OpenMode
	{
		RightClick,
		LeftClick
	}
}
