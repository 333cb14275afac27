// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>When the cells of a column show a tool tip.</summary>
	public enum AllowToolTips
	{
		/// <summary>Never.</summary>
		Never,

		/// <summary>When the value does not fit the cell (or the column asks for it).</summary>
		Overflow,

		/// <summary>Always.</summary>
		Always
	}
}
