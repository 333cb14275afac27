using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// An element that displays a shape value.
	/// </summary>
	internal class MapValueViewer : ContentControl, ISmartPlaceable
	{
		#region Private Members

		private MapElement element;
		private SmartPosition smartPosition;

		#endregion // Private Private Members

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="MapValueViewer"/> class.
		/// </summary>
		internal MapValueViewer(MapElement element)
		{
			this.element = element;
		}
		#endregion // Constructor

		#region ISmartPlaceable

		/// <summary>
		/// Gets smart positions.
		/// </summary>
		/// <returns>An array of smart positions.</returns>
		public virtual SmartPosition[] GetSmartPositions()
		{
			return smartPositions;
		}

		/// <summary>
		/// This one array is shared by every viewer and returned as is, so callers must not change
		/// it.
		/// </summary>
		static private SmartPosition[] smartPositions = new SmartPosition[] { SmartPosition.Center };


		/// <summary>
		/// Represents a location for displaying pushpin information.
		/// </summary>
		public Point Origin { get; set; }

		/// <summary>
		/// Gets smart bounds for the specified position.
		/// </summary>
		/// <param name="position">Smart position.</param>
		/// <returns>A rectangle representing the bounds at the specified position.</returns>
		public Rect GetSmartBounds(SmartPosition position)
		{
			// Content must be a FrameworkElement. DesiredSize is zero until that element has been
			// measured.
			FrameworkElement fe = Content as FrameworkElement;

			// DesiredSize is in screen units and is divided by the layer's ViewportScale to get
			// layer units, so the box keeps the same size on screen. Example: scale 2 and 40 wide
			// gives 20.
			double sc = 1.0 / element.Layer.ViewportScale;

			double width = fe.DesiredSize.Width * sc;
			double height = fe.DesiredSize.Height * sc;

			Point offset = GetOffset(position, width, height);

			return new Rect(Origin.X + offset.X, Origin.Y + offset.Y, width, height);
		}

		/// <summary>
		/// Gets or sets the smart position of the viewer.
		/// </summary>
		public SmartPosition SmartPosition
		{
			get
			{
				return smartPosition;
			}
			set
			{
				// Unlike GetSmartBounds, the setter also moves the viewer by setting Canvas.Left
				// and Canvas.Top.
				smartPosition = value;

				FrameworkElement fe = Content as FrameworkElement;

				double sc = 1.0 / element.Layer.ViewportScale;

				double width = fe.DesiredSize.Width * sc;
				double height = fe.DesiredSize.Height * sc;

				Point offset = GetOffset(smartPosition, width, height);

				this.SetValue(Canvas.LeftProperty, Origin.X + offset.X);
				this.SetValue(Canvas.TopProperty, Origin.Y + offset.Y);
			}
		}

		/// <summary>
		/// Returns the box's top-left corner relative to Origin. Example with w=20, h=10: Center
		/// gives (-10,-5), so Origin sits in the middle of the box. Positions not listed fall back
		/// to (0,0), the same as TopRight.
		/// </summary>
		Point GetOffset(SmartPosition position, double w, double h)
		{
			switch (position)
			{
				case SmartPosition.BottomLeft:
					return new Point(-w, -h);
				case SmartPosition.BottomCenter:
					return new Point(-0.5 * w, -h);
				case SmartPosition.BottomRight:
					return new Point(0, -h);

				case SmartPosition.MiddleLeft:
					return new Point(-w, -0.5 * h);
				case SmartPosition.Center:
					return new Point(-0.5 * w, -0.5 * h);
				case SmartPosition.MiddleRight:
					return new Point(0, -0.5 * h);

				case SmartPosition.TopLeft:
					return new Point(-w, 0);
				case SmartPosition.TopCenter:
					return new Point(-0.5 * w, 0);
				case SmartPosition.TopRight:
					return new Point(0, 0);

				default:
					return new Point(0, 0);
			}
		}

		double ISmartPlaceable.Opacity
		{
			get { return Opacity; }
			set { Opacity = value; }
		}
		#endregion // ISmartPlaceable
	}
}
