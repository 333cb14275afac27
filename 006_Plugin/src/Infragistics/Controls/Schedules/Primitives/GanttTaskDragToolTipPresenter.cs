using System;
using System.Windows;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// The tool tip shown while a task bar is dragged: the dates and duration the drag gives the task.
	/// </summary>
	public class GanttTaskDragToolTipPresenter : GanttTaskToolTipPresenterBase
	{
		/// <summary>
		/// Initializes a new <see cref="GanttTaskDragToolTipPresenter"/>
		/// </summary>
		public GanttTaskDragToolTipPresenter()
		{
			this.DefaultStyleKey = typeof(GanttTaskDragToolTipPresenter);
		}

		#region Title

		/// <summary>
		/// Identifies the <see cref="Title"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TitleProperty = DependencyPropertyUtilities.Register("Title",
			typeof(string), typeof(GanttTaskDragToolTipPresenter), DependencyPropertyUtilities.CreateMetadata(null));

		/// <summary>Returns or sets the title of the tip.</summary>
		public string Title
		{
			get { return (string)this.GetValue(GanttTaskDragToolTipPresenter.TitleProperty); }
			set { this.SetValue(GanttTaskDragToolTipPresenter.TitleProperty, value); }
		}

		#endregion // Title

		#region DragOperation

		/// <summary>
		/// Identifies the <see cref="DragOperation"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DragOperationProperty = DependencyPropertyUtilities.Register("DragOperation",
			typeof(GanttTaskBarDragOperation), typeof(GanttTaskDragToolTipPresenter), DependencyPropertyUtilities.CreateMetadata(GanttTaskBarDragOperation.MoveStartOnly));

		/// <summary>Returns or sets what the drag changes.</summary>
		public GanttTaskBarDragOperation DragOperation
		{
			get { return (GanttTaskBarDragOperation)this.GetValue(GanttTaskDragToolTipPresenter.DragOperationProperty); }
			set { this.SetValue(GanttTaskDragToolTipPresenter.DragOperationProperty, value); }
		}

		#endregion // DragOperation

		#region TaskPreviewElement

		/// <summary>
		/// Identifies the <see cref="TaskPreviewElement"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TaskPreviewElementProperty = DependencyPropertyUtilities.Register("TaskPreviewElement",
			typeof(GanttTaskPresenterBase), typeof(GanttTaskDragToolTipPresenter), DependencyPropertyUtilities.CreateMetadata(null));

		/// <summary>Returns or sets a copy of the dragged bar shown in the tip.</summary>
		public GanttTaskPresenterBase TaskPreviewElement
		{
			get { return (GanttTaskPresenterBase)this.GetValue(GanttTaskDragToolTipPresenter.TaskPreviewElementProperty); }
			set { this.SetValue(GanttTaskDragToolTipPresenter.TaskPreviewElementProperty, value); }
		}

		#endregion // TaskPreviewElement

		#region TaskStart

		/// <summary>
		/// Identifies the <see cref="TaskStart"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TaskStartProperty = DependencyPropertyUtilities.Register("TaskStart",
			typeof(DateTime?), typeof(GanttTaskDragToolTipPresenter), DependencyPropertyUtilities.CreateMetadata(null));

		/// <summary>Returns or sets the start the drag gives the task.</summary>
		public DateTime? TaskStart
		{
			get { return (DateTime?)this.GetValue(GanttTaskDragToolTipPresenter.TaskStartProperty); }
			set { this.SetValue(GanttTaskDragToolTipPresenter.TaskStartProperty, value); }
		}

		#endregion // TaskStart

		#region TaskFinish

		/// <summary>
		/// Identifies the <see cref="TaskFinish"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TaskFinishProperty = DependencyPropertyUtilities.Register("TaskFinish",
			typeof(DateTime?), typeof(GanttTaskDragToolTipPresenter), DependencyPropertyUtilities.CreateMetadata(null));

		/// <summary>Returns or sets the finish the drag gives the task.</summary>
		public DateTime? TaskFinish
		{
			get { return (DateTime?)this.GetValue(GanttTaskDragToolTipPresenter.TaskFinishProperty); }
			set { this.SetValue(GanttTaskDragToolTipPresenter.TaskFinishProperty, value); }
		}

		#endregion // TaskFinish

		#region TaskDeadline

		/// <summary>
		/// Identifies the <see cref="TaskDeadline"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TaskDeadlineProperty = DependencyPropertyUtilities.Register("TaskDeadline",
			typeof(DateTime?), typeof(GanttTaskDragToolTipPresenter), DependencyPropertyUtilities.CreateMetadata(null));

		/// <summary>Returns or sets the deadline the drag gives the task.</summary>
		public DateTime? TaskDeadline
		{
			get { return (DateTime?)this.GetValue(GanttTaskDragToolTipPresenter.TaskDeadlineProperty); }
			set { this.SetValue(GanttTaskDragToolTipPresenter.TaskDeadlineProperty, value); }
		}

		#endregion // TaskDeadline

		#region TaskCompleteThrough

		/// <summary>
		/// Identifies the <see cref="TaskCompleteThrough"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TaskCompleteThroughProperty = DependencyPropertyUtilities.Register("TaskCompleteThrough",
			typeof(DateTime?), typeof(GanttTaskDragToolTipPresenter), DependencyPropertyUtilities.CreateMetadata(null));

		/// <summary>Returns or sets the date the task is complete through.</summary>
		public DateTime? TaskCompleteThrough
		{
			get { return (DateTime?)this.GetValue(GanttTaskDragToolTipPresenter.TaskCompleteThroughProperty); }
			set { this.SetValue(GanttTaskDragToolTipPresenter.TaskCompleteThroughProperty, value); }
		}

		#endregion // TaskCompleteThrough

		#region TaskDuration

		/// <summary>
		/// Identifies the <see cref="TaskDuration"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TaskDurationProperty = DependencyPropertyUtilities.Register("TaskDuration",
			typeof(ProjectDuration?), typeof(GanttTaskDragToolTipPresenter), DependencyPropertyUtilities.CreateMetadata(null));

		/// <summary>Returns or sets the duration the drag gives the task.</summary>
		public ProjectDuration? TaskDuration
		{
			get { return (ProjectDuration?)this.GetValue(GanttTaskDragToolTipPresenter.TaskDurationProperty); }
			set { this.SetValue(GanttTaskDragToolTipPresenter.TaskDurationProperty, value); }
		}

		#endregion // TaskDuration

		#region ComputedTaskStartVisibility

		/// <summary>
		/// Identifies the <see cref="ComputedTaskStartVisibility"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ComputedTaskStartVisibilityProperty = DependencyPropertyUtilities.Register("ComputedTaskStartVisibility",
			typeof(Visibility), typeof(GanttTaskDragToolTipPresenter), DependencyPropertyUtilities.CreateMetadata(KnownBoxes.VisibilityCollapsedBox));

		/// <summary>Returns or sets whether the start is shown.</summary>
		public Visibility ComputedTaskStartVisibility
		{
			get { return (Visibility)this.GetValue(GanttTaskDragToolTipPresenter.ComputedTaskStartVisibilityProperty); }
			set { this.SetValue(GanttTaskDragToolTipPresenter.ComputedTaskStartVisibilityProperty, value); }
		}

		#endregion // ComputedTaskStartVisibility

		#region ComputedTaskFinishVisibility

		/// <summary>
		/// Identifies the <see cref="ComputedTaskFinishVisibility"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ComputedTaskFinishVisibilityProperty = DependencyPropertyUtilities.Register("ComputedTaskFinishVisibility",
			typeof(Visibility), typeof(GanttTaskDragToolTipPresenter), DependencyPropertyUtilities.CreateMetadata(KnownBoxes.VisibilityCollapsedBox));

		/// <summary>Returns or sets whether the finish is shown.</summary>
		public Visibility ComputedTaskFinishVisibility
		{
			get { return (Visibility)this.GetValue(GanttTaskDragToolTipPresenter.ComputedTaskFinishVisibilityProperty); }
			set { this.SetValue(GanttTaskDragToolTipPresenter.ComputedTaskFinishVisibilityProperty, value); }
		}

		#endregion // ComputedTaskFinishVisibility

		#region ComputedTaskDeadlineVisibility

		/// <summary>
		/// Identifies the <see cref="ComputedTaskDeadlineVisibility"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ComputedTaskDeadlineVisibilityProperty = DependencyPropertyUtilities.Register("ComputedTaskDeadlineVisibility",
			typeof(Visibility), typeof(GanttTaskDragToolTipPresenter), DependencyPropertyUtilities.CreateMetadata(KnownBoxes.VisibilityCollapsedBox));

		/// <summary>Returns or sets whether the deadline is shown.</summary>
		public Visibility ComputedTaskDeadlineVisibility
		{
			get { return (Visibility)this.GetValue(GanttTaskDragToolTipPresenter.ComputedTaskDeadlineVisibilityProperty); }
			set { this.SetValue(GanttTaskDragToolTipPresenter.ComputedTaskDeadlineVisibilityProperty, value); }
		}

		#endregion // ComputedTaskDeadlineVisibility

		#region ComputedTaskCompleteThroughVisibility

		/// <summary>
		/// Identifies the <see cref="ComputedTaskCompleteThroughVisibility"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ComputedTaskCompleteThroughVisibilityProperty = DependencyPropertyUtilities.Register("ComputedTaskCompleteThroughVisibility",
			typeof(Visibility), typeof(GanttTaskDragToolTipPresenter), DependencyPropertyUtilities.CreateMetadata(KnownBoxes.VisibilityCollapsedBox));

		/// <summary>Returns or sets whether the complete through date is shown.</summary>
		public Visibility ComputedTaskCompleteThroughVisibility
		{
			get { return (Visibility)this.GetValue(GanttTaskDragToolTipPresenter.ComputedTaskCompleteThroughVisibilityProperty); }
			set { this.SetValue(GanttTaskDragToolTipPresenter.ComputedTaskCompleteThroughVisibilityProperty, value); }
		}

		#endregion // ComputedTaskCompleteThroughVisibility

		#region ComputedTaskDurationVisibility

		/// <summary>
		/// Identifies the <see cref="ComputedTaskDurationVisibility"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ComputedTaskDurationVisibilityProperty = DependencyPropertyUtilities.Register("ComputedTaskDurationVisibility",
			typeof(Visibility), typeof(GanttTaskDragToolTipPresenter), DependencyPropertyUtilities.CreateMetadata(KnownBoxes.VisibilityCollapsedBox));

		/// <summary>Returns or sets whether the duration is shown.</summary>
		public Visibility ComputedTaskDurationVisibility
		{
			get { return (Visibility)this.GetValue(GanttTaskDragToolTipPresenter.ComputedTaskDurationVisibilityProperty); }
			set { this.SetValue(GanttTaskDragToolTipPresenter.ComputedTaskDurationVisibilityProperty, value); }
		}

		#endregion // ComputedTaskDurationVisibility
	}
}
