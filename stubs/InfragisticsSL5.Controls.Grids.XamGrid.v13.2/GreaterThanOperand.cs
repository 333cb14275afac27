// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>Keeps the values greater than the filter text.</summary>
	public class GreaterThanOperand : FilterOperand
	{
	}
}
