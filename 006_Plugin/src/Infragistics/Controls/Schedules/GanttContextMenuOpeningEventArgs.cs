using System;
using Infragistics.Controls.Menus;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Raised before the gantt opens a context menu; setting <see cref="Cancel"/> keeps it closed.
	/// </summary>
	public class GanttContextMenuOpeningEventArgs : EventArgs
	{
		internal GanttContextMenuOpeningEventArgs(GanttContextMenuArea area, XamContextMenu menu, IProjectTask task)
		{
			this.Area = area;
			this.Menu = menu;
			this.Task = task;
		}

		/// <summary>Returns the part of the gantt the menu opens over.</summary>
		public GanttContextMenuArea Area { get; private set; }

		/// <summary>Returns the menu about to open.</summary>
		public XamContextMenu Menu { get; private set; }

		/// <summary>Returns the task the menu is about, if any.</summary>
		public IProjectTask Task { get; private set; }

		/// <summary>Returns or sets whether the menu stays closed.</summary>
		public bool Cancel { get; set; }
	}
}
