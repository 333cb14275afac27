// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>How the user filters the rows.</summary>
	public enum FilterUIType
	{
		None,
		FilterRowTop,
		FilterRowBottom,
		FilterMenu,
	}
}
