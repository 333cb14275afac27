// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>Keeps the values greater than or equal to the filter text.</summary>
	public class GreaterThanOrEqualOperand : FilterOperand
	{
	}
}
