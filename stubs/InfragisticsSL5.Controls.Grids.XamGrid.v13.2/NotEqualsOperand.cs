// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>Keeps the values not equal to the filter text.</summary>
	public class NotEqualsOperand : FilterOperand
	{
	}
}
