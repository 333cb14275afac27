using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Controls.Grids.Primitives;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Represents a splitter that allows resizing of columns in the <see cref="XamGrid"/> of the <see cref="XamGantt"/>.
	/// </summary>
	[DesignTimeStyleMetadata("..\\..\\themes\\generic.xaml")]
	public class ProjectGridSplitter : Splitter
	{
		#region Constructors

			#region Static

		/// <summary>
		/// Static constructor, so the style key is overridden once for the type before any instance
		/// is created.
		/// </summary>
		static ProjectGridSplitter()
		{
			DefaultStyleKeyHelper.OverrideStyleKey(typeof(ProjectGridSplitter));
		}

			#endregion //Static	
    
		#endregion //Constructors
	}
}
