using System.Windows.Controls;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Base class of the parts of a task bar's template where a drag starts (see <see cref="GanttTaskPresenterBase"/>): each tells what a drag from it does.
	/// </summary>
	public abstract class GanttTaskDragAreaBase : Control
	{
		/// <summary>
		/// Returns what a drag started on this area does.
		/// </summary>
		public abstract AllowedGanttTaskDragAreaTypes CurrentAreaType { get; }
	}
}
