// Stand-in for Infragistics' XamMenu (outside code): an item of a menu, on WPF's menu item (header, icon, items, Click).
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Controls.Menus
{
	/// <summary>An item of an Infragistics menu.</summary>
	public class XamMenuItem : MenuItem
	{
		/// <summary>Raised when the item is clicked (a plain event, as callers subscribe with EventHandler).</summary>
		public new event EventHandler Click;

		protected override void OnClick()
		{
			base.OnClick();
			if (Click != null)
				Click(this, EventArgs.Empty);
		}

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);
			// the item's own MouseLeftButtonUp handlers see the click, as on Silverlight
			e.Handled = false;
		}
	}
}
