namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Identifies the types of circularities that can be detected.
	/// </summary>
	public enum DependencyCircularityType
	{
		// Can a task initially depend on itself?
		/// <summary>
		/// A circularity where a task depends on itself.
		/// </summary>
		TaskDependsOnSelf,

		// Can a task depend on a task upon which it already depends?
		/// <summary>
		/// Indicates the task already has a dependency on the given task.
		/// </summary>
		TaskDependsOnDependent,

		// Can a task depend on a descendant?
		/// <summary>
		/// Indicates a  circularity where a task depends on one of its subtasks.
        /// </summary>
        TaskDependsOnDescendant,

		/// <summary>
        /// The tasks have dependencies upon each other.
        /// </summary>
        CircularDependency
	}
}
