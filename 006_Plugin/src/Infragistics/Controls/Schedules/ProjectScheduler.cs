using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Schedules the tasks of a project with its calendar (the critical path method): a forward pass gives each task its early start
	/// and finish from the project start, its constraints and its predecessors; a backward pass gives its late start and finish from
	/// the project finish and its successors; the slacks and the critical tasks follow. Summary tasks span their subtasks; manual tasks
	/// keep their own dates; inactive tasks drive neither their successors nor their summaries.
	/// </summary>
	/// <remarks>The dates are worked out in the time zone of <see cref="Project.CalculationTimeZoneToken"/>; the tasks keep them in UTC.</remarks>
	internal class ProjectScheduler
	{
		#region Dates class

		private class Dates
		{
			internal DateTime? EarlyStart;
			internal DateTime? EarlyFinish;
			internal DateTime? LateStart;
			internal DateTime? LateFinish;
		}

		#endregion // Dates class

		#region Member Variables

		private readonly Project _project;
		private readonly DateCalculator _calculator;
		private readonly TimeZoneToken _token;
		private readonly Dictionary<ProjectTask, Dates> _dates = new Dictionary<ProjectTask, Dates>();

		#endregion // Member Variables

		#region Constructor

		internal ProjectScheduler(Project project)
		{
			CoreUtilities.ValidateNotNull(project, "project");

			_project = project;
			_calculator = project.DateCalculator;
			_token = project.CalculationTimeZoneToken;
		}

		#endregion // Constructor

		#region Calculate

		/// <summary>
		/// Schedules all the tasks of the project and stores their dates, durations, slacks and criticality.
		/// </summary>
		internal void Calculate()
		{
			ReadOnlyCollection<ProjectTask> tasksInCycle;
			ReadOnlyCollection<ProjectTaskDependency> dependenciesInCycle;

			IList<TaskDependencyGraph.Node> order = TaskDependencyGraph.TopologicalSort(_project.RootTask, true, false, null, null, out tasksInCycle, out dependenciesInCycle);

			// the dependency collections refuse circular dependencies: a cycle leaves the schedule as it is
			if (order == null)
				return;

			foreach (TaskDependencyGraph.Node node in order)
			{
				if (!_dates.ContainsKey(node.Task))
					_dates[node.Task] = new Dates();
			}

			DateTime projectStart = this.ToLocal(_project.Start);

			foreach (TaskDependencyGraph.Node node in order)
				this.ForwardPass(node, projectStart);

			DateTime? projectFinish = _project.IsScheduledFromStart ? _dates[_project.RootTask].EarlyFinish : this.ToLocal(_project.Finish);

			if (projectFinish == null)
				projectFinish = projectStart;

			for (int i = order.Count - 1; i >= 0; i--)
				this.BackwardPass(order[i], projectFinish.Value);

			foreach (KeyValuePair<ProjectTask, Dates> pair in _dates)
				this.Apply(pair.Key, pair.Value);

			if (_project.IsScheduledFromStart)
			{
				DateTime? finish = this.GetScheduled(_project.RootTask, false);

				if (finish != null)
					_project.Finish = this.ToUtc(finish.Value);
			}
			else
			{
				DateTime? start = this.GetScheduled(_project.RootTask, true);

				if (start != null)
					_project.Start = this.ToUtc(start.Value);
			}
		}

		#endregion // Calculate

		#region GetRequiredStart

		/// <summary>
		/// Returns the earliest start (UTC) the predecessors of the task allow, with their current dates; null without any.
		/// </summary>
		internal static DateTime? GetRequiredStart(ProjectTask task)
		{
			Project project = task.Project;

			if (project == null)
				return null;

			ProjectScheduler scheduler = new ProjectScheduler(project);
			DateTime? required = scheduler.GetRequiredStartLocal(task, t => scheduler.ToLocal(t.CalculatedStart), t => scheduler.ToLocal(t.CalculatedFinish));

			return required != null ? scheduler.ToUtc(required.Value) : (DateTime?)null;
		}

		#endregion // GetRequiredStart

		#region Forward pass

		private void ForwardPass(TaskDependencyGraph.Node node, DateTime projectStart)
		{
			ProjectTask task = node.Task;
			Dates dates = _dates[task];

			if (node.IsSummaryFinish)
			{
				// a summary spans its (active) subtasks
				List<Dates> children = this.GetRolledUpChildren(task);
				DateTime? childrenStart = Min(children.Select(d => d.EarlyStart));
				DateTime? childrenFinish = Max(children.Select(d => d.EarlyFinish));

				dates.EarlyStart = childrenStart ?? dates.EarlyStart;
				dates.EarlyFinish = childrenFinish ?? dates.EarlyStart;
				return;
			}

			// the earliest start the summary tasks above and the predecessors allow
			DateTime bound = task.Parent != null ? _dates[task.Parent].EarlyStart ?? projectStart : projectStart;
			DateTime? required = this.GetRequiredStartLocal(task, t => _dates[t].EarlyStart, t => _dates[t].EarlyFinish);
			DateTime earliest = required != null && required.Value > bound ? required.Value : bound;

			if (task.HasTasks)
			{
				// the start of a summary drives its subtasks
				dates.EarlyStart = task.IsProjectRoot ? projectStart : this.ApplyStartConstraint(task, earliest, ProjectDuration.Null);
				return;
			}

			ProjectDuration duration = GetDuration(task);

			if (task.IsManual)
			{
				DateTime? manualStart = this.ToLocal(task.ManualStart.Value);
				DateTime? manualFinish = this.ToLocal(task.ManualFinish.Value);

				if (manualStart == null && manualFinish != null)
					manualStart = _calculator.Subtract(manualFinish, duration, task, true, false);

				if (manualFinish == null && manualStart != null)
					manualFinish = _calculator.Add(manualStart, duration, task, true, false);

				dates.EarlyStart = manualStart;
				dates.EarlyFinish = manualFinish;
				return;
			}

			DateTime start = this.ApplyStartConstraint(task, earliest, duration);

			if (task.ActualStart != null)
				start = this.ToLocal(task.ActualStart.Value);

			// start at working time
			start = _calculator.Add(start, duration.UpdateDuration(TimeSpan.Zero), task, false, true) ?? start;

			dates.EarlyStart = start;
			dates.EarlyFinish = task.IsMilestone ? start : _calculator.Add(start, duration, task, true, true) ?? start;
		}

		private DateTime ApplyStartConstraint(ProjectTask task, DateTime earliest, ProjectDuration duration)
		{
			DateTime? date = this.ToLocal(task.ConstraintDate);

			if (date == null)
				return earliest;

			switch (task.ConstraintType)
			{
				case ProjectTaskConstraintType.StartNoEarlierThan:
					return date.Value > earliest ? date.Value : earliest;

				case ProjectTaskConstraintType.MustStartOn:
					return date.Value;

				case ProjectTaskConstraintType.FinishNoEarlierThan:
				case ProjectTaskConstraintType.MustFinishOn:
					{
						DateTime start = _calculator.Subtract(date, duration, task, true, true) ?? date.Value;

						if (task.ConstraintType == ProjectTaskConstraintType.MustFinishOn)
							return start;

						return start > earliest ? start : earliest;
					}

				default:
					return earliest;
			}
		}

		/// <summary>
		/// Returns the earliest start the predecessors of the task allow (in the calculation time), given the dates of the tasks.
		/// </summary>
		private DateTime? GetRequiredStartLocal(ProjectTask task, Func<ProjectTask, DateTime?> getStart, Func<ProjectTask, DateTime?> getFinish)
		{
			ProjectTaskDependencyCollection predecessors = task.GetDependenciesIfAllocated(true);

			if (predecessors == null)
				return null;

			ProjectDuration duration = GetDuration(task);
			DateTime? result = null;

			foreach (ProjectTaskDependency dependency in predecessors)
			{
				ProjectTask from = dependency.From;

				if (from == null || !from.IsActive)
					continue;

				bool fromStart = dependency.Link == ProjectTaskLinkType.StartToStart || dependency.Link == ProjectTaskLinkType.StartToFinish;
				bool toFinish = dependency.Link == ProjectTaskLinkType.FinishToFinish || dependency.Link == ProjectTaskLinkType.StartToFinish;

				DateTime? date = fromStart ? getStart(from) : getFinish(from);
				date = _calculator.Add(date, dependency.GetResolvedLag(), task, toFinish, true);

				// a link to the finish gives the start the duration earlier
				if (toFinish && date != null)
					date = _calculator.Subtract(date, duration, task, true, true);

				if (date != null && (result == null || date.Value > result.Value))
					result = date;
			}

			return result;
		}

		#endregion // Forward pass

		#region Backward pass

		private void BackwardPass(TaskDependencyGraph.Node node, DateTime projectFinish)
		{
			ProjectTask task = node.Task;
			Dates dates = _dates[task];

			if (task.HasTasks && !node.IsSummaryFinish)
			{
				// the start node of a summary comes after its subtasks
				List<Dates> children = this.GetRolledUpChildren(task);
				dates.LateStart = Min(children.Select(d => d.LateStart)) ?? dates.LateFinish;
				return;
			}

			// the latest finish the summary tasks above and the successors allow
			DateTime bound = task.Parent != null ? _dates[task.Parent].LateFinish ?? projectFinish : projectFinish;
			DateTime? allowed = task.IsActive ? this.GetAllowedFinishLocal(task) : null;
			DateTime latest = allowed != null && allowed.Value < bound ? allowed.Value : bound;

			if (task.IsProjectRoot)
				latest = projectFinish;

			dates.LateFinish = latest;

			if (!task.HasTasks)
			{
				ProjectDuration duration = GetDuration(task);
				dates.LateStart = task.IsMilestone ? latest : _calculator.Subtract(latest, duration, task, true, true) ?? latest;
			}
		}

		/// <summary>
		/// Returns the latest finish the successors of the task allow, given their late dates.
		/// </summary>
		private DateTime? GetAllowedFinishLocal(ProjectTask task)
		{
			ProjectTaskDependencyCollection successors = task.GetDependenciesIfAllocated(false);

			if (successors == null)
				return null;

			ProjectDuration duration = GetDuration(task);
			DateTime? result = null;

			foreach (ProjectTaskDependency dependency in successors)
			{
				ProjectTask to = dependency.To;
				Dates toDates;

				if (to == null || !_dates.TryGetValue(to, out toDates))
					continue;

				bool fromStart = dependency.Link == ProjectTaskLinkType.StartToStart || dependency.Link == ProjectTaskLinkType.StartToFinish;
				bool toFinish = dependency.Link == ProjectTaskLinkType.FinishToFinish || dependency.Link == ProjectTaskLinkType.StartToFinish;

				DateTime? date = toFinish ? toDates.LateFinish : toDates.LateStart;
				date = _calculator.Subtract(date, dependency.GetResolvedLag(), task, !fromStart, true);

				// a link from the start gives the finish the duration later
				if (fromStart && date != null)
					date = _calculator.Add(date, duration, task, true, true);

				if (date != null && (result == null || date.Value < result.Value))
					result = date;
			}

			return result;
		}

		#endregion // Backward pass

		#region Apply

		private void Apply(ProjectTask task, Dates dates)
		{
			DateTime? start = this.GetScheduled(task, true);
			DateTime? finish = this.GetScheduled(task, false);

			ProjectDuration startSlack = this.GetSlack(task, dates.LateStart, dates.EarlyStart);
			ProjectDuration finishSlack = this.GetSlack(task, dates.LateFinish, dates.EarlyFinish);
			ProjectDuration totalSlack = startSlack.Duration < finishSlack.Duration ? startSlack : finishSlack;
			ProjectDuration freeSlack = this.GetFreeSlack(task, dates, totalSlack);

			bool isCritical = !task.IsProjectRoot && task.IsActive && dates.EarlyFinish != null && totalSlack.Duration <= TimeSpan.Zero;

			if (task.HasTasks && start != null && finish != null)
			{
				ProjectDuration? duration = _calculator.Subtract(finish, start, task, true, true);

				if (duration != null)
					task.SetCalculatedDuration(new ProjectDuration(duration.Value.Duration, task.DurationFormat, false));
			}

			task.SetCalculatedValues(this.ToUtc(start), this.ToUtc(finish),
				this.ToUtc(dates.EarlyStart), this.ToUtc(dates.EarlyFinish), this.ToUtc(dates.LateStart), this.ToUtc(dates.LateFinish),
				startSlack, finishSlack, freeSlack, totalSlack, isCritical);
		}

		// the start (or finish) the task is given: its early date, its late date when it is scheduled as late as possible
		private DateTime? GetScheduled(ProjectTask task, bool isStart)
		{
			Dates dates = _dates[task];
			bool asLateAsPossible = !task.IsManual && !task.HasTasks
				&& (!_project.IsScheduledFromStart || task.ConstraintType == ProjectTaskConstraintType.AsLateAsPossible);

			if (task.HasTasks && !_project.IsScheduledFromStart)
			{
				List<ProjectTask> children = task.Tasks.Where(t => t.IsActive).ToList();

				if (children.Count > 0)
				{
					IEnumerable<DateTime?> values = children.Select(t => this.GetScheduled(t, isStart));
					return isStart ? Min(values) : Max(values);
				}
			}

			if (asLateAsPossible)
				return isStart ? dates.LateStart : dates.LateFinish;

			return isStart ? dates.EarlyStart : dates.EarlyFinish;
		}

		private ProjectDuration GetSlack(ProjectTask task, DateTime? late, DateTime? early)
		{
			ProjectDuration? slack = _calculator.Subtract(late, early, task, true, true);

			return new ProjectDuration(slack != null ? slack.Value.Duration : TimeSpan.Zero, task.DurationFormat, false);
		}

		// how much the task may slip without delaying a successor (without successors: its total slack)
		private ProjectDuration GetFreeSlack(ProjectTask task, Dates dates, ProjectDuration totalSlack)
		{
			ProjectTaskDependencyCollection successors = task.GetDependenciesIfAllocated(false);
			TimeSpan? result = null;

			if (successors != null)
			{
				foreach (ProjectTaskDependency dependency in successors)
				{
					ProjectTask to = dependency.To;
					Dates toDates;

					if (to == null || !task.IsActive || !_dates.TryGetValue(to, out toDates))
						continue;

					bool fromStart = dependency.Link == ProjectTaskLinkType.StartToStart || dependency.Link == ProjectTaskLinkType.StartToFinish;
					bool toFinish = dependency.Link == ProjectTaskLinkType.FinishToFinish || dependency.Link == ProjectTaskLinkType.StartToFinish;

					DateTime? required = _calculator.Add(fromStart ? dates.EarlyStart : dates.EarlyFinish, dependency.GetResolvedLag(), to, toFinish, true);
					ProjectDuration? gap = _calculator.Subtract(toFinish ? toDates.EarlyFinish : toDates.EarlyStart, required, task, true, true);

					if (gap != null && (result == null || gap.Value.Duration < result.Value))
						result = gap.Value.Duration;
				}
			}

			if (result == null)
				return totalSlack;

			TimeSpan freeSlack = result.Value < TimeSpan.Zero ? TimeSpan.Zero : result.Value;

			if (freeSlack > totalSlack.Duration && totalSlack.Duration >= TimeSpan.Zero)
				freeSlack = totalSlack.Duration;

			return new ProjectDuration(freeSlack, task.DurationFormat, false);
		}

		#endregion // Apply

		#region Helpers

		// the dates of the subtasks a summary spans: the active ones (all when none is active)
		private List<Dates> GetRolledUpChildren(ProjectTask summary)
		{
			List<ProjectTask> children = summary.Tasks.Where(t => t.IsActive).ToList();

			if (children.Count == 0)
				children = summary.Tasks.ToList();

			return children.Where(t => _dates.ContainsKey(t)).Select(t => _dates[t]).ToList();
		}

		private static ProjectDuration GetDuration(ProjectTask task)
		{
			ProjectDuration duration = task.ScheduledDuration;

			if (duration.Format == ProjectDurationFormat.Null)
				duration = new ProjectDuration(duration.Duration, task.DurationFormat, duration.IsEstimated);

			return task.IsMilestone ? duration.UpdateDuration(TimeSpan.Zero) : duration;
		}

		private static DateTime? Max(IEnumerable<DateTime?> values)
		{
			DateTime? result = null;

			foreach (DateTime? value in values)
			{
				if (value != null && (result == null || value.Value > result.Value))
					result = value;
			}

			return result;
		}

		private static DateTime? Min(IEnumerable<DateTime?> values)
		{
			DateTime? result = null;

			foreach (DateTime? value in values)
			{
				if (value != null && (result == null || value.Value < result.Value))
					result = value;
			}

			return result;
		}

		private DateTime ToLocal(DateTime utc)
		{
			return ScheduleUtilities.ConvertFromUtc(_token, utc);
		}

		private DateTime? ToLocal(DateTime? utc)
		{
			return utc != null ? this.ToLocal(utc.Value) : (DateTime?)null;
		}

		private DateTime ToUtc(DateTime local)
		{
			return ScheduleUtilities.ConvertToUtc(_token, local);
		}

		private DateTime? ToUtc(DateTime? local)
		{
			return local != null ? this.ToUtc(local.Value) : (DateTime?)null;
		}

		#endregion // Helpers
	}
}
