// Stand-in for Infragistics' XamMenu (outside code).
namespace Infragistics.Controls.Menus
{
	/// <summary>Where a context menu opens.</summary>
	public enum PlacementMode
	{
		/// <summary>At the mouse position.</summary>
		Mouse,

		/// <summary>At a point given relative to the placement target.</summary>
		RelativePoint
	}
}
