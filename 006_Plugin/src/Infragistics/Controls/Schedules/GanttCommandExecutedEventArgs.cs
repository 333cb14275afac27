using System;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Raised after the gantt ran a command.
	/// </summary>
	public class GanttCommandExecutedEventArgs : EventArgs
	{
		internal GanttCommandExecutedEventArgs(GanttCommandId command, object commandParameter, object sourceElement)
		{
			this.Command = command;
			this.CommandParameter = commandParameter;
			this.SourceElement = sourceElement;
		}

		public GanttCommandId Command { get; private set; }

		public object CommandParameter { get; private set; }

		/// <summary>Returns the element the command came from, if any.</summary>
		public object SourceElement { get; private set; }
	}
}
