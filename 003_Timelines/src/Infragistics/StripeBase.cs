using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics
{
	/// <summary>
	/// The base of a stripe: a band drawn behind the data with a fill and a stroke.
	/// </summary>
	public abstract class StripeBase : Control
	{
		/// <summary>
		/// Identifies the <see cref="Fill"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FillProperty = DependencyProperty.Register("Fill", typeof(Brush), typeof(StripeBase), null);

		/// <summary>
		/// Identifies the <see cref="Stroke"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register("Stroke", typeof(Brush), typeof(StripeBase), null);

		/// <summary>
		/// Identifies the <see cref="StrokeThickness"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register("StrokeThickness", typeof(double), typeof(StripeBase), new PropertyMetadata(1d));

		/// <summary>
		/// Gets or sets the brush the stripe is filled with.
		/// </summary>
		public Brush Fill
		{
			get { return (Brush)this.GetValue(FillProperty); }
			set { this.SetValue(FillProperty, value); }
		}

		/// <summary>
		/// Gets or sets the brush of the stripe's outline.
		/// </summary>
		public Brush Stroke
		{
			get { return (Brush)this.GetValue(StrokeProperty); }
			set { this.SetValue(StrokeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the width of the stripe's outline.
		/// </summary>
		public double StrokeThickness
		{
			get { return (double)this.GetValue(StrokeThicknessProperty); }
			set { this.SetValue(StrokeThicknessProperty, value); }
		}
	}
}
