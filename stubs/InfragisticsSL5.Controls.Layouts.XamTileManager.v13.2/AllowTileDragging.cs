// Stand-in for Infragistics' XamTileManager (outside code): whether tiles can be dragged.
namespace Infragistics.Controls.Layouts
{
	/// <summary>Whether the user may drag tiles (the stand-in keeps the setting; it offers no dragging).</summary>
	public enum AllowTileDragging
	{
		No,
		Swap
	}
}
