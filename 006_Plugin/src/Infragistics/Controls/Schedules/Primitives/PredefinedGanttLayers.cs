namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Defines the layer info definitions for the Gantt controls.
	/// </summary>
	internal static class PredefinedGanttLayers
	{
		#region Constants

		/// <summary>
		/// The identifier for the GanttRows layer.
		/// </summary>
		public const string GanttRowsId = "GanttRows";

		/// <summary>
		/// The identifier for the TaskDependencyLines layer.
		/// </summary>
		public const string TaskDependencyLinesId = "TaskDependencyLines";

		#endregion //Constants

		#region GanttRows
		/// <summary>
		/// The id and the four arrays are positional constructor arguments, so reordering the
		/// arrays moves names into different roles. "Bars" is listed in both the first and last
		/// arrays.
		/// </summary>
		private static Infragistics.Controls.Primitives.ElementLayerInfo _ganttRows = new Infragistics.Controls.Primitives.ElementLayerInfo(
			GanttRowsId,
			new string[] {
				"SpecialRanges", 
				"Bars",
				"NonWorkingTime"
			},
			new string[] {
				"Background" 
			},
			new string[] {
				"DragLayer" 
			},
			new string[] {
				"Bars"
			}
		);

		/// <summary>
		/// Gets the layer info for the GanttRows layer.
		/// </summary>
		public static Infragistics.Controls.Primitives.ElementLayerInfo GanttRows
		{
			// Every call returns the same shared instance and arrays.
			get { return _ganttRows; }
		}
		#endregion // GanttRows

		#region TaskDependencyLines
		/// <summary>
		/// Only the id and two arrays are passed. "Bars" here is the same name used by the
		/// GanttRows layer.
		/// </summary>
		private static Infragistics.Controls.Primitives.ElementLayerInfo _taskDependencyLines = new Infragistics.Controls.Primitives.ElementLayerInfo(
			TaskDependencyLinesId,
			new string[] {
				"SpecialLines"
			},
			new string[] {
				"Bars"
			}
		);

		/// <summary>
		/// Gets the layer info for the TaskDependencyLines layer.
		/// </summary>
		public static Infragistics.Controls.Primitives.ElementLayerInfo TaskDependencyLines
		{
			get { return _taskDependencyLines; }
		}

		#endregion // TaskDependencyLines
	}
}
