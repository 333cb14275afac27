// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>Where the summary row is shown.</summary>
	public enum SummaryRowLocation
	{
		None,
		Top,
		Bottom,
		Both,
	}
}
