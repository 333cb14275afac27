using System;
using System.Collections.Generic;
using System.Linq;


namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Null resource lists sort first, then empty ones. Other lists compare pairwise by resource
	/// name and then units, and the shorter list comes first when one is a prefix of the other.
	/// </summary>
	internal class ProjectTaskResourceStringSortComparer : IComparer<IProjectTask>
	{
		private ProjectTaskResourceStringSortComparer()
		{
		}

		private static string GetName(ProjectResourceCollection resources, ProjectTaskResource resource)
		{
			// Get the name of the resource.
			// If resource is note found, just use the resource id.
			string name = resource.ResourceId;
			if (resources != null)
			{
				ProjectResource resourceData = resources.FromUniqueId(resource.ResourceId);
				if (resourceData != null)
				{
					name = resourceData.DisplayName;
				}
			}

			return name;
		}

		internal static readonly IComparer<IProjectTask> Instance = new ProjectTaskResourceStringSortComparer();

		int IComparer<IProjectTask>.Compare(IProjectTask x, IProjectTask y)
		{
			ProjectTaskResourceCollection xr = x.Resources;
			ProjectTaskResourceCollection yr = y.Resources;

			// If they're the same object, just return.
			if (xr == yr)
			{
				return 0;
			}

			// Treat null as undefined.  These records will sort to the top.
			if (xr == null)
			{
				return -1;
			}

			// If the other is null, return 1
			if (yr == null)
			{
				return 1;
			}

			// Now we know they each have some kind of collection.
			// See if one is empty.
			int xcount = xr.Count;
			int ycount = yr.Count;
			if (xcount == 0)
			{
				if (ycount == 0)
				{
					return 0;
				}
				return -1;
			}

			if (ycount == 0)
			{
				return 1;
			}

			// Since there is something on each list, sort based on the lowest item on the list.
			Project project = x.Project ?? y.Project;
			// Names come from x's project, or from y's when x has none. Without a project, every
			// name falls back to the resource id.
			ProjectResourceCollection resources = project != null ? project.ResourceItems : null;

			int l = Math.Min(xcount, ycount);
			for (int i = 0; i < l; i++)
			{
				ProjectTaskResource xtr = xr[i];
				ProjectTaskResource ytr = yr[i];

				string xname = GetName(resources, xtr);
				string yname = GetName(resources, ytr);

				// This is a culture-sensitive comparison. Equal names fall through to comparing
				// units.
				int result = xname.CompareTo(yname);
				if (result != 0)
				{
					return result;
				}

				result = xtr.Units.CompareTo(ytr.Units);
				if (result != 0)
				{
					return result;
				}
			}

			// Every shared position tied, so the shorter list sorts first: [A] comes before [A,
			// B].
			return xcount.CompareTo(ycount);
		}
	}
}
