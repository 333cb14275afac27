// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>Keeps the values less than the filter text.</summary>
	public class LessThanOperand : FilterOperand
	{
	}
}
