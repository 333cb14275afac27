// Stand-in for Infragistics' XamTileManager (outside code): how tiles are laid out when none is maximized.
using System.Windows;

namespace Infragistics.Controls.Layouts
{
	/// <summary>Layout of the tiles when no tile is maximized: a grid of MaxColumns columns (or of MaxRows rows).</summary>
	public class NormalModeSettings : TileSettingsBase
	{
		private int maxRows, maxColumns;
		private bool showAllTiles, shouldAnimate;
		private TileConstraints tileConstraints;
		private TileLayoutOrder tileLayoutOrder;
		private HorizontalAlignment horizontalTileAreaAlignment = HorizontalAlignment.Stretch;
		private VerticalAlignment verticalTileAreaAlignment = VerticalAlignment.Stretch;
		private AllowTileDragging allowTileDragging;
		private AllowTileSizing allowTileSizing;
		private ExplicitLayoutTileSizeBehavior explicitLayoutTileSizeBehavior;

		/// <summary>Gets or sets the rows, when MaxColumns is 0 (0: as many as a square layout needs).</summary>
		public int MaxRows { get { return maxRows; } set { Set(ref maxRows, value); } }
		/// <summary>Gets or sets the most columns (0: as many as a square layout needs).</summary>
		public int MaxColumns { get { return maxColumns; } set { Set(ref maxColumns, value); } }
		/// <summary>Gets or sets whether every tile is shown (the stand-in always shows them all).</summary>
		public bool ShowAllTiles { get { return showAllTiles; } set { Set(ref showAllTiles, value); } }
		public bool ShouldAnimate { get { return shouldAnimate; } set { Set(ref shouldAnimate, value); } }
		public TileConstraints TileConstraints { get { return tileConstraints; } set { Set(ref tileConstraints, value); } }
		public TileLayoutOrder TileLayoutOrder { get { return tileLayoutOrder; } set { Set(ref tileLayoutOrder, value); } }
		public HorizontalAlignment HorizontalTileAreaAlignment { get { return horizontalTileAreaAlignment; } set { Set(ref horizontalTileAreaAlignment, value); } }
		public VerticalAlignment VerticalTileAreaAlignment { get { return verticalTileAreaAlignment; } set { Set(ref verticalTileAreaAlignment, value); } }
		public AllowTileDragging AllowTileDragging { get { return allowTileDragging; } set { Set(ref allowTileDragging, value); } }
		public AllowTileSizing AllowTileSizing { get { return allowTileSizing; } set { Set(ref allowTileSizing, value); } }
		public ExplicitLayoutTileSizeBehavior ExplicitLayoutTileSizeBehavior { get { return explicitLayoutTileSizeBehavior; } set { Set(ref explicitLayoutTileSizeBehavior, value); } }
	}
}
