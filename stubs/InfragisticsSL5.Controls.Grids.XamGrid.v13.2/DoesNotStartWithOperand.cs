// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>Keeps the values not starting with the filter text.</summary>
	public class DoesNotStartWithOperand : FilterOperand
	{
	}
}
