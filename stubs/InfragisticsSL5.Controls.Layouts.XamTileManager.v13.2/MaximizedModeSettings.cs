// Stand-in for Infragistics' XamTileManager (outside code): how tiles are laid out while one is maximized.
namespace Infragistics.Controls.Layouts
{
	/// <summary>Layout while a tile is maximized: it fills the area, the others stand in a strip at its right.</summary>
	public class MaximizedModeSettings : TileSettingsBase
	{
		private TileConstraints maximizedTileConstraints, minimizedTileConstraints, minimizedExpandedTileConstraints;
		private AllowTileDragging allowTileDragging;
		private bool showTileAreaSplitter, shouldAnimate;

		public TileConstraints MaximizedTileConstraints { get { return maximizedTileConstraints; } set { Set(ref maximizedTileConstraints, value); } }
		public TileConstraints MinimizedTileConstraints { get { return minimizedTileConstraints; } set { Set(ref minimizedTileConstraints, value); } }
		public TileConstraints MinimizedExpandedTileConstraints { get { return minimizedExpandedTileConstraints; } set { Set(ref minimizedExpandedTileConstraints, value); } }
		public AllowTileDragging AllowTileDragging { get { return allowTileDragging; } set { Set(ref allowTileDragging, value); } }
		public bool ShowTileAreaSplitter { get { return showTileAreaSplitter; } set { Set(ref showTileAreaSplitter, value); } }
		public bool ShouldAnimate { get { return shouldAnimate; } set { Set(ref shouldAnimate, value); } }
	}
}
