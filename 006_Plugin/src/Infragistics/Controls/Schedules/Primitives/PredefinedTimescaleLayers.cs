using Infragistics.Controls.Primitives;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// The layers every timescale area has: the highlighted non-working time, the task bars and the drag preview; they are ordered
	/// with the gantt's own layers (see <see cref="PredefinedGanttLayers"/>).
	/// </summary>
	internal static class PredefinedTimescaleLayers
	{
		public const string NonWorkingTimeId = "NonWorkingTime";

		public const string BarsId = "Bars";

		public const string DragLayerId = "DragLayer";

		private static readonly ElementLayerInfo _nonWorkingTime = new ElementLayerInfo(
			NonWorkingTimeId,
			new string[] { BarsId, PredefinedGanttLayers.TaskDependencyLinesId, DragLayerId },
			new string[] { PredefinedGanttLayers.GanttRowsId });

		private static readonly ElementLayerInfo _bars = new ElementLayerInfo(
			BarsId,
			new string[] { DragLayerId },
			new string[] { PredefinedGanttLayers.GanttRowsId, NonWorkingTimeId },
			new string[] { PredefinedGanttLayers.GanttRowsId },
			new string[0]);

		private static readonly ElementLayerInfo _dragLayer = new ElementLayerInfo(
			DragLayerId,
			new string[0],
			new string[] { BarsId, PredefinedGanttLayers.TaskDependencyLinesId, NonWorkingTimeId, PredefinedGanttLayers.GanttRowsId },
			new string[0],
			new string[] { PredefinedGanttLayers.GanttRowsId });

		/// <summary>
		/// Returns the layer of the highlighted non-working time.
		/// </summary>
		public static ElementLayerInfo NonWorkingTime
		{
			get { return _nonWorkingTime; }
		}

		/// <summary>
		/// Returns the layer of the task bars.
		/// </summary>
		public static ElementLayerInfo Bars
		{
			get { return _bars; }
		}

		/// <summary>
		/// Returns the layer of the elements shown while a bar or a dependency is dragged.
		/// </summary>
		public static ElementLayerInfo DragLayer
		{
			get { return _dragLayer; }
		}
	}
}
