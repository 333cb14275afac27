using System;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Describes a resource name given to a task that the project does not have, and what to do about it.
	/// </summary>
	public class MissingResourceWarningEventArgs : EventArgs
	{
		internal MissingResourceWarningEventArgs(ProjectTask task, string resourceId, MissingResourceWarningAction action)
		{
			this.Task = task;
			this.ResourceId = resourceId;
			this.Action = action;
		}

		/// <summary>Returns the task the name was given to.</summary>
		public ProjectTask Task { get; private set; }

		/// <summary>Returns the resource name the project does not have.</summary>
		public string ResourceId { get; private set; }

		/// <summary>Returns or sets what is done about the name.</summary>
		public MissingResourceWarningAction Action { get; set; }

		/// <summary>Returns or sets the resource used for the name.</summary>
		public ProjectResource Resource { get; set; }

		/// <summary>Returns whether the change of the task's resources is cancelled.</summary>
		public bool IsCancelled
		{
			get { return this.Action == MissingResourceWarningAction.Cancel; }
		}

		/// <summary>Returns whether the name is left out.</summary>
		public bool ShouldSkipResource
		{
			get { return this.Action == MissingResourceWarningAction.RemoveResource; }
		}
	}
}
