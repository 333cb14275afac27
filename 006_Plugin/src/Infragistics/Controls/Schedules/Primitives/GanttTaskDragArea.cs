using System.Windows;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// The part of a task bar's template where the user drags to move the bar, resize its end or change its percent complete;
	/// a drag starts from it only when the task bar allows that kind of drag (<see cref="GanttTaskPresenterBase.AllowedDragAreaTypes"/>).
	/// </summary>
	public class GanttTaskDragArea : GanttTaskDragAreaBase
	{
		/// <summary>
		/// Initializes a new <see cref="GanttTaskDragArea"/>
		/// </summary>
		public GanttTaskDragArea()
		{
			this.DefaultStyleKey = typeof(GanttTaskDragArea);
		}

		/// <summary>
		/// Identifies the <see cref="AreaType"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AreaTypeProperty = DependencyPropertyUtilities.Register("AreaType",
			typeof(GanttTaskDragAreaType), typeof(GanttTaskDragArea), DependencyPropertyUtilities.CreateMetadata(GanttTaskDragAreaType.MoveTaskBar));

		/// <summary>
		/// Returns or sets what a drag from this area does.
		/// </summary>
		public GanttTaskDragAreaType AreaType
		{
			get { return (GanttTaskDragAreaType)this.GetValue(GanttTaskDragArea.AreaTypeProperty); }
			set { this.SetValue(GanttTaskDragArea.AreaTypeProperty, value); }
		}

		public override AllowedGanttTaskDragAreaTypes CurrentAreaType
		{
			get
			{
				AllowedGanttTaskDragAreaTypes areaType = ProjectUtilities.GetAllowableTaskDragStates(this.AreaType);
				GanttTaskPresenterBase presenter = PresentationUtilities.GetVisualAncestor<GanttTaskPresenterBase>(this);

				return presenter != null && (presenter.AllowedDragAreaTypes & areaType) != 0 ? areaType : AllowedGanttTaskDragAreaTypes.None;
			}
		}
	}
}
