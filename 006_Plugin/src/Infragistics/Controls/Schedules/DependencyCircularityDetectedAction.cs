namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Identifies the options for handling circularities in the project.
	/// </summary>
	public enum DependencyCircularityDetectedAction
	{
		/// <summary>
		/// Relaying of the project is aborted and an exception reported in the form of a <see cref="ProjectCircularityException"/> exception.
		/// </summary>
		ThrowException, 

		/// <summary>
		/// The newly-created circular dependencies are removed.
		/// </summary>
		RemoveDependency,
	}
}
