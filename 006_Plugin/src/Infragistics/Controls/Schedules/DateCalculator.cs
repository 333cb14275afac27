/*
 * Converts between calendar dates and working-time durations for project tasks, using the working
 * hours of the project's resolved calendar. Add and the date-returning Subtract walk forward or
 * backward through working ranges, jumping whole months when a month's working time fits in what
 * remains. The duration-returning Subtract walks from the earlier date to the later one and sums
 * working time. Manual tasks treat their start or finish day as a working day and also count
 * off-hours time on it. Every lookup goes through a per-calendar working-time cache, and a
 * calendar version change on that cache asks the project to recalculate.
 */
using System;
using System.Collections.Generic;
using Infragistics.Controls.Schedules.Primitives;

namespace Infragistics.Controls.Schedules
{
	internal class DateCalculator : ITypedPropertyChangeListener<object, string>
	{
		private Project _project;

		/// <summary>
		/// Built lazily by WorkingTimeCache for the calendar held in _workingTimeCacheCalendar, and
		/// replaced when the project's resolved calendar changes.
		/// </summary>
		private DayCalendarWorkingTimeCache _workingTimeCache;

		private ProjectCalendar _workingTimeCacheCalendar;

		public DateCalculator(Project project)
		{
			this._project = project;
		}

		/// <summary>
		/// Called by the working-time cache this instance registers with; when the calendar's
		/// version changes, the project is asked to recalculate.
		/// </summary>
		void ITypedPropertyChangeListener<object, string>.OnPropertyValueChanged(object dataItem, string property, object extraInfo)
		{
			if (property == "CalendarVersion")
			{
				this._project.TryRecalculateOnEdit();
			}
		}

		/// <summary>
		/// Moves forward from date by a working duration, returning null when task, date or
		/// duration is missing. isForFinishTime picks the snapping: elapsed results go to the next
		/// finish when true and the next start when false, while working results are pushed to the
		/// next start only when false.
		/// </summary>
		public DateTime? Add(DateTime? date, ProjectDuration? duration, IProjectTask task, bool isForFinishTime = true, bool isForcedAutoTaskCalculation = false)
		{
			if (task == null)
			{
				return null;
			}
			// A negative duration is handed to Subtract with its sign flipped, and the
			// finish/start meaning flips too, so a finish computed forward becomes a start
			// computed backward.
			if (duration.HasValue && duration.Value.Duration < TimeSpan.Zero)
			{
				return this.Subtract(date, new ProjectDuration?(duration.Value.UpdateDuration(-duration.Value.Duration)), task, !isForFinishTime, false);
			}
			if (!date.HasValue || !duration.HasValue)
			{
				return null;
			}
			DayCalendarWorkingTimeCache workingTimeCache = this.WorkingTimeCache;
			DateTime startDate = date.Value;
			TimeSpan remaining = duration.Value.Duration;
			DateTime dateTime;
			// Elapsed durations ignore the calendar: the plain sum is used, and it is snapped to
			// working time only when the task's own scheduled duration is not elapsed.
			if (ProjectUtilities.IsElapsed(duration.Value.Format))
			{
				dateTime = startDate + remaining;
				if (task != null)
				{
					if (!ProjectUtilities.IsElapsed(task.ScheduledDuration.Format))
					{
						dateTime = ((!isForFinishTime) ? DateCalculator.GetNextStartTime(dateTime, workingTimeCache, null, null) : DateCalculator.GetNextFinishTime(dateTime, workingTimeCache, null, null));
					}
				}
				return new DateTime?(dateTime);
			}
			// For a manual task the start day is forced to count as a working day; GetWorkingTimes
			// then supplies substitute hours when the calendar gives that day none.
			bool isManual = task.IsManual && !isForcedAutoTaskCalculation;
			DateTime? forcedWorkingDay = null;
			if (isManual)
			{
				forcedWorkingDay = new DateTime?(startDate.Date);
			}
			dateTime = startDate;
			while (TimeSpan.Zero < remaining)
			{
				DateTime nextStartTime = DateCalculator.GetNextStartTime(dateTime, workingTimeCache, forcedWorkingDay, null);
				// On entering a new month, if the month's whole working time is no more than what
				// remains, the loop jumps to the month end and deducts it instead of walking each
				// range.
				if (dateTime.Month != nextStartTime.Month || dateTime.Year != nextStartTime.Year)
				{
					DateTime monthStart;
					DateTime monthEnd;
					TimeSpan monthWorkingTime = workingTimeCache.GetWorkingTimeInMonth(nextStartTime.Year, nextStartTime.Month, out monthStart, out monthEnd);
					if (monthWorkingTime <= remaining)
					{
						dateTime = monthEnd;
						remaining -= monthWorkingTime;
						continue;
					}
				}
				if (isManual)
				{
					// First pass of a manual task only: time from the start up to the next working
					// start, capped at midnight, counts as work, so a task starting in off hours
					// consumes that gap. The nextFinishTime check skips this when the start sits
					// exactly on a range end.
					if (dateTime == startDate && dateTime < nextStartTime)
					{
						DateTime nextFinishTime = DateCalculator.GetNextFinishTime(dateTime, workingTimeCache, forcedWorkingDay, null);
						if (nextFinishTime != dateTime)
						{
							TimeSpan partialDay = ProjectUtilities.Min(remaining, ProjectUtilities.Min(nextStartTime, dateTime.Date.AddDays(1.0)) - dateTime);
							dateTime += partialDay;
							remaining -= partialDay;
							if (remaining == TimeSpan.Zero)
							{
								break;
							}
						}
					}
				}
				// Consumes the working range that holds or follows nextStartTime, clipped to what
				// remains. With ranges 8–12 and 13–17 and 6 hours from Monday 9:00, the first pass
				// takes 9:00–12:00, leaving 3 h. The second pass finds 13:00 and clips 13:00–17:00
				// to 3 h, giving 16:00.
				DateTime segmentFinish = DateCalculator.GetNextFinishTime(nextStartTime, workingTimeCache, forcedWorkingDay, null);
				TimeSpan segment = segmentFinish - nextStartTime;
				if (remaining < segment)
				{
					segment = remaining;
					segmentFinish = nextStartTime + segment;
				}
				dateTime = segmentFinish;
				remaining -= segment;
			}
			// A start result is moved to the next working start unless the task's manual duration
			// is exactly zero and the result already lies in working time; elapsed duration
			// formats are left as computed.
			if (!isForFinishTime && !ProjectUtilities.IsElapsed(task.DurationFormat) && (!task.ManualDuration.Duration.HasValue || task.ManualDuration.Duration.GetValueOrDefault() != TimeSpan.Zero || !this.IsWorkingTime(dateTime)))
			{
				dateTime = DateCalculator.GetNextStartTime(dateTime, workingTimeCache, forcedWorkingDay, null);
			}
			return new DateTime?(dateTime);
		}

		/// <summary>
		/// Both range ends count as working, so 17:00 in an 8–17 range returns true. A day with no
		/// working ranges returns false.
		/// </summary>
		public bool IsWorkingTime(DateTime dateTime)
		{
			IList<TimeRange> workingTimes = DateCalculator.GetWorkingTimes(dateTime.Date, this.WorkingTimeCache, false);
			if (workingTimes == null)
			{
				return false;
			}
			TimeSpan timeOfDay = dateTime.TimeOfDay;
			for (int i = 0; i < workingTimes.Count; i++)
			{
				TimeRange timeRange = workingTimes[i];
				if (timeRange.Start <= timeOfDay && timeOfDay <= timeRange.End)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Mirror of Add that moves backward by a working duration. isForStartTime picks the
		/// snapping: elapsed results go to the previous start when true and the previous finish
		/// when false, while working results are pulled back to the previous finish only when
		/// false.
		/// </summary>
		public DateTime? Subtract(DateTime? date, ProjectDuration? duration, IProjectTask task, bool isForStartTime = true, bool isForcedAutoTaskCalculation = false)
		{
			if (task == null)
			{
				return null;
			}
			if (duration.HasValue && duration.Value.Duration < TimeSpan.Zero)
			{
				return this.Add(date, new ProjectDuration?(duration.Value.UpdateDuration(-duration.Value.Duration)), task, !isForStartTime, false);
			}
			if (!date.HasValue || !duration.HasValue)
			{
				return null;
			}
			DayCalendarWorkingTimeCache workingTimeCache = this.WorkingTimeCache;
			DateTime startDate = date.Value;
			TimeSpan remaining = duration.Value.Duration;
			DateTime dateTime;
			if (ProjectUtilities.IsElapsed(duration.Value.Format))
			{
				dateTime = startDate - remaining;
				if (task != null)
				{
					if (!ProjectUtilities.IsElapsed(task.ScheduledDuration.Format))
					{
						dateTime = ((!isForStartTime) ? DateCalculator.GetPreviousFinishTime(dateTime, workingTimeCache, null, null) : DateCalculator.GetPreviousStartTime(dateTime, workingTimeCache, null, null));
					}
				}
				return new DateTime?(dateTime);
			}
			bool isManual = task.IsManual && !isForcedAutoTaskCalculation;
			DateTime? forcedWorkingDay = null;
			if (isManual)
			{
				forcedWorkingDay = new DateTime?(startDate.Date);
			}
			dateTime = startDate;
			while (TimeSpan.Zero < remaining)
			{
				DateTime previousFinishTime = DateCalculator.GetPreviousFinishTime(dateTime, workingTimeCache, forcedWorkingDay, null);
				// Backward month jump: if the month holding the previous finish fits entirely in
				// the remaining duration, the loop lands on the month start and deducts the whole
				// month's working time.
				if (dateTime.Month != previousFinishTime.Month || dateTime.Year != previousFinishTime.Year)
				{
					DateTime monthStart;
					DateTime monthEnd;
					TimeSpan monthWorkingTime = workingTimeCache.GetWorkingTimeInMonth(previousFinishTime.Year, previousFinishTime.Month, out monthStart, out monthEnd);
					if (monthWorkingTime <= remaining)
					{
						dateTime = monthStart;
						remaining -= monthWorkingTime;
						continue;
					}
				}
				// When a manual task starts outside working time, the off-hours gap is counted as
				// work on the first pass. The gap runs back to the previous finish, but no earlier
				// than midnight of that day.
				if (dateTime == startDate && previousFinishTime < dateTime && isManual && !this.IsWorkingTime(startDate))
				{
					TimeSpan partialDay = ProjectUtilities.Min(remaining, dateTime - ProjectUtilities.Max(previousFinishTime, dateTime.Date));
					dateTime -= partialDay;
					remaining -= partialDay;
					if (remaining == TimeSpan.Zero)
					{
						break;
					}
				}
				DateTime previousStartTime = DateCalculator.GetPreviousStartTime(previousFinishTime, workingTimeCache, forcedWorkingDay, null);
				TimeSpan segment = previousFinishTime - previousStartTime;
				if (remaining < segment)
				{
					segment = remaining;
					previousStartTime = previousFinishTime - segment;
				}
				dateTime = previousStartTime;
				remaining -= segment;
			}
			// A finish result is pulled back to the previous working finish, with the same
			// zero-manual-duration exception as Add.
			if (!isForStartTime && !ProjectUtilities.IsElapsed(task.DurationFormat) && (!task.ManualDuration.Duration.HasValue || task.ManualDuration.Duration.GetValueOrDefault() != TimeSpan.Zero || !this.IsWorkingTime(dateTime)))
			{
				dateTime = DateCalculator.GetPreviousFinishTime(dateTime, workingTimeCache, forcedWorkingDay, null);
			}
			return new DateTime?(dateTime);
		}

		/// <summary>
		/// Returns the working time from date2 to date1 in the task's duration format, negative
		/// when date1 is the earlier date. The flags say whether the dates are a start and a
		/// finish. For manual tasks each flagged day is forced to be working, and its off-hours
		/// time is counted.
		/// </summary>
		public ProjectDuration? Subtract(DateTime? date1, DateTime? date2, IProjectTask task, bool isDate2AStartValue = true, bool isDate1AFinishValue = true)
		{
			if (task == null)
			{
				return null;
			}
			if (!date1.HasValue || !date2.HasValue)
			{
				return null;
			}
			DayCalendarWorkingTimeCache workingTimeCache = this.WorkingTimeCache;
			DateTime finish = date1.Value;
			DateTime start = date2.Value;
			TimeSpan total;
			if (ProjectUtilities.IsElapsed(task.ScheduledDuration.Format))
			{
				total = finish - start;
			}
			else
			{
				// The dates are swapped so the walk always runs forward; the sum is negated at the
				// end.
				bool isNegative = false;
				if (finish < start)
				{
					DateTime temp = finish;
					finish = start;
					start = temp;
					isNegative = true;
				}
				DateTime? forcedStartDay = null;
				DateTime? forcedFinishDay = null;
				if (task.IsManual)
				{
					if (isDate2AStartValue)
					{
						forcedStartDay = new DateTime?(start.Date);
					}
					if (isDate1AFinishValue)
					{
						forcedFinishDay = new DateTime?(finish.Date);
					}
				}
				total = TimeSpan.Zero;
				while (start < finish)
				{
					DateTime nextStartTime = DateCalculator.GetNextStartTime(start, workingTimeCache, forcedStartDay, forcedFinishDay);
					if (nextStartTime < finish)
					{
						// When the walk crosses into a month the finish is not in, that month's
						// whole working time is added, and start moves to the month end through
						// the out parameter.
						if (start.Month != nextStartTime.Month || start.Year != nextStartTime.Year)
						{
							if (finish.Month != nextStartTime.Month || finish.Year != nextStartTime.Year)
							{
								DateTime monthStart;
								total += workingTimeCache.GetWorkingTimeInMonth(nextStartTime.Year, nextStartTime.Month, out monthStart, out start);
								continue;
							}
						}
					}
					// First step of a manual task's walk only: off-hours time from start to the
					// next working start, capped at the next midnight, is included.
					if (isDate2AStartValue && total == TimeSpan.Zero && task.IsManual && start < nextStartTime && nextStartTime <= finish)
					{
						DateTime nextFinishTime = DateCalculator.GetNextFinishTime(start, workingTimeCache, forcedStartDay, forcedFinishDay);
						if (nextFinishTime != start)
						{
							TimeSpan partialDay = ProjectUtilities.Min(nextStartTime, start.Date.AddDays(1.0)) - start;
							total += partialDay;
						}
					}
					// The finish falls before any further working time, so auto tasks stop here. A
					// manual task with a flagged finish also adds off-hours time on the finish
					// day: from start when both dates share a day, otherwise from midnight.
					if (finish < nextStartTime)
					{
						if (!isDate1AFinishValue || !task.IsManual)
						{
							break;
						}
						TimeSpan lastDayTime = (start.Date == finish.Date) ? (finish - start) : finish.TimeOfDay;
						total += lastDayTime;
						break;
					}
					else
					{
						DateTime segmentFinish = DateCalculator.GetNextFinishTime(nextStartTime, workingTimeCache, forcedStartDay, forcedFinishDay);
						if (finish < segmentFinish)
						{
							segmentFinish = finish;
						}
						TimeSpan segment = segmentFinish - nextStartTime;
						total += segment;
						start = segmentFinish;
					}
				}
				if (isNegative)
				{
					total = total.Negate();
				}
			}
			return new ProjectDuration?(new ProjectDuration(total, task.DurationFormat, task.IsEstimated));
		}

		/// <summary>
		/// Returns the end of the first range on the same day whose end is at or after the time,
		/// which is the time itself when it sits on a range end. With no such range it returns the
		/// next midnight without searching later days.
		/// </summary>
		private static DateTime GetNextFinishTime(DateTime dateTime, DayCalendarWorkingTimeCache cache, DateTime? forcedWorkingDay1 = null, DateTime? forcedWorkingDay2 = null)
		{
			bool isForcedWorkingDay = (forcedWorkingDay1 != null && dateTime.Date == forcedWorkingDay1.GetValueOrDefault()) || (forcedWorkingDay2 != null && dateTime.Date == forcedWorkingDay2.GetValueOrDefault());
			IList<TimeRange> workingTimes = DateCalculator.GetWorkingTimes(dateTime, cache, isForcedWorkingDay);
			if (workingTimes != null)
			{
				TimeSpan timeOfDay = dateTime.TimeOfDay;
				int i = 0;
				int count = workingTimes.Count;
				while (i < count)
				{
					TimeRange timeRange = workingTimes[i];
					if (timeOfDay <= timeRange.End)
					{
						return dateTime.Date + timeRange.End;
					}
					i++;
				}
			}
			return dateTime.Date.AddDays(1.0);
		}

		/// <summary>
		/// Searches forward day by day and returns the time itself when it is inside a range,
		/// otherwise the next range start on that day. When the day has nothing left, the search
		/// moves to the following midnight. The forced status is rechecked for each day.
		/// </summary>
		private static DateTime GetNextStartTime(DateTime dateTime, DayCalendarWorkingTimeCache cache, DateTime? forcedWorkingDay1 = null, DateTime? forcedWorkingDay2 = null)
		{
			for (;;)
			{
				bool isForcedWorkingDay = (forcedWorkingDay1 != null && dateTime.Date == forcedWorkingDay1.GetValueOrDefault()) || (forcedWorkingDay2 != null && dateTime.Date == forcedWorkingDay2.GetValueOrDefault());
				IList<TimeRange> workingTimes = DateCalculator.GetWorkingTimes(dateTime, cache, isForcedWorkingDay);
				if (workingTimes != null)
				{
					TimeSpan timeOfDay = dateTime.TimeOfDay;
					int i = 0;
					int count = workingTimes.Count;
					while (i < count)
					{
						TimeRange timeRange = workingTimes[i];
						if (timeOfDay <= timeRange.Start)
						{
							return dateTime.Date + timeRange.Start;
						}
						if (timeOfDay < timeRange.End)
						{
							return dateTime;
						}
						i++;
					}
				}
				dateTime = dateTime.Date.AddDays(1.0);
			}
		}

		/// <summary>
		/// Backward counterpart of GetNextStartTime, scanning ranges from last to first. It returns
		/// the latest range end at or before the time, or the time itself when strictly inside a
		/// range, and otherwise repeats on the previous day.
		/// </summary>
		public static DateTime GetPreviousFinishTime(DateTime dateTime, DayCalendarWorkingTimeCache cache, DateTime? forcedWorkingDay1 = null, DateTime? forcedWorkingDay2 = null)
		{
			for (;;)
			{
				bool isForcedWorkingDay = (forcedWorkingDay1 != null && dateTime.Date == forcedWorkingDay1.GetValueOrDefault()) || (forcedWorkingDay2 != null && dateTime.Date == forcedWorkingDay2.GetValueOrDefault());
				IList<TimeRange> workingTimes = DateCalculator.GetWorkingTimes(dateTime, cache, isForcedWorkingDay);
				if (workingTimes != null)
				{
					TimeSpan timeOfDay = dateTime.TimeOfDay;
					for (int i = workingTimes.Count - 1; i >= 0; i--)
					{
						TimeRange timeRange = workingTimes[i];
						if (timeRange.End <= timeOfDay)
						{
							return dateTime.Date + timeRange.End;
						}
						if (timeRange.Start < timeOfDay)
						{
							return dateTime;
						}
					}
				}
				// Steps to the last tick of the previous day, so that day's ranges are checked
				// against a time at its very end.
				dateTime = dateTime.Date.AddTicks(-1L);
			}
		}

		/// <summary>
		/// Returns the latest range start at or before the time on the same day, or that day's
		/// midnight when there is none; earlier days are not searched.
		/// </summary>
		private static DateTime GetPreviousStartTime(DateTime dateTime, DayCalendarWorkingTimeCache cache, DateTime? forcedWorkingDay1 = null, DateTime? forcedWorkingDay2 = null)
		{
			bool isForcedWorkingDay = (forcedWorkingDay1 != null && dateTime.Date == forcedWorkingDay1.GetValueOrDefault()) || (forcedWorkingDay2 != null && dateTime.Date == forcedWorkingDay2.GetValueOrDefault());
			IList<TimeRange> workingTimes = DateCalculator.GetWorkingTimes(dateTime, cache, isForcedWorkingDay);
			if (workingTimes != null)
			{
				TimeSpan timeOfDay = dateTime.TimeOfDay;
				for (int i = workingTimes.Count - 1; i >= 0; i--)
				{
					TimeRange timeRange = workingTimes[i];
					if (timeRange.Start <= timeOfDay)
					{
						return dateTime.Date + timeRange.Start;
					}
				}
			}
			return dateTime.Date;
		}

		/// <summary>
		/// Returns the cache's ranges for the date, which may be null or empty. Only a forced
		/// working day with no ranges borrows hours: from the first weekday, checked Tuesday
		/// through Monday, that is not explicitly a non-workday and has working hours, else from
		/// the calendar defaults.
		/// </summary>
		internal static IList<TimeRange> GetWorkingTimes(DateTime date, DayCalendarWorkingTimeCache cache, bool isForcedWorkingDay = false)
		{
			IList<TimeRange> workingTimes = cache.GetWorkingTimes(date);
			if (!isForcedWorkingDay || (workingTimes != null && workingTimes.Count != 0))
			{
				return workingTimes;
			}
			DayOfWeek[] weekDays = new DayOfWeek[]
			{
				DayOfWeek.Tuesday,
				DayOfWeek.Wednesday,
				DayOfWeek.Thursday,
				DayOfWeek.Friday,
				DayOfWeek.Saturday,
				DayOfWeek.Sunday,
				DayOfWeek.Monday
			};
			ScheduleDaysOfWeek daysOfWeek = cache.Calendar.DaysOfWeek;
			if (daysOfWeek != null)
			{
				for (int i = 0; i < weekDays.Length; i++)
				{
					ScheduleDayOfWeek scheduleDayOfWeek = daysOfWeek[weekDays[i]];
					if (scheduleDayOfWeek != null)
					{
						DaySettings daySettings = scheduleDayOfWeek.DaySettings;
						if (daySettings != null)
						{
							bool? isWorkday = daySettings.IsWorkday;
							if (!(isWorkday.GetValueOrDefault() == false && isWorkday != null))
							{
								WorkingHoursCollection workingHours = daySettings.WorkingHours;
								if (workingHours != null && workingHours.Count != 0)
								{
									return workingHours.GetConsolidatedRanges();
								}
							}
						}
					}
				}
			}
			return ProjectCalendar.DefaultWorkingTimeRanges;
		}

		/// <summary>
		/// Returns a cache for the project's current resolved calendar, creating one on first use
		/// or when that calendar changes. The old cache loses this listener before it is dropped,
		/// so its changes no longer trigger recalculation, and the new cache registers it.
		/// </summary>
		private DayCalendarWorkingTimeCache WorkingTimeCache
		{
			get
			{
				ProjectCalendar calendar = this._project.CalendarResolved;
				if (this._workingTimeCache == null || this._workingTimeCacheCalendar != calendar)
				{
					if (this._workingTimeCache != null)
					{
						this._workingTimeCache.RemoveListener(this);
					}
					this._workingTimeCache = new DayCalendarWorkingTimeCache(calendar);
					this._workingTimeCacheCalendar = calendar;
					this._workingTimeCache.AddListener(this, true);
				}
				return this._workingTimeCache;
			}
		}
	}
}
