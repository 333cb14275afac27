// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>Whether columns can be fixed at a side of the grid.</summary>
	public class FixedColumnSettings
	{
		public FixedColumnType AllowFixedColumns { get; set; }

		public FixedIndicatorDirection FixedIndicatorDirection { get; set; }
	}
}
