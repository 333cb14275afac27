using System.Windows;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Where the parts of a task's bar lie, relative to the start of the bar: the shape before it, the bar itself and the shape after it,
	/// and the margin that places the bar within its row.
	/// </summary>
	internal class BarPositionInfo
	{
		internal BarPositionInfo(Rect secondaryRect, Rect middleRect, Rect primaryRect, Thickness margin)
		{
			this.SecondaryRect = secondaryRect;
			this.MiddleRect = middleRect;
			this.PrimaryRect = primaryRect;
			this.Margin = margin;
		}

		/// <summary>The shape before the bar (e.g. the start of a summary bar).</summary>
		internal Rect SecondaryRect { get; private set; }

		/// <summary>The bar.</summary>
		internal Rect MiddleRect { get; private set; }

		/// <summary>The shape after the bar.</summary>
		internal Rect PrimaryRect { get; private set; }

		internal Thickness Margin { get; private set; }
	}
}
