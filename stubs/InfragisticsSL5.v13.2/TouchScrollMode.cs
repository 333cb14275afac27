// Stand-in for Infragistics' shared base library (outside code).
namespace Infragistics.Controls.Primitives
{
	/// <summary>The directions a touch drag may scroll in.</summary>
	public enum TouchScrollMode
	{
		None,
		Horizontal,
		Vertical,
		Both,
	}
}
