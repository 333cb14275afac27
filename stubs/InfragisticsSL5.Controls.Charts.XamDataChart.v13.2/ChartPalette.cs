// Stand-in for Infragistics' XamDataChart (outside code): the brushes series and slices are drawn with.
using System.Windows.Media;

namespace Infragistics.Controls.Charts
{
	internal static class ChartPalette
	{
		private static readonly Color[] colors =
		{
			Color.FromRgb(0x4F, 0x81, 0xBD), Color.FromRgb(0xC0, 0x50, 0x4D), Color.FromRgb(0x9B, 0xBB, 0x59),
			Color.FromRgb(0x80, 0x64, 0xA2), Color.FromRgb(0x4B, 0xAC, 0xC6), Color.FromRgb(0xF7, 0x96, 0x46),
			Color.FromRgb(0x2C, 0x4D, 0x75), Color.FromRgb(0x77, 0x2C, 0x2A), Color.FromRgb(0x5F, 0x75, 0x30)
		};

		public static Brush Brush(int index)
		{
			SolidColorBrush brush = new SolidColorBrush(colors[index % colors.Length]);
			brush.Freeze();
			return brush;
		}
	}
}
