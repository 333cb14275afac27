// Stand-in for Infragistics' shared base library (outside code).
namespace Infragistics.Controls.Primitives
{
	/// <summary>What a deferred touch press turned out to be.</summary>
	public enum ScrollInfoTouchAction
	{
		/// <summary>The press was released without moving: a click.</summary>
		Click,
		/// <summary>The press moved: a scroll.</summary>
		Scroll,
	}
}
