using System;

namespace Infragistics.Controls
{
	/// <summary>
	/// The argument of <see cref="XamZoombar.ZoomChanged"/>.
	/// </summary>
	public class ZoomChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ZoomChangedEventArgs"/> class.
		/// </summary>
		public ZoomChangedEventArgs(ZoomRange newRange)
		{
			this.NewRange = newRange;
		}

		/// <summary>
		/// Gets the window after the change.
		/// </summary>
		public ZoomRange NewRange { get; private set; }
	}
}
