// Stand-in for Infragistics' XamGrid (outside code).
using System.Windows;

namespace Infragistics.Controls.Grids
{
	/// <summary>Settings holding a style for a kind of grid element.</summary>
	public abstract class StyleSettingsBase : DependencyObject
	{
		public static readonly DependencyProperty StyleProperty = DependencyProperty.Register("Style",
			typeof(Style), typeof(StyleSettingsBase), new PropertyMetadata(null));

		public Style Style
		{
			get { return (Style)this.GetValue(StyleProperty); }
			set { this.SetValue(StyleProperty, value); }
		}
	}
}
