/*
 * A calendar list owned by one Project, with lookup by unique id.
 */
using Infragistics.Collections;
using System.Linq;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// A collection of ProjectCalendar objects.
	/// </summary>
	public class ProjectCalendarCollection : ObservableCollectionExtended<ProjectCalendar>
	{
		/// <summary>
		/// The owning project, required non-null at construction.
		/// </summary>
		internal readonly Project _project;

		internal ProjectCalendarCollection( Project project )
			: base( false, true )
		{
			CoreUtilities.ValidateNotNull( project, "project" );
			_project = project;
		}


		#region Base class overrides

		protected override void ClearItems()
		{
			// Clearing an empty list returns without calling the base clear.
			if ( this.Count == 0 )
				return;

			base.ClearItems();
		}

		#endregion //Base class overrides

		internal ProjectCalendar FromUniqueId(string id)
		{
			// Uses ordinal string equality and returns the first match, or null when there is
			// none.
			return this.FirstOrDefault(r => r.UniqueId == id);
		}
	}
}
