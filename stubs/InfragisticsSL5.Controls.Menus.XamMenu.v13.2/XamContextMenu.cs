// Stand-in for Infragistics' XamMenu (outside code): a context menu on WPF's, announcing its opening so handlers can
// adjust or cancel it.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Menus
{
	/// <summary>A context menu whose items are <see cref="XamMenuItem"/>s.</summary>
	public class XamContextMenu : ContextMenu
	{
		/// <summary>Raised before the menu opens; a handler may cancel it.</summary>
		public event EventHandler<OpeningEventArgs> Opening;

		/// <summary>Opens the menu over the element, unless an Opening handler cancels.</summary>
		internal void OpenOver(UIElement target)
		{
			OpeningEventArgs args = new OpeningEventArgs();
			if (Opening != null)
				Opening(this, args);
			if (args.Cancel)
				return;
			PlacementTarget = target;
			Placement = System.Windows.Controls.Primitives.PlacementMode.MousePoint;
			IsOpen = true;
		}
	}
}
