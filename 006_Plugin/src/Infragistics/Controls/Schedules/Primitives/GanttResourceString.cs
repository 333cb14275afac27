/*
 * A ResourceStringBase whose LoadResourceString override gets its text by passing ResourceName to
 * Project.GetString.
 */
using System.Linq;
using System.Text;
using Infragistics.Controls.Primitives;
using System.ComponentModel;

namespace Infragistics.Controls.Schedules.Primitives
{
    /// <summary>
    /// Provides strings from the resource file for display.
    /// </summary>
    [EditorBrowsable( EditorBrowsableState.Never )]
    public class GanttResourceString : ResourceStringBase
    {
		#region LoadResourceString
		internal override string LoadResourceString()
        {
            // Returns whatever Project.GetString yields for the name, with no caching or null
            // handling here.
            return Project.GetString(this.ResourceName);
        }
		#endregion //LoadResourceString

    }

}
