// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>How a column's width is determined.</summary>
	public enum ColumnWidthType
	{
		Auto,
		SizeToHeader,
		SizeToCells,
		Star,
		InitialAuto,
		Numeric,
	}
}
