// Stand-in for Infragistics' XamGrid (outside code).
using System.Windows;

namespace Infragistics.Controls.Grids
{
	/// <summary>Settings of the row selectors (the cells left of each row).</summary>
	public class RowSelectorSettings : StyleSettingsBase
	{
		public static readonly DependencyProperty HeaderStyleProperty = DependencyProperty.Register("HeaderStyle",
			typeof(Style), typeof(RowSelectorSettings), new PropertyMetadata(null));

		public Style HeaderStyle
		{
			get { return (Style)this.GetValue(HeaderStyleProperty); }
			set { this.SetValue(HeaderStyleProperty, value); }
		}

		public Visibility Visibility { get; set; } = Visibility.Collapsed;

		public bool EnableRowNumbering { get; set; }
	}
}
