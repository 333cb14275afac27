using System;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Raised before the gantt runs a command; setting <see cref="Cancel"/> stops it.
	/// </summary>
	public class GanttCommandExecutingEventArgs : EventArgs
	{
		internal GanttCommandExecutingEventArgs(GanttCommandId command, object commandParameter, object sourceElement)
		{
			this.Command = command;
			this.CommandParameter = commandParameter;
			this.SourceElement = sourceElement;
		}

		public GanttCommandId Command { get; private set; }

		public object CommandParameter { get; private set; }

		/// <summary>Returns the element the command came from, if any.</summary>
		public object SourceElement { get; private set; }

		public bool Cancel { get; set; }
	}
}
