using System.Windows;
using System.Windows.Media;

namespace Infragistics
{
	/// <summary>
	/// The base of a group of stripes repeated along an axis every <see cref="Unit"/>, each <see cref="Width"/> wide,
	/// drawn with its fill, stroke and style; a change of any of them is reported to <see cref="OnPropertyChanged(DependencyPropertyChangedEventArgs)"/>.
	/// </summary>
	public abstract class StripeGroupBase : DependencyObject
	{
		/// <summary>
		/// Identifies the <see cref="Fill"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FillProperty = DependencyProperty.Register("Fill", typeof(Brush), typeof(StripeGroupBase),
			new PropertyMetadata(null, StripeGroupBase.OnPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="Stroke"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register("Stroke", typeof(Brush), typeof(StripeGroupBase),
			new PropertyMetadata(null, StripeGroupBase.OnPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="StrokeThickness"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register("StrokeThickness", typeof(double), typeof(StripeGroupBase),
			new PropertyMetadata(1d, StripeGroupBase.OnPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="Unit"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty UnitProperty = DependencyProperty.Register("Unit", typeof(double), typeof(StripeGroupBase),
			new PropertyMetadata(0d, StripeGroupBase.OnPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="Width"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty WidthProperty = DependencyProperty.Register("Width", typeof(double), typeof(StripeGroupBase),
			new PropertyMetadata(double.NaN, StripeGroupBase.OnPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="Style"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty StyleProperty = DependencyProperty.Register("Style", typeof(Style), typeof(StripeGroupBase),
			new PropertyMetadata(null, StripeGroupBase.OnPropertyChanged));

		/// <summary>
		/// Gets or sets the brush the stripes are filled with.
		/// </summary>
		public Brush Fill
		{
			get { return (Brush)this.GetValue(FillProperty); }
			set { this.SetValue(FillProperty, value); }
		}

		/// <summary>
		/// Gets or sets the brush of the stripes' outline.
		/// </summary>
		public Brush Stroke
		{
			get { return (Brush)this.GetValue(StrokeProperty); }
			set { this.SetValue(StrokeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the width of the stripes' outline.
		/// </summary>
		public double StrokeThickness
		{
			get { return (double)this.GetValue(StrokeThicknessProperty); }
			set { this.SetValue(StrokeThicknessProperty, value); }
		}

		/// <summary>
		/// Gets or sets the distance from one stripe to the next; zero lets the axis choose it.
		/// </summary>
		public double Unit
		{
			get { return (double)this.GetValue(UnitProperty); }
			set { this.SetValue(UnitProperty, value); }
		}

		/// <summary>
		/// Gets or sets the width of a stripe in axis units; NaN or zero takes the axis' unit.
		/// </summary>
		public double Width
		{
			get { return (double)this.GetValue(WidthProperty); }
			set { this.SetValue(WidthProperty, value); }
		}

		/// <summary>
		/// Gets or sets the style applied to each stripe.
		/// </summary>
		public Style Style
		{
			get { return (Style)this.GetValue(StyleProperty); }
			set { this.SetValue(StyleProperty, value); }
		}

		/// <summary>
		/// Reports a change of a property to the group.
		/// </summary>
		protected static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((StripeGroupBase)d).OnPropertyChanged(e);
		}

		/// <summary>
		/// Called when a property of the group changes (hides DependencyObject's, which WPF calls for every property).
		/// </summary>
		protected new virtual void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
		}
	}
}
