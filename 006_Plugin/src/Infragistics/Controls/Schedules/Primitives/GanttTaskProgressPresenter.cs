using System.Windows;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Shows the part of a task's bar that is complete.
	/// </summary>
	public class GanttTaskProgressPresenter : GanttTaskPresenterBase
	{
		/// <summary>
		/// Initializes a new <see cref="GanttTaskProgressPresenter"/>
		/// </summary>
		public GanttTaskProgressPresenter()
		{
			this.DefaultStyleKey = typeof(GanttTaskProgressPresenter);
		}

		internal override string DefaultAutomationNameResourceId
		{
			get { return "GanttTaskProgressPresenter_AutomationName"; }
		}

		#region ProgressExtent

		/// <summary>
		/// Identifies the <see cref="ProgressExtent"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ProgressExtentProperty = DependencyPropertyUtilities.Register("ProgressExtent",
			typeof(double), typeof(GanttTaskProgressPresenter),
			DependencyPropertyUtilities.CreateMetadata(0d));

		/// <summary>
		/// Returns or sets the width of the complete part of the bar.
		/// </summary>
		public double ProgressExtent
		{
			get { return (double)this.GetValue(GanttTaskProgressPresenter.ProgressExtentProperty); }
			set { this.SetValue(GanttTaskProgressPresenter.ProgressExtentProperty, value); }
		}

		#endregion // ProgressExtent
	}
}
