// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>How the user fixes columns.</summary>
	public enum FixedColumnType
	{
		Disabled,
		Indicator,
		DropArea,
		Both,
	}
}
