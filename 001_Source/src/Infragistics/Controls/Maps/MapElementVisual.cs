using System.Windows.Shapes;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// What a rendered <see cref="MapElement"/> puts on its layer: its shape, shadow and labels.
	/// </summary>
	internal class MapElementVisual
	{
		public Shape Shape { get; set; }

		public Shape ShadowShape { get; set; }

		public SmartTextBlock[] TextBlocks { get; set; }
	}
}
