using System;
using Infragistics.Controls.Schedules.Primitives;

namespace Infragistics.Controls.Schedules
{
	// the events of the gantt (their handler fields are declared in XamGantt.cs)
	public partial class XamGantt
	{
		/// <summary>Occurs after the user showed or hid a grid column.</summary>
		public event EventHandler<GanttGridColumnVisibilityChangedEventArgs> GridColumnVisibilityChanged
		{
			add { _gridColumnVisibilityChanged += value; }
			remove { _gridColumnVisibilityChanged -= value; }
		}

		internal void OnColumnVisibilityChanged(GanttGridColumnVisibilityChangedEventArgs e)
		{
			var handler = _gridColumnVisibilityChanged;

			if (handler != null)
				handler(this, e);
		}

		/// <summary>Occurs before the user shows or hides a grid column.</summary>
		public event EventHandler<GanttGridColumnVisibilityChangingEventArgs> GridColumnVisibilityChanging
		{
			add { _gridColumnVisibilityChanging += value; }
			remove { _gridColumnVisibilityChanging -= value; }
		}

		internal void OnColumnVisibilityChanging(GanttGridColumnVisibilityChangingEventArgs e)
		{
			var handler = _gridColumnVisibilityChanging;

			if (handler != null)
				handler(this, e);
		}

		/// <summary>Occurs after a command was run.</summary>
		public event EventHandler<GanttCommandExecutedEventArgs> CommandExecuted
		{
			add { _commandExecuted += value; }
			remove { _commandExecuted -= value; }
		}

		internal void OnCommandExecuted(GanttCommandExecutedEventArgs e)
		{
			var handler = _commandExecuted;

			if (handler != null)
				handler(this, e);
		}

		/// <summary>Occurs before a command is run.</summary>
		public event EventHandler<GanttCommandExecutingEventArgs> CommandExecuting
		{
			add { _commandExecuting += value; }
			remove { _commandExecuting -= value; }
		}

		internal void OnCommandExecuting(GanttCommandExecutingEventArgs e)
		{
			var handler = _commandExecuting;

			if (handler != null)
				handler(this, e);
		}

		/// <summary>Occurs after the selected grid cells changed.</summary>
		public event EventHandler<GanttGridSelectionChangedEventArgs<GanttGridCell>> GridSelectedCellsChanged
		{
			add { _gridSelectedCellsChanged += value; }
			remove { _gridSelectedCellsChanged -= value; }
		}

		internal void OnSelectedCellsChanged(GanttGridSelectionChangedEventArgs<GanttGridCell> e)
		{
			var handler = _gridSelectedCellsChanged;

			if (handler != null)
				handler(this, e);
		}

		/// <summary>Occurs after the selected grid columns changed.</summary>
		public event EventHandler<GanttGridSelectionChangedEventArgs<GanttGridColumn>> GridSelectedColumnsChanged
		{
			add { _gridSelectedColumnsChanged += value; }
			remove { _gridSelectedColumnsChanged -= value; }
		}

		internal void OnSelectedColumnsChanged(GanttGridSelectionChangedEventArgs<GanttGridColumn> e)
		{
			var handler = _gridSelectedColumnsChanged;

			if (handler != null)
				handler(this, e);
		}

		/// <summary>Occurs after the selected grid rows changed.</summary>
		public event EventHandler<GanttGridSelectionChangedEventArgs<GanttGridRow>> GridSelectedRowsChanged
		{
			add { _gridSelectedRowsChanged += value; }
			remove { _gridSelectedRowsChanged -= value; }
		}

		internal void OnSelectedRowsChanged(GanttGridSelectionChangedEventArgs<GanttGridRow> e)
		{
			var handler = _gridSelectedRowsChanged;

			if (handler != null)
				handler(this, e);
		}

		/// <summary>Occurs when the drag of a task bar ended.</summary>
		public event EventHandler<GanttTaskBarDragCompletedEventArgs> TaskBarDragCompleted
		{
			add { _taskBarDragCompleted += value; }
			remove { _taskBarDragCompleted -= value; }
		}

		internal void OnTaskBarDragCompleted(GanttTaskBarDragCompletedEventArgs e)
		{
			var handler = _taskBarDragCompleted;

			if (handler != null)
				handler(this, e);
		}

		/// <summary>Occurs while a task bar is dragged.</summary>
		public event EventHandler<GanttTaskBarDraggingEventArgs> TaskBarDragging
		{
			add { _taskBarDragging += value; }
			remove { _taskBarDragging -= value; }
		}

		internal void OnTaskBarDragging(GanttTaskBarDraggingEventArgs e)
		{
			var handler = _taskBarDragging;

			if (handler != null)
				handler(this, e);
		}

		/// <summary>Occurs before the drag of a task bar starts.</summary>
		public event EventHandler<GanttTaskBarDragStartingEventArgs> TaskBarDragStarting
		{
			add { _taskBarDragStarting += value; }
			remove { _taskBarDragStarting -= value; }
		}

		internal void OnTaskBarDragStarting(GanttTaskBarDragStartingEventArgs e)
		{
			var handler = _taskBarDragStarting;

			if (handler != null)
				handler(this, e);
		}

		/// <summary>Occurs when a dependency was made by dragging between task bars.</summary>
		public event EventHandler<GanttTaskDependencyDragCompletedEventArgs> TaskDependencyDragCompleted
		{
			add { _taskDependencyDragCompleted += value; }
			remove { _taskDependencyDragCompleted -= value; }
		}

		internal void OnTaskDependencyDragCompletedInternal(GanttTaskDependencyDragCompletedEventArgs e)
		{
			var handler = _taskDependencyDragCompleted;

			if (handler != null)
				handler(this, e);
		}
	}
}
