// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>A cell is about to enter edit mode.</summary>
	public class BeginEditingCellEventArgs : CancellableCellEventArgs
	{
	}
}
