using System;
using System.ComponentModel;
using Infragistics;

namespace Infragistics.Controls.Schedules
{
	public partial class ProjectTask
	{
		#region Identification

		/// <summary>The name of the task.</summary>
		public string TaskName
		{
			get { return _taskName; }
			set { this.SetUserValue(ref _taskName, value, "TaskName", false); }
		}

		/// <summary>Notes about the task.</summary>
		public string Notes
		{
			get { return _notes; }
			set { this.SetUserValue(ref _notes, value, "Notes", false); }
		}

		/// <summary>Whether the task is flagged by the user.</summary>
		public bool IsMarked
		{
			get { return _isMarked; }
			set { this.SetUserValue(ref _isMarked, value, "IsMarked", false); }
		}

		/// <summary>Whether the task's bar is hidden in the chart.</summary>
		public bool IsBarHidden
		{
			get { return _isBarHidden; }
			set { this.SetUserValue(ref _isBarHidden, value, "IsBarHidden", false); }
		}

		/// <summary>Whether the subtasks of the task are shown.</summary>
		[Browsable(false)]
		public bool IsExpanded
		{
			get { return _isExpanded; }
			set { this.SetUserValue(ref _isExpanded, value, "IsExpanded", false); }
		}

		/// <summary>Whether the task takes part in the schedule (an inactive task does not move its successors).</summary>
		[DefaultValue(true)]
		public bool IsActive
		{
			get { return _isActive; }
			set { this.SetActive(value, true); }
		}

		/// <summary>Makes the task (and, when asked, its subtasks) active or inactive.</summary>
		internal void SetActive(bool isActive, bool includeSubtasks)
		{
			this.SetUserValue(ref _isActive, isActive, "IsActive", true);

			if (includeSubtasks && _tasks != null)
			{
				foreach (ProjectTask child in _tasks)
					child.SetActive(isActive, true);
			}
		}

		/// <summary>Whether the task is scheduled by the user (its start, finish and duration as typed) rather than by the project.</summary>
		[DefaultValue(true)]
		public bool IsManual
		{
			get { return _isManual; }
			set
			{
				if (_isManual == value)
					return;

				if (!value && this.IsManualDirty)
				{
					// the task keeps the dates typed for it when it becomes automatic
					DateTime? start = this.CalculatedStart;

					if (start != null && _constraintType == ProjectTaskConstraintType.AsSoonAsPossible && start != this.ProjectStartUtc)
					{
						_constraintType = ProjectTaskConstraintType.StartNoEarlierThan;
						_constraintDate = start;
					}

					if (_manualDuration.Type == ManualValueType.Value)
						_duration = _manualDuration.Value.Value;
				}

				this.SetUserValue(ref _isManual, value, "IsManual", true);
			}
		}

		private bool IsManualDirty
		{
			get { return _manualStart.Type == ManualValueType.Value || _manualDuration.Type == ManualValueType.Value; }
		}

		/// <summary>Whether the duration is an estimate.</summary>
		public bool IsEstimated
		{
			get { return _isEstimated; }
			set { this.SetUserValue(ref _isEstimated, value, "IsEstimated", false); }
		}

		/// <summary>Whether the task is a milestone (a point in time; shown as a diamond).</summary>
		public bool IsMilestone
		{
			get { return _isMilestone; }
			set { this.SetUserValue(ref _isMilestone, value, "IsMilestone", true); }
		}

		/// <summary>Whether the task is a manual task lacking a start, a finish or a duration.</summary>
		public bool IsPlaceholder
		{
			get
			{
				return _isManual && !this.IsSummary &&
					(_manualStart.Type != ManualValueType.Value || _manualFinish.Type != ManualValueType.Value && _manualDuration.Type != ManualValueType.Value);
			}
		}

		/// <summary>Whether the task cannot be changed (its project is read-only).</summary>
		[Browsable(false)]
		public bool IsReadOnly
		{
			get
			{
				Project project = this.Project;
				return project != null && project.IsReadOnly;
			}
		}

		#endregion //Identification

		#region Manual values

		/// <summary>The start typed for a manual task (a date or text).</summary>
		public ManualDateTime ManualStart
		{
			get { return _manualStart; }
			set { this.SetUserValue(ref _manualStart, value, "ManualStart", true); }
		}

		/// <summary>The finish typed for a manual task (a date or text).</summary>
		public ManualDateTime ManualFinish
		{
			get { return _manualFinish; }
			set { this.SetUserValue(ref _manualFinish, value, "ManualFinish", true); }
		}

		/// <summary>The duration typed for a manual task (a duration or text).</summary>
		public ManualProjectDuration ManualDuration
		{
			get { return _manualDuration; }
			set { this.SetUserValue(ref _manualDuration, value, "ManualDuration", true); }
		}

		#endregion //Manual values

		#region Schedule

		/// <summary>The start of the task (UTC). Setting it on a manual task sets its manual start; on an automatic task it sets a "start no earlier than" constraint.</summary>
		public DateTime? Start
		{
			get { return this.CalculatedStart; }
			set
			{
				if (_isManual)
					this.ManualStart = value != null ? new ManualDateTime(value.Value) : default(ManualDateTime);
				else if (value != null)
				{
					this.SetUserValue(ref _constraintType, ProjectTaskConstraintType.StartNoEarlierThan, "ConstraintType", false);
					this.SetUserValue(ref _constraintDate, value, "ConstraintDate", true);
				}
			}
		}

		/// <summary>The finish of the task (UTC). Setting it on a manual task sets its manual finish; on an automatic task it sets the duration to the working time up to it.</summary>
		public DateTime? Finish
		{
			get { return this.CalculatedFinish; }
			set
			{
				if (_isManual)
					this.ManualFinish = value != null ? new ManualDateTime(value.Value) : default(ManualDateTime);
				else if (value != null)
				{
					DateTime? start = this.CalculatedStart ?? _constraintDate ?? this.ProjectStartUtc;
					ProjectDuration? duration = start != null ? this.GetWorkingDuration(start.Value, value.Value) : null;

					if (duration != null && duration.Value.Duration >= TimeSpan.Zero)
						this.ScheduledDuration = duration.Value;
				}
			}
		}

		/// <summary>The start the schedule gives the task (UTC).</summary>
		[Browsable(false)]
		public DateTime? CalculatedStart
		{
			get { return _calculatedStart; }
		}

		/// <summary>The finish the schedule gives the task (UTC).</summary>
		[Browsable(false)]
		public DateTime? CalculatedFinish
		{
			get { return _calculatedFinish; }
		}

		/// <summary>The start used for the task: the calculated one, else the manual one, else the project start.</summary>
		public DateTime ScheduledStart
		{
			get { return _calculatedStart ?? _manualStart.Value ?? this.ProjectStartUtc ?? DateTime.Today.ToUniversalTime(); }
			set { this.Start = value; }
		}

		/// <summary>The finish used for the task.</summary>
		public DateTime ScheduledFinish
		{
			get { return _calculatedFinish ?? _manualFinish.Value ?? this.ScheduledStart; }
			set { this.Finish = value; }
		}

		/// <summary>The duration used for the task (the manual duration for a manual task).</summary>
		public ProjectDuration ScheduledDuration
		{
			get
			{
				if (_isManual && !this.IsSummary && _manualDuration.Type == ManualValueType.Value)
					return _manualDuration.Value.Value;

				return _duration;
			}
			set
			{
				if (_isManual && !this.IsSummary)
					this.ManualDuration = new ManualProjectDuration(value);
				else
					this.SetUserValue(ref _duration, value, "ScheduledDuration", true);
			}
		}

		/// <summary>The unit the duration is shown in.</summary>
		[Browsable(false)]
		public ProjectDurationFormat DurationFormat
		{
			get { return this.ScheduledDuration.Format == ProjectDurationFormat.Null ? _durationFormat : this.ScheduledDuration.Format; }
			set
			{
				if (value == this.DurationFormat)
					return;

				_durationFormat = value;
				ProjectDuration duration = this.ScheduledDuration;
				this.ScheduledDuration = new ProjectDuration(duration.Duration, value, duration.IsEstimated);
				this.OnPropertyChanged("DurationFormat");
			}
		}

		/// <summary>How the start or finish of an automatic task is held to <see cref="ConstraintDate"/>.</summary>
		public ProjectTaskConstraintType ConstraintType
		{
			get { return _constraintType; }
			set { this.SetUserValue(ref _constraintType, value, "ConstraintType", true); }
		}

		/// <summary>The date of the constraint (UTC).</summary>
		public DateTime? ConstraintDate
		{
			get { return _constraintDate; }
			set { this.SetUserValue(ref _constraintDate, value, "ConstraintDate", true); }
		}

		/// <summary>A date (UTC) the task should finish by (shown in the chart; it does not move the task).</summary>
		public DateTime? Deadline
		{
			get { return _deadline; }
			set { this.SetUserValue(ref _deadline, value, "Deadline", false); }
		}

		/// <summary>The earliest start the schedule allows.</summary>
		public DateTime? EarlyStart { get { return _earlyStart; } }

		/// <summary>The earliest finish the schedule allows.</summary>
		public DateTime? EarlyFinish { get { return _earlyFinish; } }

		/// <summary>The latest start that does not delay the project.</summary>
		public DateTime? LateStart { get { return _lateStart; } }

		/// <summary>The latest finish that does not delay the project.</summary>
		public DateTime? LateFinish { get { return _lateFinish; } }

		/// <summary>The working time between the early and the late start.</summary>
		public ProjectDuration StartSlack { get { return _startSlack; } }

		/// <summary>The working time between the early and the late finish.</summary>
		public ProjectDuration FinishSlack { get { return _finishSlack; } }

		/// <summary>The working time the task can slip without delaying its successors.</summary>
		public ProjectDuration FreeSlack { get { return _freeSlack; } }

		/// <summary>The working time the task can slip without delaying the project.</summary>
		public ProjectDuration TotalSlack { get { return _totalSlack; } }

		/// <summary>Whether the task is on the critical path (its slack is within the project's critical slack limit).</summary>
		public bool IsCritical { get { return _isCritical; } }

		#endregion //Schedule

		#region Progress

		/// <summary>The part of the work done, from 0 to 100.</summary>
		public decimal PercentComplete
		{
			get { return _percentComplete; }
			set
			{
				value = Math.Max(0m, Math.Min(100m, value));
				this.SetUserValue(ref _percentComplete, value, "PercentComplete", false);
				this.OnPropertyChanged("ActualDuration");
				this.OnPropertyChanged("RemainingDuration");
				this.OnPropertyChanged("CompleteThrough");
			}
		}

		/// <summary>The date work started on the task (UTC); the task's start once any work is done.</summary>
		public DateTime? ActualStart
		{
			get { return _actualStart ?? (_percentComplete > 0 ? this.CalculatedStart : null); }
			set { this.SetUserValue(ref _actualStart, value, "ActualStart", false); }
		}

		/// <summary>The date work finished on the task (UTC); the task's finish once all work is done.</summary>
		public DateTime? ActualFinish
		{
			get { return _actualFinish ?? (_percentComplete >= 100 ? this.CalculatedFinish : null); }
			set
			{
				this.SetUserValue(ref _actualFinish, value, "ActualFinish", false);

				if (value != null)
					this.PercentComplete = 100;
			}
		}

		/// <summary>The work done: the duration times the percent complete.</summary>
		public ProjectDuration ActualDuration
		{
			get
			{
				ProjectDuration duration = this.ScheduledDuration;
				return duration.UpdateDuration(ProjectUtilities.GetPercentageOfTime(duration.Duration, _percentComplete));
			}
			set
			{
				TimeSpan total = this.ScheduledDuration.Duration;
				this.PercentComplete = total <= TimeSpan.Zero ? (value.Duration > TimeSpan.Zero ? 100m : 0m) : Math.Min(100m, (decimal)value.Duration.Ticks * 100m / total.Ticks);
			}
		}

		/// <summary>The work left: the duration less the work done.</summary>
		public ProjectDuration RemainingDuration
		{
			get
			{
				ProjectDuration duration = this.ScheduledDuration;
				return duration.UpdateDuration(duration.Duration - this.ActualDuration.Duration);
			}
			set
			{
				ProjectDuration actual = this.ActualDuration;
				this.ScheduledDuration = this.ScheduledDuration.UpdateDuration(actual.Duration + value.Duration);
				this.ActualDuration = actual;
			}
		}

		/// <summary>The date (UTC) up to which the task is done.</summary>
		public DateTime? CompleteThrough
		{
			get
			{
				DateTime? start = this.CalculatedStart;

				if (start == null || _percentComplete <= 0)
					return null;

				if (_percentComplete >= 100)
					return this.CalculatedFinish;

				return this.AddWorkingTime(start.Value, this.ActualDuration) ?? start;
			}
		}

		#endregion //Progress

		#region Dates in a time zone

		/// <summary>The date of the task converted from UTC to the time zone.</summary>
		public DateTime? GetLocal(ProjectTaskDateProperty property, TimeZoneToken token)
		{
			DateTime? value = this.GetDate(property);
			return value != null ? ScheduleUtilities.ConvertFromUtc(token, value.Value) : (DateTime?)null;
		}

		internal DateTime? GetDate(ProjectTaskDateProperty property)
		{
			switch (property)
			{
				case ProjectTaskDateProperty.Start: return this.Start;
				case ProjectTaskDateProperty.Finish: return this.Finish;
				case ProjectTaskDateProperty.ActualFinish: return this.ActualFinish;
				case ProjectTaskDateProperty.ActualStart: return this.ActualStart;
				case ProjectTaskDateProperty.ConstraintDate: return _constraintDate;
				case ProjectTaskDateProperty.Deadline: return _deadline;
				case ProjectTaskDateProperty.EarlyFinish: return _earlyFinish;
				case ProjectTaskDateProperty.EarlyStart: return _earlyStart;
				case ProjectTaskDateProperty.LateFinish: return _lateFinish;
				case ProjectTaskDateProperty.LateStart: return _lateStart;
				case ProjectTaskDateProperty.ScheduledFinish: return this.ScheduledFinish;
				case ProjectTaskDateProperty.ScheduledStart: return this.ScheduledStart;
				case ProjectTaskDateProperty.CalculatedStart: return _calculatedStart;
				case ProjectTaskDateProperty.CalculatedFinish: return _calculatedFinish;
				case ProjectTaskDateProperty.CompleteThrough: return this.CompleteThrough;
				default: return null;
			}
		}

		#endregion //Dates in a time zone

		#region Helpers

		private DateTime? ProjectStartUtc
		{
			get
			{
				Project project = this.Project;
				return project != null ? project.Start : (DateTime?)null;
			}
		}

		/// <summary>The working time of the project calendar between the dates (UTC), in the task's duration format.</summary>
		private ProjectDuration? GetWorkingDuration(DateTime startUtc, DateTime finishUtc)
		{
			Project project = this.Project;

			if (project == null)
				return new ProjectDuration(finishUtc - startUtc, ProjectDurationFormat.ElapsedDays, _isEstimated);

			TimeZoneToken token = project.CalculationTimeZoneToken;
			ProjectDuration? duration = project.DateCalculator.Subtract(ScheduleUtilities.ConvertFromUtc(token, finishUtc), ScheduleUtilities.ConvertFromUtc(token, startUtc), this, true, true);
			return duration != null ? new ProjectDuration(duration.Value.Duration, this.DurationFormat, _isEstimated) : (ProjectDuration?)null;
		}

		/// <summary>The date (UTC) the working time after the start (UTC) ends at.</summary>
		private DateTime? AddWorkingTime(DateTime startUtc, ProjectDuration duration)
		{
			Project project = this.Project;

			if (project == null)
				return startUtc + duration.Duration;

			TimeZoneToken token = project.CalculationTimeZoneToken;
			DateTime? end = project.DateCalculator.Add(ScheduleUtilities.ConvertFromUtc(token, startUtc), duration, this, true, true);
			return end != null ? ScheduleUtilities.ConvertToUtc(token, end.Value) : (DateTime?)null;
		}

		/// <summary>Sets a field changed by the user and raises its change; a value the schedule depends on makes the project schedule again.</summary>
		private void SetUserValue<T>(ref T field, T value, string propertyName, bool affectsSchedule)
		{
			if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(field, value))
				return;

			this.VerifyCanModify();

			field = value;
			this.OnPropertyChanged(propertyName);

			if (affectsSchedule)
				this.OnScheduleInputChanged();
		}

		/// <summary>Asks the project to schedule again (after the current edit).</summary>
		internal void OnScheduleInputChanged()
		{
			Project project = this.Project;

			if (project != null)
				project.TryRecalculateOnEdit();
		}

		/// <summary>Stores the values worked out by the project's schedule and raises the changes.</summary>
		internal void SetCalculatedValues(DateTime? start, DateTime? finish, DateTime? earlyStart, DateTime? earlyFinish, DateTime? lateStart, DateTime? lateFinish,
			ProjectDuration startSlack, ProjectDuration finishSlack, ProjectDuration freeSlack, ProjectDuration totalSlack, bool isCritical)
		{
			this.SetCalculated(ref _calculatedStart, start, "CalculatedStart", "Start", "ScheduledStart");
			this.SetCalculated(ref _calculatedFinish, finish, "CalculatedFinish", "Finish", "ScheduledFinish");
			this.SetCalculated(ref _earlyStart, earlyStart, "EarlyStart");
			this.SetCalculated(ref _earlyFinish, earlyFinish, "EarlyFinish");
			this.SetCalculated(ref _lateStart, lateStart, "LateStart");
			this.SetCalculated(ref _lateFinish, lateFinish, "LateFinish");
			this.SetCalculated(ref _startSlack, startSlack, "StartSlack");
			this.SetCalculated(ref _finishSlack, finishSlack, "FinishSlack");
			this.SetCalculated(ref _freeSlack, freeSlack, "FreeSlack");
			this.SetCalculated(ref _totalSlack, totalSlack, "TotalSlack");
			this.SetCalculated(ref _isCritical, isCritical, "IsCritical");
		}

		/// <summary>Stores the duration a summary task takes from its subtasks.</summary>
		internal void SetCalculatedDuration(ProjectDuration duration)
		{
			this.SetCalculated(ref _duration, duration, "ScheduledDuration", "Duration", "ActualDuration", "RemainingDuration");
		}

		private void SetCalculated<T>(ref T field, T value, params string[] propertyNames)
		{
			if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(field, value))
				return;

			field = value;

			foreach (string name in propertyNames)
				this.RaisePropertyChangedEvent(name);

			this.NotifyListeners(this, propertyNames[0], null);
		}

		#endregion //Helpers
	}
}
