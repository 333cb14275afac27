// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>Whether and how columns are moved by dragging their header.</summary>
	public class ColumnMovingSettings
	{
		public ColumnMovingType AllowColumnMoving { get; set; }
	}
}
