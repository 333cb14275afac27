// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>Keeps the values containing the filter text.</summary>
	public class ContainsOperand : FilterOperand
	{
	}
}
