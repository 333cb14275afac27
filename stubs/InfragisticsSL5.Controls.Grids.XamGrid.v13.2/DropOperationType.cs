// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	public enum DropOperationType
	{
		ColumnMove,
		ColumnResize,
		ColumnSplitterMove,
	}
}
