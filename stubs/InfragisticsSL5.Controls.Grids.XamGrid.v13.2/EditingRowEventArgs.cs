// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>A row entered or left edit mode.</summary>
	public class EditingRowEventArgs : RowEventArgs
	{
	}
}
