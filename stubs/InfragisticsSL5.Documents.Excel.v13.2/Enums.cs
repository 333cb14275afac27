// Stand-in for Infragistics' Documents.Excel (outside code): the enumerations of cell formats.
namespace Infragistics.Documents.Excel
{
	/// <summary>A boolean format setting that may be left to the default.</summary>
	public enum ExcelDefaultableBoolean
	{
		Default,
		True,
		False
	}

	/// <summary>The pattern a cell is filled with.</summary>
	public enum FillPatternStyle
	{
		Default,
		None,
		Solid
	}

	/// <summary>The line style of a cell border.</summary>
	public enum CellBorderLineStyle
	{
		Default,
		None,
		Thin,
		Medium,
		Thick
	}
}
