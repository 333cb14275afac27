// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>Keeps the values not containing the filter text.</summary>
	public class DoesNotContainOperand : FilterOperand
	{
	}
}
