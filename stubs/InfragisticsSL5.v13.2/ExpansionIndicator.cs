// Stand-in for Infragistics' shared base library (outside code).
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Infragistics.Controls.Primitives
{
	/// <summary>The expand/collapse glyph of a hierarchical row; clicking it toggles <see cref="IsExpanded"/>.</summary>
	public class ExpansionIndicator : ToggleButton
	{
		public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded",
			typeof(bool), typeof(ExpansionIndicator), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsExpandedChanged));

		public static readonly DependencyProperty IndicatorVisibilityProperty = DependencyProperty.Register("IndicatorVisibility",
			typeof(Visibility), typeof(ExpansionIndicator), new PropertyMetadata(Visibility.Visible, OnIndicatorVisibilityChanged));

		private readonly Path _glyph = new Path { Fill = Brushes.Black, Width = 9, Height = 9, Stretch = Stretch.Uniform };

		public ExpansionIndicator()
		{
			this.Content = _glyph;
			this.UpdateGlyph();
		}

		public bool IsExpanded
		{
			get { return (bool)this.GetValue(IsExpandedProperty); }
			set { this.SetValue(IsExpandedProperty, value); }
		}

		public Visibility IndicatorVisibility
		{
			get { return (Visibility)this.GetValue(IndicatorVisibilityProperty); }
			set { this.SetValue(IndicatorVisibilityProperty, value); }
		}

		protected override void OnClick()
		{
			base.OnClick();
			this.IsExpanded = !this.IsExpanded;
		}

		private void UpdateGlyph()
		{
			// a right pointing triangle when collapsed, a down pointing one when expanded
			_glyph.Data = Geometry.Parse(this.IsExpanded ? "M0,0 L8,0 L4,6 Z" : "M0,0 L6,4 L0,8 Z");
			_glyph.Visibility = this.IndicatorVisibility;
		}

		private static void OnIsExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((ExpansionIndicator)d).UpdateGlyph();
		}

		private static void OnIndicatorVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((ExpansionIndicator)d).UpdateGlyph();
		}
	}
}
