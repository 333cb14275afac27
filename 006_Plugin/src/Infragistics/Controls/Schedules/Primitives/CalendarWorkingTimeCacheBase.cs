/*
 * Works out the working hours of a project calendar for a given local date and caches the costly
 * parts. GetWorkingHours checks the calendar's exceptions first, then its work weeks, then its
 * default days of week, and falls back to a weekday/weekend rule. Each exception's date span is
 * resolved once through a recurrence calculator and kept per exception. A listener on the calendar
 * calls Reset when relevant data changes. Reset clears these caches, lets subclasses clear theirs
 * through ResetOverride, and raises a CalendarVersion change. Changing LocalToken also resets,
 * because occurrences are converted to and from UTC with it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Infragistics.Controls.Schedules.Primitives
{
    internal class CalendarWorkingTimeCacheBase : PropertyChangeNotifierExtended
    {
        #region Member Variables

        private ProjectCalendar _calendar;
        private TimeZoneToken _token;

        private DefaultRecurrenceCalculatorFactory _recurrenceFactory;
        
        /// <summary>
        /// For each exception, the local date span from its first to its last occurrence, or null
        /// when none was found. The dictionary itself is null until GetWorkingHours first runs, and
        /// while it is null OnCalendarPropertyChanged does not reset.
        /// </summary>
        private Dictionary<ProjectCalendarException, DateRange?> _resolvedExceptionRanges;
        private PropertyChangeListener<CalendarWorkingTimeCacheBase> _calendarListener;

        /// <summary>
        /// Null means not yet computed, and Reset sets it back to null.
        /// </summary>
        private bool? _hasWorkingDaysCached;

        #endregion //Member Variables

        #region Constructor
        
        public CalendarWorkingTimeCacheBase( ProjectCalendar calendar )
        {
            // A null calendar throws here, before the listener or the recurrence factory is
            // created.
            CoreUtilities.ValidateNotNull( calendar );

            _calendarListener = new PropertyChangeListener<CalendarWorkingTimeCacheBase>(this, OnCalendarPropertyChanged, true);
            // Sets _calendar through the ref parameter together with _calendarListener. Calendar
            // has no setter, so this is the only place the calendar is assigned.
            ScheduleUtilities.ManageListenerHelper(ref _calendar, calendar, _calendarListener, true);

            _recurrenceFactory = new DefaultRecurrenceCalculatorFactory();
        }
        #endregion //Constructor

        #region Properties

            #region Calendar

        public ProjectCalendar Calendar
        {
            get
            {
                return _calendar;
            }
        }

            #endregion //Calendar

            #region EmptyRecurrenceInstance
        private DateRecurrence _emptyRecurrenceInstance;
        /// <summary>
        /// Used in place of a missing Recurrence, so a non-recurring exception goes through the
        /// same calculator path as a daily recurrence starting at its DateRange start.
        /// </summary>
        private DateRecurrence EmptyRecurrenceInstance
        {
            get
            {
                if ( _emptyRecurrenceInstance == null )
                {
                    _emptyRecurrenceInstance = new DateRecurrence() { Frequency = DateRecurrenceFrequency.Daily };
                }
                return _emptyRecurrenceInstance;
            }
        }
            #endregion //EmptyRecurrenceInstance

            #region HasWorkingDays
        /// <summary>
        /// True only when the calendar has DaysOfWeek and those report working days. Although the
        /// type is nullable, the getter always returns a value.
        /// </summary>
        internal bool? HasWorkingDays
        {
            get
            {
                if ( _hasWorkingDaysCached == null )
                {
                    _hasWorkingDaysCached = this._calendar.DaysOfWeek != null && _calendar.DaysOfWeek.HasWorkingDays;
                }

                return _hasWorkingDaysCached.Value;
            }
        }

            #endregion //HasWorkingDays

            #region LocalToken

        public TimeZoneToken LocalToken
        {
            get
            {
                return _token;
            }

            set
            {
                // Only a real change resets, because every cached exception span was converted
                // with the previous token.
                if ( value != _token )
                {
                    _token = value;

                    this.Reset();
                }
            }
        }

            #endregion //LocalToken
        #endregion //Properties

        #region Methods

            #region GetDefaultWorkWeekWorkingHours

        /// <summary>
        /// When the calendar has no working days, Saturday and Sunday get no hours and other days
        /// get the default ranges. Otherwise the calendar's own setting for that weekday decides.
        /// </summary>
        private IList<TimeRange> GetDefaultWorkWeekWorkingHours( DayOfWeek dayOfWeek )
        {
            if ( this.HasWorkingDays == false )
                return GetFallbackWorkingHours( dayOfWeek );

            ScheduleDayOfWeek dayOfWeekInfo = _calendar.DaysOfWeek[ dayOfWeek ];
            return GetWorkWeekWorkingHours( dayOfWeekInfo != null ? dayOfWeekInfo.DaySettings : null, dayOfWeek );
        } 
            #endregion // GetDefaultWorkWeekWorkingHours

            #region GetExceptionWorkingHours

        /// <summary>
        /// The rules for an exception day are as follows. Missing settings or an explicit
        /// non-workday give null, meaning no working time. Explicit working hours win, consolidated
        /// into ranges. An indeterminate IsWorkday without hours gives null. A workday without
        /// hours gets the calendar's default ranges.
        /// </summary>
        private static IList<TimeRange> GetExceptionWorkingHours( ProjectCalendarException exception )
        {
            DaySettings day = exception.DaySettings;
            if ( day == null )
                return null;

            // The IsWorkday property can be indeterminate so it is kept as a nullable bool.
            bool? isWorkday = day.IsWorkday;
            if ( isWorkday == false )
                return null;

            WorkingHoursCollection workingHours = day.WorkingHours;

            if ( workingHours != null )
                return workingHours.GetConsolidatedRanges();

            if ( isWorkday == null )
                return null;

            return ProjectCalendar.DefaultWorkingTimeRanges;
        }

            #endregion // GetExceptionWorkingHours

            #region GetFallbackWorkingHours

        private static IList<TimeRange> GetFallbackWorkingHours( DayOfWeek dayOfWeek )
        {
            return ( dayOfWeek == DayOfWeek.Sunday || dayOfWeek == DayOfWeek.Saturday ) ? null : ProjectCalendar.DefaultWorkingTimeRanges;
        }

            #endregion // GetFallbackWorkingHours

            #region GetWorkWeekWorkingHours

        /// <summary>
        /// Applies the same rules as GetExceptionWorkingHours, except that missing settings fall
        /// back to the weekday/weekend rule instead of giving null.
        /// </summary>
        private static IList<TimeRange> GetWorkWeekWorkingHours( DaySettings daySettings, DayOfWeek dayOfWeek )
        {
            if ( daySettings == null )
                return GetFallbackWorkingHours( dayOfWeek );

            // The IsWorkday property can be indeterminate so it is kept as a nullable bool.
            bool? isWorkday = daySettings.IsWorkday;
            if ( isWorkday == false )
                return null;

            WorkingHoursCollection workingHours = daySettings.WorkingHours;

            if ( workingHours != null )
                return workingHours.GetConsolidatedRanges();

            if ( isWorkday == null )
                return null;
            
            return ProjectCalendar.DefaultWorkingTimeRanges;
        }
            #endregion // GetWorkWeekWorkingHours

            #region OnCalendarPropertyChanged
        private static void OnCalendarPropertyChanged(CalendarWorkingTimeCacheBase owner, object dataItem, string property, object extraInfo)
        {
            owner.OnCalendarPropertyChanged(dataItem, property, extraInfo);
        }

        /// <summary>
        /// Resets only once an exception cache exists. On the calendar itself, an empty property
        /// name or a change to DaysOfWeek, Exceptions or WorkWeeks resets. On a work week or an
        /// exception, any property but DisplayName resets. A change on any other item always
        /// resets.
        /// </summary>
        private void OnCalendarPropertyChanged(object dataItem, string property, object extraInfo)
        {
            // If there are cached exception times, we might need to reset them.
            if ( _resolvedExceptionRanges != null )
            {
                if ( dataItem is ProjectCalendar )
                {
                    if ( String.IsNullOrEmpty( property ) )
                        this.Reset();

                    switch ( property )
                    {
                        case "DaysOfWeek":
                        case "Exceptions":
                        case "WorkWeeks":
                            this.Reset();
                            break;
                    }
                }
                else if ( dataItem is ProjectCalendarWorkWeek || dataItem is ProjectCalendarException )
                {
                    if ( property != "DisplayName" )
                        this.Reset();
                }
                else
                {
                    this.Reset();
                }
            }
        } 
            #endregion

            #region GetWorkingHours
        
        /// <summary>
        /// Priority order: first, the first exception whose span contains the date and which has an
        /// occurrence that day; then the first work week covering the date that has settings for
        /// that weekday; then the calendar's defaults. A null result means the day has no working
        /// time.
        /// </summary>
        protected IList<TimeRange> GetWorkingHours( DateTime date )
        {
            if ( _resolvedExceptionRanges == null )
                _resolvedExceptionRanges = new Dictionary<ProjectCalendarException, DateRange?>();

            // Figure out if the date is in any exception
            foreach ( ProjectCalendarException exception in _calendar.Exceptions )
            {
                DateRecurrenceCalculatorBase calculator = null;

                DateRange? occurrenceTime;
                // A calculator comes out only when the span is computed now. On a cache hit it
                // stays null and is rebuilt below, and only when the date lies inside the span.
                if ( _resolvedExceptionRanges.TryGetValue( exception, out occurrenceTime ) == false )
                {
                    occurrenceTime = GetExceptionDateRange( exception, out calculator );
                    _resolvedExceptionRanges[ exception ] = occurrenceTime;
                }

                if ( occurrenceTime != null )
                {
                    DateRange range = occurrenceTime.Value;
                    // The span runs from the first occurrence date to the last, so a recurring
                    // exception can still have no occurrence on this date. The occurrence check
                    // below decides.
                    if ( range.Contains( date ) )
                    {
                        if ( calculator == null )
                        {
                            DateRecurrence recurrence = exception.Recurrence ?? EmptyRecurrenceInstance;
                            var recurrenceInfo = new RecurrenceInfo( recurrence, exception.DateRange.Start, TimeSpan.Zero, _token, this );
                            calculator = ( ( RecurrenceCalculatorFactoryBase )_recurrenceFactory ).GetCalculator( recurrenceInfo );
                        }

                        if ( calculator != null )
                        {
                            // Covers one day: from date up to the non-inclusive end of the
                            // following day's start, so that only occurrences touching this day
                            // count.
                            DateRange checkRange = new DateRange( date, ScheduleUtilities.GetNonInclusiveEnd( date.AddDays( 1 ) ) );

                            // The occurrences are calculated in utc.
                            if ( calculator.GetOccurrences( ScheduleUtilities.ConvertToUtc( _token, checkRange ) ).Any() )
                                return GetExceptionWorkingHours( exception );
                        }
                    }
                }
            }

            // Now figure out if we should use a work week's time.
            foreach ( ProjectCalendarWorkWeek workWeek in _calendar.WorkWeeks )
            {
                // The DaysOfWeek can be null on a work week.
                if ( workWeek.DaysOfWeek == null )
                    continue;

                if ( workWeek.DateRange.Contains( date ) )
                {
                    ScheduleDayOfWeek dayOfWeekInfo = workWeek.DaysOfWeek[ date.DayOfWeek ];
                    DaySettings daySettings = dayOfWeekInfo != null ? dayOfWeekInfo.DaySettings : null;

                    // A covering work week without settings for this weekday ends the search.
                    // Later work weeks are not tried, and the calendar defaults apply.
                    if ( daySettings == null )
                        break;

                    return GetWorkWeekWorkingHours( daySettings, date.DayOfWeek );
                }
            }

            return GetDefaultWorkWeekWorkingHours( date.DayOfWeek );
        }
            #endregion //GetWorkingHours
        
            #region ResetOverride
        
        /// <summary>
        /// Reset calls this after clearing the base caches and before raising CalendarVersion, so
        /// subclasses can clear their own caches before listeners react.
        /// </summary>
        protected virtual void ResetOverride()
        {
        }
            #endregion //ResetOverride

            #region GetExceptionTimes
        
        public DateRange? GetExceptionDateRange( ProjectCalendarException exception )
        {
            DateRecurrenceCalculatorBase calculator;
            return this.GetExceptionDateRange( exception, out calculator );
        }
        
        /// <summary>
        /// Returns the local dates of the first and last occurrence. It returns null when the
        /// factory gives no calculator or when the first occurrence found does not start within the
        /// searched range.
        /// </summary>
        public DateRange? GetExceptionDateRange( ProjectCalendarException exception, out DateRecurrenceCalculatorBase calculator )
        {
            DateRecurrence recurrence = exception.Recurrence ?? this.EmptyRecurrenceInstance;
            DateRange range = exception.DateRange;

            var recurrenceInfo = new RecurrenceInfo( recurrence, range.Start, TimeSpan.Zero, _token, this );

            calculator = ( ( RecurrenceCalculatorFactoryBase )_recurrenceFactory ).GetCalculator( recurrenceInfo );

            if ( calculator != null )
            {
                DateRange calcRange = range;
                if ( exception.Recurrence != null  )
                {
                    // There is a 'Count' constraint on the recurrence, set the range end to some date in far future
                    // so as to make sure that we'll be able to calculate all occurrences within the range.
                    if ( exception.Recurrence.Count > 0 )
                    {
                        // With a Count limit, the search runs to DateTime.MaxValue so that
                        // occurrences past the exception's DateRange end are still found. With
                        // Until, the search ends at that date instead.
                        calcRange.End = DateTime.MaxValue;
                    }
                    else if ( exception.Recurrence.Until != null )
                    {
                        calcRange.End = exception.Recurrence.Until.Value;
                    }
                }

                DateRange utcCalcRange = ScheduleUtilities.ConvertToUtc( _token, calcRange );
                IEnumerable<DateRange> ranges = calculator.GetOccurrences( utcCalcRange );

                // Calculate the first and last occurrences
                DateRange firstOccurrenceRange = ranges.FirstOrDefault();
                // When the calculator yields nothing, FirstOrDefault and LastOrDefault return
                // default ranges, and the start check below decides whether any result is
                // returned.
                DateTime start = firstOccurrenceRange.Start;
                DateTime lastStart = ranges.LastOrDefault().Start;

                if ( start >= utcCalcRange.Start )
                {
                    DateTime localStart = ScheduleUtilities.ConvertFromUtc( this._token, start );
                    // Both ends are cut to local dates. For example, an exception recurring on 1
                    // and 15 March gives the span 1 March to 15 March with no time part.
                    return new DateRange( localStart.Date, ScheduleUtilities.ConvertFromUtc( this._token, lastStart ).Date );
                }
            }

            return null;
        }

            #endregion // GetExceptionTimes

            #region Reset

        public void Reset()
        {
            // Setting this to null, rather than clearing it, also stops OnCalendarPropertyChanged
            // from resetting until GetWorkingHours runs again.
            _resolvedExceptionRanges = null;

            _hasWorkingDaysCached = null;

            this.ResetOverride();
            this.OnPropertyChanged("CalendarVersion");
        } 
            #endregion // Reset
        #endregion //Methods
    }
}
