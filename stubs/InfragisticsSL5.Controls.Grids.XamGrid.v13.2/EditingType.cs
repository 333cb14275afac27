// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	public enum EditingType
	{
		None,
		Cell,
		Row,
		Hover,
	}
}
