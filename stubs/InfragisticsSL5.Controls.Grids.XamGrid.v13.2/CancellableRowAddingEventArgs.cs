// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>A new row is about to be added to the data, at <see cref="InsertionIndex"/>.</summary>
	public class CancellableRowAddingEventArgs : CancellableRowEventArgs
	{
		public int InsertionIndex { get; set; }
	}
}
