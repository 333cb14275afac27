/*
 * Adds per-day and per-month caches on top of the base working-hours lookup. GetWorkingTimes keys
 * on the date part of a local date and stores whatever the base returns, null included.
 * GetWorkingTimeInMonth sums those days and also reports the first and last working moments of the
 * month. ResetOverride empties both caches whenever the base resets, for example when the calendar
 * or LocalToken changes.
 */
using System;
using System.Collections.Generic;

      




namespace Infragistics.Controls.Schedules.Primitives
{
    internal class DayCalendarWorkingTimeCache : CalendarWorkingTimeCacheBase
    {
        #region Member Variables

        /// <summary>
        /// Keyed by midnight of each date. A null list, meaning no working time, is cached like any
        /// other value, so such days are not looked up again.
        /// </summary>
        private Dictionary<DateTime, IList<TimeRange>> _dates;
        private Dictionary<Tuple<int, int>, Tuple<TimeSpan, DateTime, DateTime>> _workingTimeInfoByMonth;
        
        #endregion //Member Variables

        #region Constructor

        public DayCalendarWorkingTimeCache( ProjectCalendar calendar )
            : base( calendar ) 
        {
            _dates = new Dictionary<DateTime, IList<TimeRange>>();
            _workingTimeInfoByMonth = new Dictionary<Tuple<int,int>, Tuple<TimeSpan,DateTime,DateTime>>();
        }
        #endregion //Constructor


        protected override void ResetOverride()
        {
            base.ResetOverride();

            _dates.Clear();
            _workingTimeInfoByMonth.Clear();
        }

        /// <summary>
        /// The first working time is the start of the first range on the earliest day that has
        /// ranges. The last is the end of the last range seen. For example, weekdays of 08:00–12:00
        /// and 13:00–17:00 add 8 hours each to the total. With no working time at all, the total is
        /// zero, the first time is the 1st of the month, and the last time is midnight on the 1st
        /// of the next month.
        /// </summary>
        public TimeSpan GetWorkingTimeInMonth( int year, int month, out DateTime firstWorkingTimeOfMonth, out DateTime lastWorkingTimeOfMonth )
        {
            // The working time info is cached per month since this is called many times.
            Tuple<int, int> yearMonthTuple = new Tuple<int, int>( year, month );

            Tuple<TimeSpan, DateTime, DateTime> workingTimeInfo;
            if ( _workingTimeInfoByMonth.TryGetValue( yearMonthTuple, out workingTimeInfo ) )
            {
                firstWorkingTimeOfMonth = workingTimeInfo.Item2;
                lastWorkingTimeOfMonth = workingTimeInfo.Item3;

                return workingTimeInfo.Item1;
            }


            TimeSpan totalWorkingTime = TimeSpan.Zero;

            DateTime start = new DateTime( year, month, 1 );
            DateTime? temp_firstWorkingTimeOfMonth = null;
            DateTime temp_lastWorkingTimeOfMonth = start.AddMonths( 1 );

            // re-iterate through the days in this month and find the work 
            // time by adding all the timerange objects over all the days.
            int daysInMonth = DateTime.DaysInMonth( year, month );
            for ( int i = 0; i < daysInMonth; i++ )
            {
                IList<TimeRange> times = this.GetWorkingTimes( start );
                if ( times != null )
                {
                    for ( int j = 0; j < times.Count; j++ )
                    {
                        var tr = times[ j ];

                        if ( temp_firstWorkingTimeOfMonth == null )
                            temp_firstWorkingTimeOfMonth = start + tr.Start;

                        // Overwritten by every range, so the final value is the end of the last
                        // range on the last working day.
                        temp_lastWorkingTimeOfMonth = start + tr.End;

                        totalWorkingTime = totalWorkingTime + (tr.End - tr.Start);
                    }
                }

                start = start.AddDays( 1.0 );
            }

            if ( temp_firstWorkingTimeOfMonth == null )
                firstWorkingTimeOfMonth = new DateTime( year, month, 1 );
            else
                firstWorkingTimeOfMonth = temp_firstWorkingTimeOfMonth.Value;

            lastWorkingTimeOfMonth = temp_lastWorkingTimeOfMonth;

            // Add cannot hit a duplicate here, because a cached month already returned early
            // above.
            _workingTimeInfoByMonth.Add( yearMonthTuple, new Tuple<TimeSpan, DateTime, DateTime>( totalWorkingTime, firstWorkingTimeOfMonth, lastWorkingTimeOfMonth ) );
            return totalWorkingTime;
        }

        public IList<TimeRange> GetWorkingTimes( DateTime localDate )
        {
            // Dropping the time part makes every moment of a day share one cache entry and one
            // base lookup.
            localDate = localDate.Date;
            
            IList<TimeRange> timeRange;
            if ( _dates.TryGetValue( localDate, out timeRange ) == false )
            {
                _dates[ localDate ] = timeRange = base.GetWorkingHours( localDate );
            }

            return timeRange;
        }
    }

}
