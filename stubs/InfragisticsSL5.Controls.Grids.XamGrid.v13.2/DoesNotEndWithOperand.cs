// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>Keeps the values not ending with the filter text.</summary>
	public class DoesNotEndWithOperand : FilterOperand
	{
	}
}
