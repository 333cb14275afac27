using System;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Raised when the user made a dependency by dragging from one task bar to another.
	/// </summary>
	public class GanttTaskDependencyDragCompletedEventArgs : EventArgs
	{
		internal GanttTaskDependencyDragCompletedEventArgs(ProjectTaskDependency dependency)
		{
			this.Dependency = dependency;
		}

		public ProjectTaskDependency Dependency { get; private set; }
	}
}
