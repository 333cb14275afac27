// Stand-in for Infragistics' XamTileManager (outside code): lays its tiles out in a grid, or one maximized with the
// others in a strip beside it.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Layouts
{
	/// <summary>A panel of <see cref="XamTile"/>s, laid out by its normal and maximized mode settings.</summary>
	public class XamTileManager : ItemsControl
	{
		private NormalModeSettings normalModeSettings;
		private MaximizedModeSettings maximizedModeSettings;

		/// <summary>Raised when a tile is about to be maximized or to leave that state.</summary>
		public event EventHandler<TileStateChangingEventArgs> MaximizedStateChanging;

		public XamTileManager()
		{
			ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(TileAreaPanel)));
			NormalModeSettings = new NormalModeSettings();
			MaximizedModeSettings = new MaximizedModeSettings();
		}

		public NormalModeSettings NormalModeSettings
		{
			get { return normalModeSettings; }
			set { Hook(normalModeSettings, value); normalModeSettings = value; Relayout(); }
		}

		public MaximizedModeSettings MaximizedModeSettings
		{
			get { return maximizedModeSettings; }
			set { Hook(maximizedModeSettings, value); maximizedModeSettings = value; Relayout(); }
		}

		internal bool HasMaximizedTile
		{
			get { return Items.OfType<object>().Select(Tile).Any(t => t != null && t.IsMaximized); }
		}

		internal XamTile Tile(object item)
		{
			return item as XamTile ?? ItemContainerGenerator.ContainerFromItem(item) as XamTile;
		}

		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return item is XamTile;
		}

		protected override DependencyObject GetContainerForItemOverride()
		{
			return new XamTile();
		}

		internal void OnTileMaximizedChanged(XamTile tile, bool maximized)
		{
			if (MaximizedStateChanging != null)
				MaximizedStateChanging(this, new TileStateChangingEventArgs(tile, maximized ? TileState.Maximized : TileState.Normal));
			if (maximized)
			{
				// one maximized tile at a time: the others leave that state
				foreach (XamTile other in Items.OfType<object>().Select(Tile).Where(t => t != null && t != tile && t.IsMaximized).ToList())
					other.IsMaximized = false;
			}
			Relayout();
		}

		private void Hook(TileSettingsBase old, TileSettingsBase value)
		{
			if (old != null)
				old.Changed -= OnSettingsChanged;
			if (value != null)
				value.Changed += OnSettingsChanged;
		}

		private void OnSettingsChanged(object sender, EventArgs e)
		{
			Relayout();
		}

		private void Relayout()
		{
			InvalidateMeasure();
			TileAreaPanel panel = TileAreaPanel.Of(this);
			if (panel != null)
				panel.InvalidateMeasure();
		}
	}
}
