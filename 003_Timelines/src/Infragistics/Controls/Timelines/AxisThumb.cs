using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
    /// Represents the thumb on a <see cref="TimelineAxis"/>.  An instance of this class can be accessed through the <see cref="TimelineAxis.Thumb"/> property.
	/// </summary>
	public class AxisThumb : Control
	{
		#region Constructor

		/// <summary>
        /// Creates an instance of <b>AxisThumb</b>.
		/// </summary>
		public AxisThumb()
		{
			DefaultStyleKey = typeof(AxisThumb);
		}

		#endregion // Constructor

		#region Internal Properties

		#region Bounds

		/// <summary>
		/// Position comes from the Canvas.Left/Top attached values and size from Width/Height, so
		/// the getter returns NaN parts until those are set.
		/// </summary>
		internal Rect Bounds
		{
			get
			{
				double left = Canvas.GetLeft(this);
				double top = Canvas.GetTop(this);

				return new Rect(left, top, Width, Height);
			}
			set
			{
				Canvas.SetLeft(this, value.X);
				Canvas.SetTop(this, value.Y);
				Width = value.Width;
				Height = value.Height;
			}
		}

		#endregion // Bounds

		#endregion // Internal Properties
        #region Overrides

		#region OnMouseLeftButtonDown / OnMouseLeftButtonUp

		/// <summary>
		/// Raises the MouseLeftButtonDown routed event, if it has not already been handled.
		/// </summary>
		/// <param name="e">The MouseButtonEventArgs instance containing the event data for a MouseLeftButtonDown event.</param>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			// Capturing the mouse lets the button-up still reach the thumb when the pointer is
			// released outside it.
			this.CaptureMouse();
		}

		/// <summary>
		/// Raises the MouseLeftButtonUp routed event, if it has not already been handled.
		/// </summary>
		/// <param name="e">The MouseButtonEventArgs instance containing the event data for a MouseLeftButtonUp event.</param>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);
			// Releases the capture taken on button-down.
			this.ReleaseMouseCapture();
		}

		#endregion // OnMouseLeftButtonDown / OnMouseLeftButtonUp
        #endregion Overrides
	}
}
