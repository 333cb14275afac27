// Stand-in for Infragistics' shared base library (outside code): asks whether a downloaded tile may be shown.
namespace Infragistics.Controls
{
	/// <summary>Answers whether the tile in e may be shown.</summary>
	public delegate bool ImageStreamValidEventHandler(object sender, ImageStreamValidEventArgs e);
}
