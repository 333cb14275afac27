using System.Windows;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Represents column settings for a built-in column.
	/// </summary>
	/// <seealso cref="XamProjectGrid.BuiltInColumnSettings"/>
	/// <seealso cref="ProjectKeyedColumnSettings"/>
	public class ProjectColumnSettings : ProjectColumnSettingsBase
	{
		/// <summary>
		/// Initializes a new <see cref="ProjectColumnSettings"/>.
		/// </summary>
		public ProjectColumnSettings()
			: base()
		{
		}
	}
}
