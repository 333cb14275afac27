using System.Windows.Controls;
using System.Windows;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// A GridSplitter used by the project controls.
	/// </summary>
	public class ProjectGridSplitter : GridSplitter
	{
		#region Constructor

		static ProjectGridSplitter()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectGridSplitter"/> class.
		/// </summary>
		public ProjectGridSplitter()
			: base()
		{
			// Looks up a style keyed on ProjectGridSplitter instead of the one GridSplitter would
			// use.
			this.DefaultStyleKey = typeof(ProjectGridSplitter);
		}

		#endregion //Constructor
	}
}
