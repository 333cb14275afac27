// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>Whether the rows can be sorted by clicking column headers.</summary>
	public class SortingSettings
	{
		public bool AllowSorting { get; set; } = true;

		public bool AllowMultipleColumnSorting { get; set; } = true;
	}
}
