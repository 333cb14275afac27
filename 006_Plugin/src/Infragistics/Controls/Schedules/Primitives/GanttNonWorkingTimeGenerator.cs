using System;
using System.Collections.Generic;
using Infragistics.Controls.Primitives;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Highlights the time the project calendar does not work (see <see cref="GanttTimescaleArea.ProjectWorkingTimeCache"/>); the intervals are
	/// in the time of the area and the working times in the time of the project.
	/// </summary>
	internal class GanttNonWorkingTimeGenerator : NonWorkingTimeGenerator
	{
		internal GanttNonWorkingTimeGenerator(GanttTimescaleArea area, ElementLayerInfo layerInfo)
			: base(area, layerInfo)
		{
		}

		private GanttTimescaleArea Area
		{
			get { return (GanttTimescaleArea)this.Control; }
		}

		protected override void OnSubObjectPropertyChanged(object dataItem, string propertyName, object extraInfo)
		{
			base.OnSubObjectPropertyChanged(dataItem, propertyName, extraInfo);

			switch (propertyName)
			{
				case "ProjectWorkingTimeCache":
				case "ProjectLocalToken":
				case "CalendarVersion":
					this.InvalidateMeasure();
					break;
			}
		}

		protected override IList<DateRange> GetNonWorkingTimes(IList<DateRange> ranges)
		{
			List<DateRange> result = new List<DateRange>();

			foreach (DateRange range in ranges)
			{
				DateTime cursor = range.Start;

				foreach (DateRange working in this.GetWorkingTimes(range))
				{
					if (working.Start > cursor)
						result.Add(new DateRange(cursor, working.Start));

					if (working.End > cursor)
						cursor = working.End;
				}

				if (cursor < range.End)
					result.Add(new DateRange(cursor, range.End));
			}

			return result;
		}

		protected override bool HasWorkingTime(DateRange interval)
		{
			foreach (DateRange working in this.GetWorkingTimes(interval))
				return true;

			return false;
		}

		// the working times (in the time of the area) within the range, in order
		private IEnumerable<DateRange> GetWorkingTimes(DateRange range)
		{
			GanttTimescaleArea area = this.Area;
			DayCalendarWorkingTimeCache cache = area.ProjectWorkingTimeCache;

			if (cache == null)
			{
				yield return range;
				yield break;
			}

			TimeZoneToken localToken = area.LocalTimeZoneToken;
			TimeZoneToken projectToken = area.ProjectLocalToken;

			DateTime projectStart = ScheduleUtilities.ConvertFromUtc(projectToken, ScheduleUtilities.ConvertToUtc(localToken, range.Start));
			DateTime projectEnd = ScheduleUtilities.ConvertFromUtc(projectToken, ScheduleUtilities.ConvertToUtc(localToken, range.End));

			for (DateTime day = projectStart.Date; day < projectEnd; day = day.AddDays(1))
			{
				IList<TimeRange> times = cache.GetWorkingTimes(day);

				if (times == null)
					continue;

				foreach (TimeRange time in times)
				{
					DateTime start = ScheduleUtilities.Max(day.Add(time.Start), projectStart);
					DateTime end = ScheduleUtilities.Min(day.Add(time.End), projectEnd);

					if (end > start)
						yield return new DateRange(
							ScheduleUtilities.ConvertFromUtc(localToken, ScheduleUtilities.ConvertToUtc(projectToken, start)),
							ScheduleUtilities.ConvertFromUtc(localToken, ScheduleUtilities.ConvertToUtc(projectToken, end)));
				}
			}
		}
	}
}
