using System;

namespace Infragistics.Controls
{
	/// <summary>
	/// The window of a <see cref="XamZoombar"/>: the visible part of the whole range (<see cref="Scale"/>, 0 to 1)
	/// and its position (<see cref="Scroll"/>, 0 at the start to 1 at the end).
	/// </summary>
	public class ZoomRange
	{
		private readonly XamZoombar _owner;
		private double _scale = 1;
		private double _scroll;

		internal ZoomRange(XamZoombar owner)
		{
			this._owner = owner;
		}

		/// <summary>
		/// Gets the visible part of the whole range, from 0 to 1.
		/// </summary>
		public double Scale
		{
			get { return this._scale; }
		}

		/// <summary>
		/// Gets the position of the window, from 0 to 1.
		/// </summary>
		public double Scroll
		{
			get { return this._scroll; }
		}

		/// <summary>
		/// Gets the start of the window in the whole range, from 0 to 1.
		/// </summary>
		internal double Start
		{
			get { return this._scroll * (1 - this._scale); }
		}

		/// <summary>
		/// Sets the window; the zoombar reports the change through its ZoomChanged event.
		/// </summary>
		public void FromScaleScroll(double scale, double scroll)
		{
			scale = Math.Min(1, Math.Max(XamZoombar.MinimumScale, scale));
			scroll = Math.Min(1, Math.Max(0, scroll));
			if (scale == this._scale && scroll == this._scroll)
			{
				return;
			}

			this._scale = scale;
			this._scroll = scroll;

			if (this._owner != null)
			{
				this._owner.OnRangeChanged();
			}
		}

		internal ZoomRange Copy()
		{
			ZoomRange copy = new ZoomRange(null);
			copy._scale = this._scale;
			copy._scroll = this._scroll;
			return copy;
		}
	}
}
