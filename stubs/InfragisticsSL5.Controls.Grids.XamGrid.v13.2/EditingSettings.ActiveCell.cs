// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	public partial class EditingSettings
	{
		/// <summary>Whether a cell enters edit mode as soon as it becomes the active cell.</summary>
		public bool IsOnCellActiveEditingEnabled { get; set; }
	}
}
