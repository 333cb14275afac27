namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Shows the bar of a task that is neither a summary nor a milestone.
	/// </summary>
	public class GanttNormalTaskPresenter : GanttTaskPresenter
	{
		/// <summary>
		/// Initializes a new <see cref="GanttNormalTaskPresenter"/>
		/// </summary>
		public GanttNormalTaskPresenter()
		{
			this.DefaultStyleKey = typeof(GanttNormalTaskPresenter);
		}

		internal override string DefaultAutomationNameResourceId
		{
			get { return "GanttNormalTaskPresenter_AutomationName"; }
		}
	}
}
