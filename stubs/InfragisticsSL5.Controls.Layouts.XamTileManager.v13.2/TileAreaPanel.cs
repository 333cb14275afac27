// Stand-in for Infragistics' XamTileManager (outside code): the panel that places the tiles of a XamTileManager.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Controls.Layouts
{
	/// <summary>Places the tiles: in normal mode a grid of MaxColumns (or enough columns for MaxRows); with a maximized tile, that tile
	/// fills the area but for a strip at its right where the other tiles stand one under the other.</summary>
	public class TileAreaPanel : Panel
	{
		private const double DefaultStripWidth = 200;

		internal static TileAreaPanel Of(DependencyObject parent)
		{
			for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
			{
				DependencyObject child = VisualTreeHelper.GetChild(parent, i);
				TileAreaPanel panel = child as TileAreaPanel ?? Of(child);
				if (panel != null)
					return panel;
			}
			return null;
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			Size area = new Size(double.IsInfinity(availableSize.Width) ? 800 : availableSize.Width,
				double.IsInfinity(availableSize.Height) ? 600 : availableSize.Height);
			foreach (KeyValuePair<UIElement, Rect> slot in Layout(area))
				slot.Key.Measure(slot.Value.Size);
			return area;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			foreach (KeyValuePair<UIElement, Rect> slot in Layout(finalSize))
				slot.Key.Arrange(slot.Value);
			return finalSize;
		}

		private IEnumerable<KeyValuePair<UIElement, Rect>> Layout(Size area)
		{
			XamTileManager manager = ItemsControl.GetItemsOwner(this) as XamTileManager;
			List<UIElement> tiles = InternalChildren.Cast<UIElement>().Where(t => t.Visibility != Visibility.Collapsed).ToList();
			List<UIElement> maximized = tiles.Where(t => t is XamTile && ((XamTile)t).IsMaximized).ToList();
			foreach (UIElement hidden in InternalChildren.Cast<UIElement>().Except(tiles))
				yield return new KeyValuePair<UIElement, Rect>(hidden, new Rect());
			if (tiles.Count == 0)
				yield break;

			if (maximized.Count == 0)
			{
				NormalModeSettings settings = manager != null ? manager.NormalModeSettings : null;
				int columns = settings != null && settings.MaxColumns > 0 ? Math.Min(settings.MaxColumns, tiles.Count)
					: settings != null && settings.MaxRows > 0 ? (int)Math.Ceiling(tiles.Count / (double)settings.MaxRows)
					: (int)Math.Ceiling(Math.Sqrt(tiles.Count));
				int rows = (int)Math.Ceiling(tiles.Count / (double)columns);
				TileConstraints c = settings != null ? settings.TileConstraints : null;
				double w = TileConstraints.Width(c, area.Width / columns);
				double h = TileConstraints.Height(c, area.Height / rows);
				for (int i = 0; i < tiles.Count; i++)
					yield return new KeyValuePair<UIElement, Rect>(tiles[i], new Rect((i % columns) * w, (i / columns) * h, w, h));
				yield break;
			}

			MaximizedModeSettings max = manager != null ? manager.MaximizedModeSettings : null;
			List<UIElement> minimized = tiles.Except(maximized).ToList();
			TileConstraints minC = max != null ? max.MinimizedTileConstraints ?? max.MinimizedExpandedTileConstraints : null;
			double strip = minimized.Count == 0 ? 0 : Math.Min(area.Width / 2, TileConstraints.Width(minC, DefaultStripWidth));
			double mainHeight = area.Height / maximized.Count;
			for (int i = 0; i < maximized.Count; i++)
			{
				TileConstraints maxC = max != null ? max.MaximizedTileConstraints : null;
				double w = Math.Min(area.Width - strip, TileConstraints.Width(maxC, area.Width - strip));
				yield return new KeyValuePair<UIElement, Rect>(maximized[i],
					new Rect(0, i * mainHeight, w, Math.Min(mainHeight, TileConstraints.Height(maxC, mainHeight))));
			}
			double y = 0;
			foreach (UIElement tile in minimized)
			{
				double h = Math.Min(area.Height / minimized.Count, TileConstraints.Height(minC, area.Height / minimized.Count));
				yield return new KeyValuePair<UIElement, Rect>(tile, new Rect(area.Width - strip, y, strip, h));
				y += h;
			}
		}
	}
}
