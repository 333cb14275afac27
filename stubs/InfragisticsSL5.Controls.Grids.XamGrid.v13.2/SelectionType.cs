// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	public enum SelectionType
	{
		None,
		Single,
		Multiple,
	}
}
