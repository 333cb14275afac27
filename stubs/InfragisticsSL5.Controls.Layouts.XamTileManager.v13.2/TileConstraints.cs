// Stand-in for Infragistics' XamTileManager (outside code): the size limits and preferred size of tiles.
namespace Infragistics.Controls.Layouts
{
	/// <summary>Minimum, maximum and preferred size of a tile; NaN preferred sizes leave the size to the area.</summary>
	public class TileConstraints : TileSettingsBase
	{
		private double minWidth, minHeight;
		private double maxWidth = double.PositiveInfinity, maxHeight = double.PositiveInfinity;
		private double preferredWidth = double.NaN, preferredHeight = double.NaN;

		public double MinWidth { get { return minWidth; } set { Set(ref minWidth, value); } }
		public double MaxWidth { get { return maxWidth; } set { Set(ref maxWidth, value); } }
		public double MinHeight { get { return minHeight; } set { Set(ref minHeight, value); } }
		public double MaxHeight { get { return maxHeight; } set { Set(ref maxHeight, value); } }
		public double PreferredWidth { get { return preferredWidth; } set { Set(ref preferredWidth, value); } }
		public double PreferredHeight { get { return preferredHeight; } set { Set(ref preferredHeight, value); } }

		internal static double Width(TileConstraints c, double available)
		{
			if (c == null)
				return available;
			double w = double.IsNaN(c.PreferredWidth) ? available : c.PreferredWidth;
			return Clamp(w, c.MinWidth, c.MaxWidth);
		}

		internal static double Height(TileConstraints c, double available)
		{
			if (c == null)
				return available;
			double h = double.IsNaN(c.PreferredHeight) ? available : c.PreferredHeight;
			return Clamp(h, c.MinHeight, c.MaxHeight);
		}

		private static double Clamp(double v, double min, double max)
		{
			if (v > max) v = max;
			if (v < min) v = min;
			return v;
		}
	}
}
