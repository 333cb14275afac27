// Stand-in for Infragistics' shared base library (outside code).
namespace Infragistics.Controls.Primitives
{
	/// <summary>The unit a scroll position is measured in.</summary>
	public enum ScrollType
	{
		/// <summary>The position is an item index.</summary>
		Item,
		/// <summary>The position is in pixels.</summary>
		Pixel,
		/// <summary>The position is in pixels and scrolling moves by whole steps of a given width.</summary>
		PixelScroll,
	}
}
