// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>Whether the rows follow the scroll bar only when it is released.</summary>
	public enum DeferredScrollingType
	{
		None,
		Default,
		Enabled,
	}
}
