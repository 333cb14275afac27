// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>Whether and how the add-new row is shown and edited.</summary>
	public class AddNewRowSettings
	{
		public AddNewRowLocation AllowAddNewRow { get; set; }

		public bool IsEnterKeyEditingEnabled { get; set; }

		public MouseEditingAction IsMouseActionEditingEnabled { get; set; } = MouseEditingAction.DoubleClick;

		public bool IsOnCellActiveEditingEnabled { get; set; }

		public RowHeight? AddNewRowHeight { get; set; }
	}
}
