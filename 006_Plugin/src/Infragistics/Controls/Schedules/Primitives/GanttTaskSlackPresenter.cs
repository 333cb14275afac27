namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Shows the free slack that follows a task.
	/// </summary>
	public class GanttTaskSlackPresenter : GanttTaskPresenterBase
	{
		/// <summary>
		/// Initializes a new <see cref="GanttTaskSlackPresenter"/>
		/// </summary>
		public GanttTaskSlackPresenter()
		{
			this.DefaultStyleKey = typeof(GanttTaskSlackPresenter);
		}

		internal override string DefaultAutomationNameResourceId
		{
			get { return "GanttTaskSlackPresenter_AutomationName"; }
		}
	}
}
