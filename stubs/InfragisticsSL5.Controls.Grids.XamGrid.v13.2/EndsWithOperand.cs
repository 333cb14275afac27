// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>Keeps the values ending with the filter text.</summary>
	public class EndsWithOperand : FilterOperand
	{
	}
}
