// Stand-in for Infragistics' XamTileManager (outside code): the order in which tiles fill the area in normal mode.
namespace Infragistics.Controls.Layouts
{
	/// <summary>Tiles fill rows left to right, top to bottom.</summary>
	public enum TileLayoutOrder
	{
		Horizontal,
		HorizontalVariable
	}
}
