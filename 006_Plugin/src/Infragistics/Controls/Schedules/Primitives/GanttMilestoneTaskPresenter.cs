namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Shows the diamond of a milestone.
	/// </summary>
	public class GanttMilestoneTaskPresenter : GanttTaskPresenter
	{
		/// <summary>
		/// Initializes a new <see cref="GanttMilestoneTaskPresenter"/>
		/// </summary>
		public GanttMilestoneTaskPresenter()
		{
			this.DefaultStyleKey = typeof(GanttMilestoneTaskPresenter);
		}

		internal override string DefaultAutomationNameResourceId
		{
			get { return "GanttMilestoneTaskPresenter_AutomationName"; }
		}
	}
}
