/*
 * Orders tasks by their predecessor or successor lists, as chosen by the shared Predecessors and
 * Successors instances. Unallocated lists sort first, then empty lists. Non-empty lists are
 * compared pair by pair on the linked task's Id, the link type and the lag. If every compared pair
 * ties, the shorter list comes first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Infragistics.Controls.Schedules.Primitives
{
	internal class ProjectTaskDependencyStringSortComparer : IComparer<IProjectTask>
	{
		
		internal static readonly IComparer<IProjectTask> Predecessors = new ProjectTaskDependencyStringSortComparer(true);
		
		internal static readonly IComparer<IProjectTask> Successors = new ProjectTaskDependencyStringSortComparer(false);

		bool _isPredecessors;

		private ProjectTaskDependencyStringSortComparer(bool isPredecessors)
		{
			this._isPredecessors = isPredecessors;
		}

		#region IComparer<IProjectTask> Members

		int IComparer<IProjectTask>.Compare(IProjectTask x, IProjectTask y)
		{
			bool isPredecessors = _isPredecessors;

			ProjectTaskDependencyCollection dpsX = ProjectUtilities.GetDependenciesIfAllocated(x, isPredecessors);
			ProjectTaskDependencyCollection dpsY = ProjectUtilities.GetDependenciesIfAllocated(y, isPredecessors);

			// The same reference, including both being unallocated, compares equal.
			if (dpsX == dpsY)
				return 0;

			if (null == dpsX)
				return -1;

			if (null == dpsY)
				return 1;

			int nX = dpsX.Count;
			int nY = dpsY.Count;

			if (nX == 0)
			{
				if (nY == 0)
					return 0;

				return -1;
			}

			if (nY == 0)
				return 1;


			Debug.Assert(nX > 0 && nY > 0);

			bool isSuccessors = false == isPredecessors;

			// Loop for comparing each dependency.
			//
			int nMax = Math.Min(nX, nY);
			for (int i = 0; i < nMax; i++)
			{
				ProjectTaskDependency xD = dpsX[i];
				ProjectTaskDependency yD = dpsY[i];

				// For predecessors the other task is the dependency's From end; for successors it
				// is the To end.
				ProjectTask xTask = isSuccessors ? xD.To : xD.From;
				ProjectTask yTask = isSuccessors ? yD.To : yD.From;

				int result = xTask.Id.CompareTo(yTask.Id);
				if (result != 0)
					return result;

				// Link type.
				//
				result = xD.Link.CompareTo(yD.Link);
				if (result != 0)
					return result;

				
				// "Finish to Start" should be first.
				ProjectTaskLinkType xLink = xD.Link;
				ProjectTaskLinkType yLink = yD.Link;

				result = xLink.CompareTo(yLink);
				if (result != 0)
				{
					if (xLink == ProjectTaskLinkType.FinishToStart)
						return -1;

					if (yLink == ProjectTaskLinkType.FinishToStart)
						return 1;

					return result;
				}

				// Lag.
				//
				ProjectDuration lagX = xD.Lag;
				ProjectDuration lagY = yD.Lag;

				// Lags in different formats are converted to their own format units using the
				// project's settings, and equal numbers then fall back to comparing the formatted
				// strings. Without a project, or when the formats match, the raw Durations are
				// compared.
				if (x.Project != null && lagX.Format != lagY.Format)
				{
					ProjectSettings settings = x.Project.SettingsResolved;

					double xFormatLag = ProjectDuration.ToFormatUnits(lagX.Duration, lagX.Format, settings.MinutesPerDay, settings.MinutesPerWeek, settings.DaysPerMonth);
					double yFormatLag = ProjectDuration.ToFormatUnits(lagY.Duration, lagY.Format, settings.MinutesPerDay, settings.MinutesPerWeek, settings.DaysPerMonth);

					result = xFormatLag.CompareTo(yFormatLag);
					
					if (0 == result)
					{
						result = ProjectDurationConverter.GetFormatString(lagX.Format, true, xFormatLag).CompareTo(ProjectDurationConverter.GetFormatString(lagY.Format, true, yFormatLag));
					}
				}
				else
				{
					result = ProjectDurationSortComparer.Instance.Compare(xD.Lag, yD.Lag);
				}

				if (result != 0)
					return result;
			}

			// Example: predecessors [3] against [3, 5] tie on the first pair, so 1.CompareTo(2)
			// returns -1.
			return nX.CompareTo(nY);
		} 

		#endregion
	}
}
