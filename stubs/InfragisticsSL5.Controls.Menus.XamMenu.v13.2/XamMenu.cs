// Stand-in for Infragistics' XamMenu (outside code): a menu bar on WPF's menu that tells which item was clicked.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Menus
{
	/// <summary>A menu bar whose items are <see cref="XamMenuItem"/>s.</summary>
	public class XamMenu : Menu
	{
		/// <summary>Raised when an item of the menu (at any depth) is clicked.</summary>
		public event EventHandler<ItemClickedEventArgs> ItemClicked;

		public XamMenu()
		{
			AddHandler(MenuItem.ClickEvent, new RoutedEventHandler(OnItemClick));
		}

		private void OnItemClick(object sender, RoutedEventArgs e)
		{
			XamMenuItem item = e.OriginalSource as XamMenuItem;
			if (item != null && ItemClicked != null)
				ItemClicked(this, new ItemClickedEventArgs(item));
		}
	}
}
