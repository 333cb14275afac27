// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>How the cells of the grid are edited.</summary>
	public partial class EditingSettings
	{
		public EditingType AllowEditing { get; set; }

		public bool IsF2EditingEnabled { get; set; } = true;

		public MouseEditingAction IsMouseActionEditingEnabled { get; set; } = MouseEditingAction.DoubleClick;

		public bool IsEnterKeyEditingEnabled { get; set; }
	}
}
