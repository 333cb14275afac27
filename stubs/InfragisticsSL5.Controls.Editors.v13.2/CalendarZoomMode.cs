// Stand-in for Infragistics' editors library (outside code).
namespace Infragistics.Controls.Editors
{
	/// <summary>What a calendar shows: the days of a month, the months of a year, or years.</summary>
	public enum CalendarZoomMode
	{
		Days,
		Months,
		Years
	}
}
