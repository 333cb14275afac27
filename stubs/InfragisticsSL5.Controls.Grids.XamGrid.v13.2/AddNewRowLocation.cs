// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>Where the add-new row is shown.</summary>
	public enum AddNewRowLocation
	{
		None,
		Top,
		Bottom,
		Both,
	}
}
