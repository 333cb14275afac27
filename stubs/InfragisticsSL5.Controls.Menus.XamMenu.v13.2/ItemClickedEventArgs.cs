// Stand-in for Infragistics' XamMenu (outside code): event data naming the clicked menu item.
using System;

namespace Infragistics.Controls.Menus
{
	/// <summary>Event data of <see cref="XamMenu.ItemClicked"/>.</summary>
	public class ItemClickedEventArgs : EventArgs
	{
		public ItemClickedEventArgs(XamMenuItem item)
		{
			Item = item;
		}

		/// <summary>Gets the clicked item.</summary>
		public XamMenuItem Item { get; private set; }
	}
}
