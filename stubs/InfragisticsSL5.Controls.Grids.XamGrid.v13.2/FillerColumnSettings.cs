// Stand-in for Infragistics' XamGrid (outside code).
using System.Windows;

namespace Infragistics.Controls.Grids
{
	/// <summary>Settings of the filler column (the space right of the last column).</summary>
	public class FillerColumnSettings : StyleSettingsBase
	{
		public static readonly DependencyProperty HeaderStyleProperty = DependencyProperty.Register("HeaderStyle",
			typeof(Style), typeof(FillerColumnSettings), new PropertyMetadata(null));

		public Style HeaderStyle
		{
			get { return (Style)this.GetValue(HeaderStyleProperty); }
			set { this.SetValue(HeaderStyleProperty, value); }
		}
	}
}
