// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>Which rows a summary covers.</summary>
	public enum SummaryScope
	{
		RootLevelOnly,
		ChildBand,
		ColumnLayout,
	}
}
