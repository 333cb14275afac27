/*
 * A content control for one legend entry that carries Fill and Stroke brushes as dependency
 * properties, so its template can bind to them. TimelineLegend creates one for each visible series
 * and copies that series' brushes into it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// Represents a single legend item in the legend.
	/// </summary>
	public class LegendItem : ContentControl
	{
		#region Constructor

		/// <summary>
		/// Constructor for LegendItem
		/// </summary>
		public LegendItem()
		{
			// Ties the default style lookup to LegendItem, so its look comes from the style
			// defined for this type unless a Style is set on it.
			this.DefaultStyleKey = typeof(LegendItem);
		}

		#endregion // Constructor

		#region Properties

		#region Fill

		public static readonly DependencyProperty FillProperty = DependencyProperty.Register("Fill",
			typeof(Brush), typeof(LegendItem), null);


		public Brush Fill
		{
			get
			{
				return (Brush)this.GetValue(FillProperty);
			}
			set
			{
				this.SetValue(FillProperty, value);
			}
		}

		#endregion // Fill

		#region Stroke

		public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register("Stroke",
			typeof(Brush), typeof(LegendItem), null);


		public Brush Stroke
		{
			get
			{
				return (Brush)this.GetValue(StrokeProperty);
			}
			set
			{
				this.SetValue(StrokeProperty, value);
			}
		}

		#endregion // Stroke

		#endregion // Properties
	}
}
