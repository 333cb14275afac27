// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>Where the group-by area is shown.</summary>
	public enum GroupByAreaLocation
	{
		Hidden,
		Top,
		Bottom,
	}
}
