// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>A way of filtering the values of a column (equals, contains...), shown to the user under its display name.</summary>
	public abstract class FilterOperand
	{
		public string DisplayName { get; set; }
	}
}
