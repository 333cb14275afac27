// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids.Primitives
{
	/// <summary>A cell of the filter row.</summary>
	public class FilterRowCell : Cell
	{
		public FilterRowCell(RowBase row, Column column)
			: base(row, column)
		{
		}
	}
}
