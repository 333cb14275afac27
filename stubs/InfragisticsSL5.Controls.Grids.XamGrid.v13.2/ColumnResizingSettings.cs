// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>How columns are resized.</summary>
	public class ColumnResizingSettings
	{
		public bool AllowColumnResizing { get; set; } = true;

		public bool AllowMultipleColumnResize { get; set; } = true;
	}
}
