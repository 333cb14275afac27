using System;
using System.Windows;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// The tool tip shown while a dependency is dragged from one task bar to another.
	/// </summary>
	public class GanttTaskDependencyDragToolTipPresenter : GanttTaskToolTipPresenterBase
	{
		/// <summary>
		/// Initializes a new <see cref="GanttTaskDependencyDragToolTipPresenter"/>
		/// </summary>
		public GanttTaskDependencyDragToolTipPresenter()
		{
			this.DefaultStyleKey = typeof(GanttTaskDependencyDragToolTipPresenter);
		}

		#region Title

		/// <summary>
		/// Identifies the <see cref="Title"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TitleProperty = DependencyPropertyUtilities.Register("Title",
			typeof(string), typeof(GanttTaskDependencyDragToolTipPresenter), DependencyPropertyUtilities.CreateMetadata(null));

		/// <summary>Returns or sets the title of the tip.</summary>
		public string Title
		{
			get { return (string)this.GetValue(GanttTaskDependencyDragToolTipPresenter.TitleProperty); }
			set { this.SetValue(GanttTaskDependencyDragToolTipPresenter.TitleProperty, value); }
		}

		#endregion // Title

		#region SourceTask

		/// <summary>
		/// Identifies the <see cref="SourceTask"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SourceTaskProperty = DependencyPropertyUtilities.Register("SourceTask",
			typeof(IProjectTask), typeof(GanttTaskDependencyDragToolTipPresenter), DependencyPropertyUtilities.CreateMetadata(null));

		/// <summary>Returns or sets the task the dependency starts from.</summary>
		public IProjectTask SourceTask
		{
			get { return (IProjectTask)this.GetValue(GanttTaskDependencyDragToolTipPresenter.SourceTaskProperty); }
			set { this.SetValue(GanttTaskDependencyDragToolTipPresenter.SourceTaskProperty, value); }
		}

		#endregion // SourceTask

		#region SourceTaskIdText

		/// <summary>
		/// Identifies the <see cref="SourceTaskIdText"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SourceTaskIdTextProperty = DependencyPropertyUtilities.Register("SourceTaskIdText",
			typeof(string), typeof(GanttTaskDependencyDragToolTipPresenter), DependencyPropertyUtilities.CreateMetadata(null));

		/// <summary>Returns or sets the text identifying the source task.</summary>
		public string SourceTaskIdText
		{
			get { return (string)this.GetValue(GanttTaskDependencyDragToolTipPresenter.SourceTaskIdTextProperty); }
			set { this.SetValue(GanttTaskDependencyDragToolTipPresenter.SourceTaskIdTextProperty, value); }
		}

		#endregion // SourceTaskIdText

		#region SourceLabel

		/// <summary>
		/// Identifies the <see cref="SourceLabel"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SourceLabelProperty = DependencyPropertyUtilities.Register("SourceLabel",
			typeof(string), typeof(GanttTaskDependencyDragToolTipPresenter), DependencyPropertyUtilities.CreateMetadata(null));

		/// <summary>Returns or sets the label of the source end.</summary>
		public string SourceLabel
		{
			get { return (string)this.GetValue(GanttTaskDependencyDragToolTipPresenter.SourceLabelProperty); }
			set { this.SetValue(GanttTaskDependencyDragToolTipPresenter.SourceLabelProperty, value); }
		}

		#endregion // SourceLabel

		#region SourceAreaType

		/// <summary>
		/// Identifies the <see cref="SourceAreaType"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SourceAreaTypeProperty = DependencyPropertyUtilities.Register("SourceAreaType",
			typeof(GanttTaskDependencyDragAreaType), typeof(GanttTaskDependencyDragToolTipPresenter), DependencyPropertyUtilities.CreateMetadata(GanttTaskDependencyDragAreaType.Start));

		/// <summary>Returns or sets the end (start or finish) of the source task the drag started from.</summary>
		public GanttTaskDependencyDragAreaType SourceAreaType
		{
			get { return (GanttTaskDependencyDragAreaType)this.GetValue(GanttTaskDependencyDragToolTipPresenter.SourceAreaTypeProperty); }
			set { this.SetValue(GanttTaskDependencyDragToolTipPresenter.SourceAreaTypeProperty, value); }
		}

		#endregion // SourceAreaType

		#region TargetTask

		/// <summary>
		/// Identifies the <see cref="TargetTask"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TargetTaskProperty = DependencyPropertyUtilities.Register("TargetTask",
			typeof(IProjectTask), typeof(GanttTaskDependencyDragToolTipPresenter), DependencyPropertyUtilities.CreateMetadata(null));

		/// <summary>Returns or sets the task under the mouse (null: none).</summary>
		public IProjectTask TargetTask
		{
			get { return (IProjectTask)this.GetValue(GanttTaskDependencyDragToolTipPresenter.TargetTaskProperty); }
			set { this.SetValue(GanttTaskDependencyDragToolTipPresenter.TargetTaskProperty, value); }
		}

		#endregion // TargetTask

		#region TargetTaskIdText

		/// <summary>
		/// Identifies the <see cref="TargetTaskIdText"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TargetTaskIdTextProperty = DependencyPropertyUtilities.Register("TargetTaskIdText",
			typeof(string), typeof(GanttTaskDependencyDragToolTipPresenter), DependencyPropertyUtilities.CreateMetadata(null));

		/// <summary>Returns or sets the text identifying the target task.</summary>
		public string TargetTaskIdText
		{
			get { return (string)this.GetValue(GanttTaskDependencyDragToolTipPresenter.TargetTaskIdTextProperty); }
			set { this.SetValue(GanttTaskDependencyDragToolTipPresenter.TargetTaskIdTextProperty, value); }
		}

		#endregion // TargetTaskIdText

		#region TargetLabel

		/// <summary>
		/// Identifies the <see cref="TargetLabel"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TargetLabelProperty = DependencyPropertyUtilities.Register("TargetLabel",
			typeof(string), typeof(GanttTaskDependencyDragToolTipPresenter), DependencyPropertyUtilities.CreateMetadata(null));

		/// <summary>Returns or sets the label of the target end.</summary>
		public string TargetLabel
		{
			get { return (string)this.GetValue(GanttTaskDependencyDragToolTipPresenter.TargetLabelProperty); }
			set { this.SetValue(GanttTaskDependencyDragToolTipPresenter.TargetLabelProperty, value); }
		}

		#endregion // TargetLabel

		#region TargetAreaType

		/// <summary>
		/// Identifies the <see cref="TargetAreaType"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TargetAreaTypeProperty = DependencyPropertyUtilities.Register("TargetAreaType",
			typeof(GanttTaskDependencyDragAreaType?), typeof(GanttTaskDependencyDragToolTipPresenter), DependencyPropertyUtilities.CreateMetadata(null));

		/// <summary>Returns or sets the end of the target task under the mouse (null: none).</summary>
		public GanttTaskDependencyDragAreaType? TargetAreaType
		{
			get { return (GanttTaskDependencyDragAreaType?)this.GetValue(GanttTaskDependencyDragToolTipPresenter.TargetAreaTypeProperty); }
			set { this.SetValue(GanttTaskDependencyDragToolTipPresenter.TargetAreaTypeProperty, value); }
		}

		#endregion // TargetAreaType

		#region TargetLinkType

		/// <summary>
		/// Identifies the <see cref="TargetLinkType"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TargetLinkTypeProperty = DependencyPropertyUtilities.Register("TargetLinkType",
			typeof(ProjectTaskLinkType?), typeof(GanttTaskDependencyDragToolTipPresenter), DependencyPropertyUtilities.CreateMetadata(null));

		/// <summary>Returns or sets the type of the dependency the drop makes (null: none).</summary>
		public ProjectTaskLinkType? TargetLinkType
		{
			get { return (ProjectTaskLinkType?)this.GetValue(GanttTaskDependencyDragToolTipPresenter.TargetLinkTypeProperty); }
			set { this.SetValue(GanttTaskDependencyDragToolTipPresenter.TargetLinkTypeProperty, value); }
		}

		#endregion // TargetLinkType
	}
}
