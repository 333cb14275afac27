using System;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// The <see cref="TimescaleManager"/> of a <see cref="XamGantt"/>.
	/// </summary>
	internal class GanttTimescaleManager : TimescaleManager
	{
		private readonly XamGantt _gantt;

		internal GanttTimescaleManager(XamGantt gantt)
		{
			CoreUtilities.ValidateNotNull(gantt, "gantt");
			_gantt = gantt;
		}

		internal XamGantt Gantt
		{
			get { return _gantt; }
		}

		/// <summary>
		/// Returns the width (in pixels) of the first visible interval of the smallest band, which a touch scroll moves by.
		/// </summary>
		internal double GetTouchFirstIntervalWidth()
		{
			DateRange? visible = this.VisibleDateRange;
			DateRange? interval = visible != null ? this.GetSmallestRange(visible.Value.Start) : null;

			if (interval == null || visible.Value.IsEmpty || this.ScrollInfo.Viewport <= 0)
				return this.ScrollInfo.SmallChange;

			double ticksPerPixel = (visible.Value.End - visible.Value.Start).Ticks / this.ScrollInfo.Viewport;
			return (interval.Value.End - interval.Value.Start).Ticks / ticksPerPixel;
		}
	}
}
