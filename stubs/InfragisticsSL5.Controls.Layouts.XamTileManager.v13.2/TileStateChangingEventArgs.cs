// Stand-in for Infragistics' XamTileManager (outside code): event data of a tile about to change state.
using System;

namespace Infragistics.Controls.Layouts
{
	/// <summary>Event data of <see cref="XamTileManager.MaximizedStateChanging"/>.</summary>
	public class TileStateChangingEventArgs : EventArgs
	{
		public TileStateChangingEventArgs(XamTile tile, TileState newState)
		{
			Tile = tile;
			NewState = newState;
		}

		/// <summary>Gets the tile that changes state.</summary>
		public XamTile Tile { get; private set; }

		/// <summary>Gets the state the tile takes.</summary>
		public TileState NewState { get; private set; }
	}
}
