// Stand-in for Infragistics' XamDataChart (outside code): where an axis draws its labels.
namespace Infragistics.Controls.Charts
{
	public enum AxisLabelsLocation
	{
		OutsideBottom,
		OutsideLeft
	}
}
