// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>Keeps the values equal to the filter text.</summary>
	public class EqualsOperand : FilterOperand
	{
	}
}
