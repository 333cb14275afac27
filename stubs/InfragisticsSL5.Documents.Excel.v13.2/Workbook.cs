// Stand-in for Infragistics' Documents.Excel (outside code): a workbook of worksheets, saved as an Excel (xlsx) file
// through ClosedXML.
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Media;
using ClosedXML.Excel;

namespace Infragistics.Documents.Excel
{
	/// <summary>The worksheets of a workbook.</summary>
	public class WorksheetCollection : Collection<Worksheet>
	{
		/// <summary>Adds a worksheet with the name.</summary>
		public Worksheet Add(string name)
		{
			Worksheet sheet = new Worksheet(name);
			Add(sheet);
			return sheet;
		}
	}

	/// <summary>A workbook: its worksheets, written to a stream by <see cref="Save"/>.</summary>
	public class Workbook
	{
		private const double TwipsPerPixel = 15;

		public Workbook()
		{
			Worksheets = new WorksheetCollection();
		}

		public WorksheetCollection Worksheets { get; private set; }

		/// <summary>Writes the workbook (values, formats, column widths, row heights, images) to the stream.</summary>
		public void Save(Stream stream)
		{
			using (XLWorkbook book = new XLWorkbook())
			{
				foreach (Worksheet sheet in Worksheets)
					Write(book.Worksheets.Add(sheet.Name), sheet);
				book.SaveAs(stream);
			}
		}

		private static void Write(IXLWorksheet xs, Worksheet sheet)
		{
			xs.RowHeight = sheet.DefaultRowHeight / 20.0;
			foreach (var column in sheet.Columns.Columns)
				if (column.Value.Width > 0)
					xs.Column(column.Key + 1).Width = column.Value.Width / 256.0;
			foreach (WorksheetRow row in sheet.Rows.Rows.Values)
				foreach (WorksheetCell cell in row.Cells.Cells.Values)
				{
					IXLCell xc = xs.Cell(cell.RowIndex + 1, cell.ColumnIndex + 1);
					SetValue(xc, cell.Value);
					SetFormat(xc.Style, cell.CellFormat);
				}
			foreach (WorksheetShape shape in sheet.Shapes)
			{
				WorksheetImage image = shape as WorksheetImage;
				if (image == null || shape.TopLeftCornerCell == null)
					continue;
				var picture = xs.AddPicture(new MemoryStream(image.Encode()))
					.MoveTo(xs.Cell(shape.TopLeftCornerCell.RowIndex + 1, shape.TopLeftCornerCell.ColumnIndex + 1));
				if (shape.BoundsInTwips.HasValue)
					picture.WithSize((int)(shape.BoundsInTwips.Value.Width / TwipsPerPixel), (int)(shape.BoundsInTwips.Value.Height / TwipsPerPixel));
			}
		}

		private static void SetValue(IXLCell xc, object value)
		{
			if (value == null)
				return;
			if (value is DateTime)
				xc.Value = (DateTime)value;
			else if (value is bool)
				xc.Value = (bool)value;
			else if (value is string)
				xc.Value = (string)value;
			else if (value is IConvertible && value.GetType().IsPrimitive || value is decimal)
				xc.Value = Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
			else
				xc.Value = Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture);
		}

		private static XLColor ToXL(Color color)
		{
			return XLColor.FromArgb(color.A, color.R, color.G, color.B);
		}

		private static void SetFormat(IXLStyle style, WorksheetCellFormatSettings format)
		{
			if (format.Fill != null)
				style.Fill.BackgroundColor = ToXL(format.Fill.Color.Color);
			if (format.BottomBorderStyle == CellBorderLineStyle.Thin)
				style.Border.BottomBorder = XLBorderStyleValues.Thin;
			else if (format.BottomBorderStyle == CellBorderLineStyle.Medium)
				style.Border.BottomBorder = XLBorderStyleValues.Medium;
			else if (format.BottomBorderStyle == CellBorderLineStyle.Thick)
				style.Border.BottomBorder = XLBorderStyleValues.Thick;
			if (format.BottomBorderColor.HasValue)
				style.Border.BottomBorderColor = ToXL(format.BottomBorderColor.Value);
			if (format.Font != null && format.Font.Bold != ExcelDefaultableBoolean.Default)
				style.Font.Bold = format.Font.Bold == ExcelDefaultableBoolean.True;
			if (format.ShrinkToFit != ExcelDefaultableBoolean.Default)
				style.Alignment.ShrinkToFit = format.ShrinkToFit == ExcelDefaultableBoolean.True;
			if (format.WrapText != ExcelDefaultableBoolean.Default)
				style.Alignment.WrapText = format.WrapText == ExcelDefaultableBoolean.True;
		}
	}
}
