namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Shows the deadline marker of a task.
	/// </summary>
	public class GanttTaskDeadlinePresenter : GanttTaskPresenterBase
	{
		/// <summary>
		/// Initializes a new <see cref="GanttTaskDeadlinePresenter"/>
		/// </summary>
		public GanttTaskDeadlinePresenter()
		{
			this.DefaultStyleKey = typeof(GanttTaskDeadlinePresenter);
		}

		internal override string DefaultAutomationNameResourceId
		{
			get { return "GanttTaskDeadlinePresenter_AutomationName"; }
		}
	}
}
