// Stand-in for Infragistics' XamGrid Excel exporter (outside code): event data of a cell being exported.
using System;
using Infragistics.Documents.Excel;

namespace Infragistics.Controls.Grids
{
	/// <summary>Event data of a header or data cell being exported: the handler may change the value or format.</summary>
	public class XamGridExcelExporterCellExportingEventArgs : EventArgs
	{
		internal XamGridExcelExporterCellExportingEventArgs(Column column, Row row, WorksheetCell cell, object exportObject)
		{
			Column = column;
			Row = row;
			WorksheetCell = cell;
			ExportObject = exportObject;
		}

		/// <summary>Gets the grid column of the cell.</summary>
		public Column Column { get; private set; }

		/// <summary>Gets the grid row of the cell (null for a header cell).</summary>
		public Row Row { get; private set; }

		/// <summary>Gets the worksheet cell written.</summary>
		public WorksheetCell WorksheetCell { get; private set; }

		/// <summary>Gets the format of the worksheet cell.</summary>
		public WorksheetCellFormatSettings CellFormat { get { return WorksheetCell.CellFormat; } }

		/// <summary>Gets or sets the value written to the cell.</summary>
		public object ExportObject { get; set; }
	}
}
