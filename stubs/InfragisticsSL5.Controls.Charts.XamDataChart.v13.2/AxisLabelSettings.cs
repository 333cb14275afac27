// Stand-in for Infragistics' XamDataChart (outside code): label settings of an axis.
namespace Infragistics.Controls.Charts
{
	/// <summary>Label settings of an axis.</summary>
	public class AxisLabelSettings
	{
		public AxisLabelsLocation Location { get; set; }
	}
}
