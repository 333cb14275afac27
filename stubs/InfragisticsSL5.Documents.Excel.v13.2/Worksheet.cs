// Stand-in for Infragistics' Documents.Excel (outside code): a worksheet, its rows, columns, cells and shapes.
using System.Collections.Generic;
using System.Windows;

namespace Infragistics.Documents.Excel
{
	/// <summary>A worksheet of a <see cref="Workbook"/>.</summary>
	public class Worksheet
	{
		internal Worksheet(string name)
		{
			Name = name;
			DefaultRowHeight = 255;
			Rows = new WorksheetRowCollection(this);
			Columns = new WorksheetColumnCollection();
			Shapes = new List<WorksheetShape>();
		}

		public string Name { get; private set; }

		/// <summary>Gets or sets the height of the rows, in twips.</summary>
		public int DefaultRowHeight { get; set; }

		public WorksheetRowCollection Rows { get; private set; }
		public WorksheetColumnCollection Columns { get; private set; }
		public List<WorksheetShape> Shapes { get; private set; }
	}

	/// <summary>The rows of a worksheet, made as they are asked for.</summary>
	public class WorksheetRowCollection
	{
		private readonly Worksheet sheet;
		internal readonly SortedDictionary<int, WorksheetRow> Rows = new SortedDictionary<int, WorksheetRow>();

		internal WorksheetRowCollection(Worksheet sheet)
		{
			this.sheet = sheet;
		}

		public WorksheetRow this[int index]
		{
			get
			{
				WorksheetRow row;
				if (!Rows.TryGetValue(index, out row))
					Rows[index] = row = new WorksheetRow(sheet, index);
				return row;
			}
		}
	}

	/// <summary>A row of a worksheet.</summary>
	public class WorksheetRow
	{
		internal WorksheetRow(Worksheet sheet, int index)
		{
			Worksheet = sheet;
			Index = index;
			Cells = new WorksheetCellCollection(this);
		}

		public Worksheet Worksheet { get; private set; }
		public int Index { get; private set; }
		public WorksheetCellCollection Cells { get; private set; }
	}

	/// <summary>The cells of a row, made as they are asked for.</summary>
	public class WorksheetCellCollection
	{
		private readonly WorksheetRow row;
		internal readonly SortedDictionary<int, WorksheetCell> Cells = new SortedDictionary<int, WorksheetCell>();

		internal WorksheetCellCollection(WorksheetRow row)
		{
			this.row = row;
		}

		public WorksheetCell this[int index]
		{
			get
			{
				WorksheetCell cell;
				if (!Cells.TryGetValue(index, out cell))
					Cells[index] = cell = new WorksheetCell(row, index);
				return cell;
			}
		}
	}

	/// <summary>The columns of a worksheet, made as they are asked for.</summary>
	public class WorksheetColumnCollection
	{
		internal readonly SortedDictionary<int, WorksheetColumn> Columns = new SortedDictionary<int, WorksheetColumn>();

		public WorksheetColumn this[int index]
		{
			get
			{
				WorksheetColumn column;
				if (!Columns.TryGetValue(index, out column))
					Columns[index] = column = new WorksheetColumn();
				return column;
			}
		}

		internal int WidthOf(int index)
		{
			WorksheetColumn column;
			return Columns.TryGetValue(index, out column) && column.Width > 0 ? column.Width : WorksheetColumn.DefaultWidth;
		}
	}

	/// <summary>A column of a worksheet.</summary>
	public class WorksheetColumn
	{
		internal const int DefaultWidth = 2048;

		/// <summary>Gets or sets the width, in 256ths of the width of a character (0: the default).</summary>
		public int Width { get; set; }
	}

	/// <summary>A cell of a worksheet.</summary>
	public class WorksheetCell
	{
		/// <summary>Twips in a 256th of a character's width (a character is about 7 pixels, 105 twips).</summary>
		internal const double TwipsPerWidthUnit = 105.0 / 256;

		internal WorksheetCell(WorksheetRow row, int columnIndex)
		{
			Worksheet = row.Worksheet;
			RowIndex = row.Index;
			ColumnIndex = columnIndex;
			CellFormat = new WorksheetCellFormatSettings();
		}

		public Worksheet Worksheet { get; private set; }
		public int RowIndex { get; private set; }
		public int ColumnIndex { get; private set; }
		public object Value { get; set; }
		public WorksheetCellFormatSettings CellFormat { get; private set; }

		/// <summary>The place of the cell in the worksheet, in twips.</summary>
		public Rect GetBoundsInTwips()
		{
			double x = 0;
			for (int c = 0; c < ColumnIndex; c++)
				x += Worksheet.Columns.WidthOf(c) * TwipsPerWidthUnit;
			return new Rect(x, RowIndex * (double)Worksheet.DefaultRowHeight,
				Worksheet.Columns.WidthOf(ColumnIndex) * TwipsPerWidthUnit, Worksheet.DefaultRowHeight);
		}
	}
}
