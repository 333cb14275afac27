/*
 * A resource list owned by one Project, with lookup by unique id or display name.
 */
using Infragistics.Collections;
using System.Linq;
using System.Collections.Generic;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// A collection of ProjectResource objects.
	/// </summary>
	public class ProjectResourceCollection : ObservableCollectionExtended<ProjectResource>
	{
		internal readonly Project _project;

		internal ProjectResourceCollection( Project project )
			: base( false, true )
		{
			CoreUtilities.ValidateNotNull( project, "project" );
			_project = project;
		}


		#region Base class overrides

		/// <summary>
		/// Clearing an empty list returns without calling the base clear.
		/// </summary>
		protected override void ClearItems()
		{
			if ( this.Count == 0 )
				return;

			base.ClearItems();
		}

		#endregion //Base class overrides

		internal ProjectResource FromUniqueId( string id )
		{
			// Returns the first resource whose UniqueId equals id under ordinal equality, or null.
			return this.FirstOrDefault(r => r.UniqueId == id);
		}

		internal ProjectResource FromName( string name, IComparer<string> comparer = null )
		{
            // With no comparer given, names are matched with Comparer<string>.Default, which is
            // culture-sensitive and case-sensitive.
            if (comparer == null)
				comparer = Comparer<string>.Default;

			// Returns the first resource whose display name compares equal, or null; with
			// duplicate names, list order decides which one wins.
			return this.FirstOrDefault(r => comparer.Compare(r.DisplayName, name) == 0);
		}
	}
}
