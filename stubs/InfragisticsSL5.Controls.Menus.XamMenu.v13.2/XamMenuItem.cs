// Stand-in for Infragistics' XamMenu (outside code): an item of a menu, on WPF's menu item (header, icon, items, Click).
using System.Windows.Controls;

namespace Infragistics.Controls.Menus
{
	/// <summary>An item of an Infragistics menu.</summary>
	public class XamMenuItem : MenuItem
	{
	}
}
