// Stand-in for Infragistics' XamDataChart (outside code): how a series draws a missing value.
namespace Infragistics.Controls.Charts
{
	public enum UnknownValuePlotting
	{
		/// <summary>A missing value breaks the line.</summary>
		DontPlot,
		/// <summary>The line joins the values around a missing one.</summary>
		LinearInterpolate
	}
}
