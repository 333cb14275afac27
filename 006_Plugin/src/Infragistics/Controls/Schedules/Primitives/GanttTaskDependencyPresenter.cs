using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Shows the line of a dependency between two task bars: its template holds the line path (PART_Line) and the shapes at its start
	/// and end (PART_StartCap, PART_EndCap); the <see cref="TaskLinkGenerator"/> gives the path its geometry.
	/// </summary>
	[TemplatePart(Name = PartLine, Type = typeof(Path))]
	[TemplatePart(Name = PartStartCap, Type = typeof(FrameworkElement))]
	[TemplatePart(Name = PartEndCap, Type = typeof(FrameworkElement))]
	public class GanttTaskDependencyPresenter : Control
	{
		private const string PartLine = "PART_Line";
		private const string PartStartCap = "PART_StartCap";
		private const string PartEndCap = "PART_EndCap";

		private Path _line;

		/// <summary>
		/// Initializes a new <see cref="GanttTaskDependencyPresenter"/>
		/// </summary>
		public GanttTaskDependencyPresenter()
		{
			this.DefaultStyleKey = typeof(GanttTaskDependencyPresenter);
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			_line = this.GetTemplateChild(PartLine) as Path;
			this.StartCap = this.GetTemplateChild(PartStartCap) as FrameworkElement;
			this.EndCap = this.GetTemplateChild(PartEndCap) as FrameworkElement;
		}

		#region Dependency

		/// <summary>
		/// Identifies the <see cref="Dependency"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DependencyProperty = DependencyPropertyUtilities.Register("Dependency",
			typeof(ProjectTaskDependency), typeof(GanttTaskDependencyPresenter), DependencyPropertyUtilities.CreateMetadata(null));

		/// <summary>
		/// Returns the dependency the line shows.
		/// </summary>
		public ProjectTaskDependency Dependency
		{
			get { return (ProjectTaskDependency)this.GetValue(GanttTaskDependencyPresenter.DependencyProperty); }
			internal set { this.SetValue(GanttTaskDependencyPresenter.DependencyProperty, value); }
		}

		#endregion // Dependency

		#region IsDragPreview

		/// <summary>
		/// Identifies the <see cref="IsDragPreview"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsDragPreviewProperty = DependencyPropertyUtilities.Register("IsDragPreview",
			typeof(bool), typeof(GanttTaskDependencyPresenter), DependencyPropertyUtilities.CreateMetadata(KnownBoxes.FalseBox));

		/// <summary>
		/// Returns whether the line is the one shown while the user drags a new dependency.
		/// </summary>
		public bool IsDragPreview
		{
			get { return (bool)this.GetValue(GanttTaskDependencyPresenter.IsDragPreviewProperty); }
			internal set { this.SetValue(GanttTaskDependencyPresenter.IsDragPreviewProperty, value); }
		}

		#endregion // IsDragPreview

		/// <summary>
		/// Returns the shape at the end of the line (at the successor), if the template has one.
		/// </summary>
		internal FrameworkElement EndCap { get; private set; }

		/// <summary>
		/// Returns the shape at the start of the line (at the predecessor), if the template has one.
		/// </summary>
		internal FrameworkElement StartCap { get; private set; }

		/// <summary>
		/// Returns the paths of the line (none before a template is applied).
		/// </summary>
		internal Path[] GetLines()
		{
			return _line != null ? new Path[] { _line } : new Path[0];
		}
	}
}
