// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>The side a column is fixed to by its indicator.</summary>
	public enum FixedIndicatorDirection
	{
		Left,
		Right,
	}
}
