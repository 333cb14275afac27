// Stand-in for Infragistics' shared base library (outside code): the deep-zoom tile image control. It is a
// renderer of tiles fetched from a tile server, which can't be had here: a plain control that keeps the
// viewport its callers set and shows nothing.
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls
{
	/// <summary>Shows the tiles of a <see cref="XamMultiScaleTileSource"/> for a viewport (plain stand-in).</summary>
	public class XamMultiScaleImage : Control
	{
		/// <summary>The tiles to show.</summary>
		public XamMultiScaleTileSource Source { get; set; }

		/// <summary>Whether viewport changes are animated.</summary>
		public bool UseSprings { get; set; }

		/// <summary>Width of the viewport, as a fraction of the image's width.</summary>
		public double ViewportWidth { get; set; }

		/// <summary>Top left of the viewport, as fractions of the image's width.</summary>
		public Point ViewportOrigin { get; set; }

		/// <summary>Asks whether a downloaded tile may be shown.</summary>
		public event ImageStreamValidEventHandler ImageStreamValid;
	}
}
