// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>Whether and how the rows are filtered.</summary>
	public class FilteringSettings
	{
		public FilterUIType AllowFiltering { get; set; }

		public bool IsOnCellActiveEditingEnabled { get; set; }

		public MouseEditingAction IsMouseActionEditingEnabled { get; set; }

		public bool IsEnterKeyEditingEnabled { get; set; }

		public RowHeight? FilterRowHeight { get; set; }
	}
}
