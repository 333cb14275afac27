// Stand-in for Infragistics' XamGrid Excel exporter (outside code): writes a XamGrid's visible columns (a header row,
// then one row per grid row) to a worksheet, letting handlers change each cell.
using System;
using System.Linq;
using System.Windows;
using Infragistics.Documents.Excel;

namespace Infragistics.Controls.Grids
{
	/// <summary>Layout settings of an export.</summary>
	public class ExcelExportLayoutSettings
	{
		/// <summary>Gets or sets the format given to the header cells.</summary>
		public WorksheetCellFormatSettings HeaderRowCellFormat { get; set; }
	}

	/// <summary>Exports a <see cref="XamGrid"/> to a <see cref="Workbook"/>.</summary>
	public class XamGridExcelExporter
	{
		public XamGridExcelExporter()
		{
			ExportLayoutSettings = new ExcelExportLayoutSettings();
		}

		/// <summary>Gets or sets whether group-by rows are left out (the stand-in's grid has none).</summary>
		public bool ExcludeGroupBy { get; set; }

		public ExcelExportLayoutSettings ExportLayoutSettings { get; private set; }

		public event EventHandler<XamGridExcelExporterCellExportingEventArgs> HeaderCellExporting;
		public event EventHandler<XamGridExcelExporterCellExportingEventArgs> CellExporting;
		public event EventHandler<EventArgs> ExportEnded;

		/// <summary>Writes the grid to the workbook's first worksheet (added when it has none).</summary>
		public void Export(XamGrid grid, Workbook workbook)
		{
			Worksheet sheet = workbook.Worksheets.Count > 0 ? workbook.Worksheets[0] : workbook.Worksheets.Add("Sheet1");
			Column[] columns = grid.Columns.DataColumns.Where(c => c.Visibility == Visibility.Visible).ToArray();
			for (int c = 0; c < columns.Length; c++)
			{
				WorksheetCell cell = sheet.Rows[0].Cells[c];
				CopyFormat(ExportLayoutSettings.HeaderRowCellFormat, cell.CellFormat);
				cell.Value = Raise(HeaderCellExporting, columns[c], null, cell, columns[c].HeaderText ?? columns[c].Key);
			}
			int r = 1;
			foreach (Row row in grid.Rows)
			{
				for (int c = 0; c < columns.Length; c++)
				{
					WorksheetCell cell = sheet.Rows[r].Cells[c];
					cell.Value = Raise(CellExporting, columns[c], row, cell, columns[c].ResolveValue(row.Data));
				}
				r++;
			}
			if (ExportEnded != null)
				ExportEnded(this, EventArgs.Empty);
		}

		private object Raise(EventHandler<XamGridExcelExporterCellExportingEventArgs> handler, Column column, Row row, WorksheetCell cell, object value)
		{
			XamGridExcelExporterCellExportingEventArgs args = new XamGridExcelExporterCellExportingEventArgs(column, row, cell, value);
			if (handler != null)
				handler(this, args);
			return args.ExportObject;
		}

		private static void CopyFormat(WorksheetCellFormatSettings from, WorksheetCellFormatSettings to)
		{
			if (from == null)
				return;
			to.FillPattern = from.FillPattern;
			to.Fill = from.Fill;
			to.BottomBorderStyle = from.BottomBorderStyle;
			to.BottomBorderColor = from.BottomBorderColor;
			to.Font = from.Font;
			to.ShrinkToFit = from.ShrinkToFit;
			to.WrapText = from.WrapText;
		}
	}
}
