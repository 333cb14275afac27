using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// A visual line on the chart.
	/// </summary>
	public class Mark : Infragistics.MarkBase
	{
		#region Members

		/// <summary>
		/// This is a plain field, not a dependency property, so setting it does not invalidate
		/// layout on its own.
		/// </summary>
		double _markValue;

		#endregion // Members

		#region Constructor

		/// <summary>
		/// Constructor for Mark
		/// </summary>
		public Mark()
		{
			// Makes the Mark theme style apply rather than the base class style.
			this.DefaultStyleKey = typeof(Mark);
		}

		#endregion // Constructor

		#region Properties

		#region Unit

		/// <summary>
		/// Identifies the <see cref="Mark.Unit"/> dependency property
		/// </summary>
		public static readonly DependencyProperty UnitProperty = DependencyProperty.Register("Unit",
			typeof(double), typeof(Mark), new PropertyMetadata(0.0));

		/// <summary>
		/// Gets/sets the value of the Unit property
		/// </summary>
		public double Unit
		{
			get
			{
				return (double)this.GetValue(UnitProperty);
			}
			set
			{
				this.SetValue(UnitProperty, value);
			}
		}

		#endregion // Unit

		#region MarkValue

		internal double MarkValue
		{
			get
			{
				return _markValue;
			}
			set
			{
				_markValue = value;
			}
		}

		#endregion // MarkValue	

		#endregion // Properties
	}
}
