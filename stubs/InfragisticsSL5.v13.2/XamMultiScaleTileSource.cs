// Stand-in for Infragistics' shared base library (outside code): a source of deep-zoom tiles.
using System.Windows;

namespace Infragistics.Controls
{
	/// <summary>A source of map tiles for a <see cref="XamMultiScaleImage"/>.</summary>
	public abstract class XamMultiScaleTileSource : DependencyObject
	{
	}
}
