// Stand-in for Infragistics' Documents.Excel (outside code): a color of a workbook, and a cell fill of one color.
using System.Windows.Media;

namespace Infragistics.Documents.Excel
{
	/// <summary>A color used in a workbook.</summary>
	public class WorkbookColorInfo
	{
		public WorkbookColorInfo(Color color)
		{
			Color = color;
		}

		public Color Color { get; private set; }
	}

	/// <summary>The fill of a cell.</summary>
	public class CellFill
	{
		private CellFill(WorkbookColorInfo color)
		{
			Color = color;
		}

		internal WorkbookColorInfo Color { get; private set; }

		/// <summary>A fill of one color.</summary>
		public static CellFill CreateSolidFill(WorkbookColorInfo color)
		{
			return new CellFill(color);
		}
	}
}
