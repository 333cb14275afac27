// Stand-in for Infragistics' XamTileManager (outside code): whether tiles can be resized.
namespace Infragistics.Controls.Layouts
{
	/// <summary>Whether the user may resize tiles (the stand-in keeps the setting; it offers no resizing).</summary>
	public enum AllowTileSizing
	{
		No,
		Individual
	}
}
