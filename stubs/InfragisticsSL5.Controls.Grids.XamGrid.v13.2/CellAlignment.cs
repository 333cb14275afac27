// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	public enum CellAlignment
	{
		Left,
		Right,
		OnScreen,
		Top,
		Bottom,
		NotSet,
		Default,
	}
}
