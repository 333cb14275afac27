// Stand-in for Infragistics' XamGrid (outside code).
using System.Windows;

namespace Infragistics.Controls.Grids
{
	/// <summary>The settings of the indicator that expands a row with child bands.</summary>
	public class ExpansionIndicatorSettings
	{
		public ExpansionIndicatorSettings()
		{
			this.Visibility = Visibility.Visible;
		}

		public Visibility Visibility { get; set; }
	}
}
