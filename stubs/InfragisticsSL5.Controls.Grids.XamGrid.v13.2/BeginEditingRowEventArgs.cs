// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>A row is about to enter edit mode.</summary>
	public class BeginEditingRowEventArgs : CancellableRowEventArgs
	{
	}
}
