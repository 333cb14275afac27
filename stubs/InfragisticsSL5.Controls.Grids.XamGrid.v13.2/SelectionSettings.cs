// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>How cells, rows and columns are selected, and what is selected.</summary>
	public class SelectionSettings
	{
		private readonly SelectedCellsCollection _selectedCells = new SelectedCellsCollection();
		private readonly SelectedRowsCollection _selectedRows = new SelectedRowsCollection();
		private readonly SelectedColumnsCollection _selectedColumns = new SelectedColumnsCollection();

		public CellSelectionAction CellClickAction { get; set; }

		public SelectionType CellSelection { get; set; } = SelectionType.Multiple;

		public SelectionType ColumnSelection { get; set; } = SelectionType.None;

		public SelectionType RowSelection { get; set; } = SelectionType.Multiple;

		public SelectedCellsCollection SelectedCells { get { return _selectedCells; } }

		public SelectedRowsCollection SelectedRows { get { return _selectedRows; } }

		public SelectedColumnsCollection SelectedColumns { get { return _selectedColumns; } }
	}
}
