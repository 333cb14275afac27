// Stand-in for Infragistics' XamMenu (outside code): says which context menu an element opens and on which click.
using System.Windows.Input;

namespace Infragistics.Controls.Menus
{
	/// <summary>Ties a <see cref="XamContextMenu"/> to an element (see <see cref="ContextMenuService.SetManager"/>).</summary>
	public class ContextMenuManager
	{
		public ContextMenuManager()
		{
			OpenMode = OpenMode.RightClick;
		}

		/// <summary>Gets or sets the menu to open.</summary>
		public XamContextMenu ContextMenu { get; set; }

		/// <summary>Gets or sets the click that opens the menu.</summary>
		public OpenMode OpenMode { get; set; }

		/// <summary>Gets or sets the modifier keys that must be held with the click.</summary>
		public ModifierKeys ModifierKeys { get; set; }
	}
}
