// Stand-in for Infragistics' XamTileManager (outside code): the state a tile is shown in.
namespace Infragistics.Controls.Layouts
{
	/// <summary>How a tile is shown: all tiles alike, the maximized one, or one beside a maximized tile.</summary>
	public enum TileState
	{
		Normal,
		Maximized,
		Minimized
	}
}
