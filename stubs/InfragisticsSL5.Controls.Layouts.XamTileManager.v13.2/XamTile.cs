// Stand-in for Infragistics' XamTileManager (outside code): a tile (header and content) of a XamTileManager.
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Layouts
{
	/// <summary>A tile of a <see cref="XamTileManager"/>: a header, a content and a maximized flag.</summary>
	public class XamTile : HeaderedContentControl
	{
		public static readonly DependencyProperty IsMaximizedProperty = DependencyProperty.Register(
			"IsMaximized", typeof(bool), typeof(XamTile), new PropertyMetadata(false, OnIsMaximizedChanged));

		static XamTile()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(XamTile), new FrameworkPropertyMetadata(typeof(XamTile)));
		}

		/// <summary>Gets or sets whether the tile is maximized in its manager.</summary>
		public bool IsMaximized
		{
			get { return (bool)GetValue(IsMaximizedProperty); }
			set { SetValue(IsMaximizedProperty, value); }
		}

		/// <summary>Gets the state the tile is shown in.</summary>
		public TileState State
		{
			get
			{
				if (IsMaximized)
					return TileState.Maximized;
				XamTileManager manager = Manager;
				return manager != null && manager.HasMaximizedTile ? TileState.Minimized : TileState.Normal;
			}
		}

		internal XamTileManager Manager
		{
			get { return ItemsControl.ItemsControlFromItemContainer(this) as XamTileManager; }
		}

		private static void OnIsMaximizedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			XamTile tile = (XamTile)d;
			XamTileManager manager = tile.Manager;
			if (manager != null)
				manager.OnTileMaximizedChanged(tile, (bool)e.NewValue);
		}
	}
}
