// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>Keeps the values starting with the filter text.</summary>
	public class StartsWithOperand : FilterOperand
	{
	}
}
