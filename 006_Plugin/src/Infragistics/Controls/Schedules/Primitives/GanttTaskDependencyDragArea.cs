using System.Windows;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// The handle at the start or finish of a task bar where the user drags a new dependency from (or drops it on).
	/// </summary>
	public class GanttTaskDependencyDragArea : GanttTaskDragAreaBase
	{
		/// <summary>
		/// Initializes a new <see cref="GanttTaskDependencyDragArea"/>
		/// </summary>
		public GanttTaskDependencyDragArea()
		{
			this.DefaultStyleKey = typeof(GanttTaskDependencyDragArea);
		}

		/// <summary>
		/// Identifies the <see cref="AreaType"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AreaTypeProperty = DependencyPropertyUtilities.Register("AreaType",
			typeof(GanttTaskDependencyDragAreaType), typeof(GanttTaskDependencyDragArea), DependencyPropertyUtilities.CreateMetadata(GanttTaskDependencyDragAreaType.Start));

		/// <summary>
		/// Returns or sets the end of the task (start or finish) the handle stands for.
		/// </summary>
		public GanttTaskDependencyDragAreaType AreaType
		{
			get { return (GanttTaskDependencyDragAreaType)this.GetValue(GanttTaskDependencyDragArea.AreaTypeProperty); }
			set { this.SetValue(GanttTaskDependencyDragArea.AreaTypeProperty, value); }
		}

		public override AllowedGanttTaskDragAreaTypes CurrentAreaType
		{
			get { return ProjectUtilities.GetAllowableTaskDragStates(this.AreaType); }
		}
	}
}
