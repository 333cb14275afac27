// Stand-in for Infragistics' Documents.Excel (outside code): the format of a cell (fill, bottom border, font, wrap).
using System.Windows.Media;

namespace Infragistics.Documents.Excel
{
	/// <summary>Font settings of a cell format.</summary>
	public class WorkbookFontSettings
	{
		public ExcelDefaultableBoolean Bold { get; set; }
	}

	/// <summary>The format of a cell; unset members keep the default.</summary>
	public class WorksheetCellFormatSettings
	{
		public FillPatternStyle FillPattern { get; set; }
		public CellFill Fill { get; set; }
		public CellBorderLineStyle BottomBorderStyle { get; set; }
		public Color? BottomBorderColor { get; set; }
		public WorkbookFontSettings Font { get; set; }
		public ExcelDefaultableBoolean ShrinkToFit { get; set; }
		public ExcelDefaultableBoolean WrapText { get; set; }
	}
}
