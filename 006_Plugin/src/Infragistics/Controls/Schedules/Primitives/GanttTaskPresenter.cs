using System.Windows;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Base class of the presenters of a task's main bar (normal, summary or milestone), which show the link handles at the start and finish.
	/// </summary>
	public abstract class GanttTaskPresenter : GanttTaskPresenterBase
	{
		#region ComputedFinishLinkVisibility

		private static readonly DependencyPropertyKey ComputedFinishLinkVisibilityPropertyKey = DependencyPropertyUtilities.RegisterReadOnly("ComputedFinishLinkVisibility",
			typeof(Visibility), typeof(GanttTaskPresenter), KnownBoxes.VisibilityCollapsedBox, null);

		/// <summary>
		/// Identifies the read-only <see cref="ComputedFinishLinkVisibility"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ComputedFinishLinkVisibilityProperty = ComputedFinishLinkVisibilityPropertyKey.DependencyProperty;

		/// <summary>
		/// Returns whether the handle that starts a link from the finish of the task is shown.
		/// </summary>
		public Visibility ComputedFinishLinkVisibility
		{
			get { return (Visibility)this.GetValue(GanttTaskPresenter.ComputedFinishLinkVisibilityProperty); }
			internal set { this.SetValue(GanttTaskPresenter.ComputedFinishLinkVisibilityPropertyKey, value); }
		}

		#endregion // ComputedFinishLinkVisibility

		#region ComputedStartLinkVisibility

		private static readonly DependencyPropertyKey ComputedStartLinkVisibilityPropertyKey = DependencyPropertyUtilities.RegisterReadOnly("ComputedStartLinkVisibility",
			typeof(Visibility), typeof(GanttTaskPresenter), KnownBoxes.VisibilityCollapsedBox, null);

		/// <summary>
		/// Identifies the read-only <see cref="ComputedStartLinkVisibility"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ComputedStartLinkVisibilityProperty = ComputedStartLinkVisibilityPropertyKey.DependencyProperty;

		/// <summary>
		/// Returns whether the handle that starts a link from the start of the task is shown.
		/// </summary>
		public Visibility ComputedStartLinkVisibility
		{
			get { return (Visibility)this.GetValue(GanttTaskPresenter.ComputedStartLinkVisibilityProperty); }
			internal set { this.SetValue(GanttTaskPresenter.ComputedStartLinkVisibilityPropertyKey, value); }
		}

		#endregion // ComputedStartLinkVisibility
	}
}
