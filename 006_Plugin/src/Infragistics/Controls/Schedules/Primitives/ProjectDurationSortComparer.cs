/*
 * Orders ProjectDuration values by Duration alone. Format is not consulted, so two durations with
 * the same Duration but different formats compare as equal.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Schedules.Primitives
{
	internal class ProjectDurationSortComparer : IComparer<ProjectDuration>
	{
		
		internal static readonly IComparer<ProjectDuration> Instance = new ProjectDurationSortComparer();

		private ProjectDurationSortComparer()
		{
		}

		#region IComparer<ProjectDuration> Members

		int IComparer<ProjectDuration>.Compare(ProjectDuration x, ProjectDuration y)
		{
			return x.Duration.CompareTo( y.Duration );
		}

		#endregion
	}
}
