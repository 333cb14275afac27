// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>Keeps the values less than or equal to the filter text.</summary>
	public class LessThanOrEqualOperand : FilterOperand
	{
	}
}
