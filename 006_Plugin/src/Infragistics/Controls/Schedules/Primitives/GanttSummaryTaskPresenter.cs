namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Shows the bar of a summary task.
	/// </summary>
	public class GanttSummaryTaskPresenter : GanttTaskPresenter
	{
		/// <summary>
		/// Initializes a new <see cref="GanttSummaryTaskPresenter"/>
		/// </summary>
		public GanttSummaryTaskPresenter()
		{
			this.DefaultStyleKey = typeof(GanttSummaryTaskPresenter);
		}

		internal override string DefaultAutomationNameResourceId
		{
			get { return "GanttSummaryTaskPresenter_AutomationName"; }
		}
	}
}
