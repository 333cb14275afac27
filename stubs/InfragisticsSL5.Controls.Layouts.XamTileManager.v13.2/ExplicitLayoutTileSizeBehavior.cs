// Stand-in for Infragistics' XamTileManager (outside code): how explicit tile sizes are kept.
namespace Infragistics.Controls.Layouts
{
	/// <summary>How a tile's explicit size is treated (kept as a setting).</summary>
	public enum ExplicitLayoutTileSizeBehavior
	{
		OverwriteTileSize
	}
}
