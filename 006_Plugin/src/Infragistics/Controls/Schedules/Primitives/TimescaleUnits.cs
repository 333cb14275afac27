/*
 * Turns a timescale label format into display text for a date. The constructor scans the format
 * once with a regular expression and records each recognised brace token as a segment holding its
 * position, kind, optional digit count and numeric format. Format rebuilds the string by copying
 * the literal text between segments and putting each segment's computed value in double quotes,
 * then passes the whole result to DateTime.ToString, so the remaining characters act as custom
 * date patterns. TimescaleBandPanel stacks band presenters vertically: measure attaches recycled
 * containers and sums their heights, and arrange places them in the same order with a fixed gap.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Collections;
using Infragistics.Controls.Editors.Primitives;
using Infragistics.Controls.Schedules;

namespace Infragistics.Controls.Schedules.Primitives
{
	#region TimescaleUnitFormatter

	/// <summary>
	/// Encapsulates the logic for formatting Timescale unit text.
	/// </summary>
	internal class TimescaleUnitFormatter
	{
		#region Constants

		/// <summary>
		/// Indexed by the zero-based quarter from TimescaleUnitCalculator.GetQuarter; the Q token
		/// looks up its localized label by the chosen key.
		/// </summary>
		private static string[] QuarterResourceNames = new string[]
		{
			"Timescale_Quarter_First",
			"Timescale_Quarter_Second",
			"Timescale_Quarter_Third",
			"Timescale_Quarter_Fourth"
		};

		/// <summary>
		/// Index 0 is used for quarter indexes 0 and 1, index 1 for quarter indexes 2 and 3.
		/// </summary>
		private static string[] HalfYearResourceNames = new string[]
		{
			"Timescale_HalfYear_First",
			"Timescale_HalfYear_Second"
		};

		/// <summary>
		/// Indexed by GetThirdOfMonth; for the tom token "Abbreviated" is appended to the chosen
		/// key before the lookup.
		/// </summary>
		private static string[] ThirdOfMonthResourceNames = new string[]
		{
			"Timescale_ThirdOfMonth_Beginning",
			"Timescale_ThirdOfMonth_Middle",
			"Timescale_ThirdOfMonth_End"
		};

		#endregion //Constants

		#region Member Variables

		/// <summary>
		/// The whole format is kept so Format can copy the literal text that lies between and after
		/// the segments.
		/// </summary>
		private string _format;
		/// <summary>
		/// Filled in match order, so Start values ascend and never overlap; Format depends on this
		/// order when it copies the gaps.
		/// </summary>
		private List<FormatSegmentInfo> _segments;

		/// <summary>
		/// ThreadStatic fields start null on every thread, so the constructor builds this Regex
		/// once per thread.
		/// </summary>
		[ThreadStatic]
		private static Regex _patternRegex;
		/// <summary>
		/// Per-thread cache entries: the DateTimeFormatInfo (held weakly), its abbreviations,
		/// whether they are day names, and the requested length.
		/// </summary>
		[ThreadStatic]
		private static List<Tuple<WeakReference, string[], bool, int>> _cachedAbbreviations;
		#endregion //Member Variables

		#region Constructor

		/*
		 * Format Strings
		 * 
		 * {start:d5} - 5-digit number of days relative to the start date ({finish:d5} relative to the finish date)
		 *  Can also use units of s, m, h, d, w, tom, M, q, hy, y
		 * {doy} - day of year
		 * {doy3} - 3-digit day of year
		 * {w} - week of year
		 * {W2} - week of year, zero-padded to 2-digits
		 * {d2} - day name abbreviated to a length of 2 (also {day:2})
		 * {m3} - month name abbreviated to a length of 3 (also {mon:3})
		 * {q} - quarter number, {Q} - quarter name, can also use hy, HY, tom, TOM
		 */

		internal TimescaleUnitFormatter(string format)
		{
			this._format = format;
			this._segments = new List<FormatSegmentInfo>();

			if (_patternRegex == null)
			{
				// ExplicitCapture makes only named groups capture, and IgnorePatternWhitespace
				// lets the alternatives sit on separate lines. For example "{d2}", "{d:2}" and
				// "{day:2}" all match the day alternative with dayNumber 2, while "{start:M2}"
				// matches relative with unit M and precision 2.
				_patternRegex = new Regex(@"(?<day>\{((?<dayPattern>d:?|day:)(?<dayNumber>\d+))\})
					| (?<month>\{((?<monthPattern>m:?|mon:)(?<monthNumber>\d+))\})
					| (?<doy>\{((doy|DOY)(?<doyPrecision>\d+)?)\})
					| (?<week>\{((w|W)(?<weekPrecision>\d+)?)\})
					| (?<relative>\{((?<relativePattern>start|finish):(?<relativeUnit>s|m|h|d|w|tom|M|q|hy|y)(?<relativePrecision>\d+)?)\})
					| (?<simple>\{(?<simplePattern>TOM|tom|q|Q|hy|HY)\})",
				RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);
			}

			// A null or empty format yields no segments, so Format hands the format straight to
			// DateTime.ToString.
			if (string.IsNullOrEmpty(format) == false)
			{
				MatchCollection matches = _patternRegex.Matches(format);
				// Names come back in group-number order, so groupNames[i] names groups[i].
				string[] groupNames = _patternRegex.GetGroupNames();

				foreach (Match match in matches)
				{
					GroupCollection groups = match.Groups;
					{

						// Group 0 is the whole match, so the search starts at 1. Only the outer
						// alternative group spans the entire token; inner groups such as dayNumber
						// are shorter and fail the span test, so the first group that passes
						// identifies the kind.
						for (int i = 1, count = groups.Count; i < count; i++)
						{
							Group group = groups[i];

							if (group.Success &&
								group.Index == match.Index &&
								group.Length == match.Length)
							{
								// Start and Length let Format splice the computed value in place
								// of the token text.
								FormatSegmentInfo segmentInfo = new FormatSegmentInfo()
								{
									Start = match.Index,
									Length = match.Length,
									Segment = match.Value
								};

								switch (groupNames[i])
								{
									#region day

									case "day":
										{
											segmentInfo.Type = FormatSegmentType.FullDayAbbreviation;

											// Number is the abbreviation length; it stays null
											// when absent and is read later as 1.
											segmentInfo.InitializeNumber(groups, "dayNumber");
										}
										break;

									#endregion //day

									#region month

									case "month":
										{
											segmentInfo.Type = FormatSegmentType.FullMonthAbbreviation;

											segmentInfo.InitializeNumber(groups, "monthNumber");
										}
										break;

									#endregion //month

									#region doy

									case "doy":
										{
											segmentInfo.Type = FormatSegmentType.DayOfYear;

											segmentInfo.InitializeNumber(groups, "doyPrecision");
											// A precision becomes a zero-padding format: with
											// {doy3}, day 45 prints as "045"; without one, "d"
											// prints 45.
											segmentInfo.Format = segmentInfo.Number.HasValue ? "d" + segmentInfo.Number : "d";

											break;
										}
									#endregion //doy

									#region week


									case "week":
										{
											segmentInfo.Type = FormatSegmentType.WeekNumber;

											// With {W2}, week 5 prints as "05".
											segmentInfo.InitializeNumber(groups, "weekPrecision");
											segmentInfo.Format = segmentInfo.Number.HasValue ? "d" + segmentInfo.Number : "d";

											break;
										}

									#endregion //week

									#region relative


									case "relative":
										{

											Group unitGroup = groups["relativeUnit"];

											segmentInfo.InitializeNumber(groups, "relativePrecision");
											segmentInfo.Format = segmentInfo.Number.HasValue ? "d" + segmentInfo.Number : "d";
											// True means count from the start date; only the word
											// finish sets it false.
											segmentInfo.Flag = groups["relativePattern"].Value != "finish";

											// Unit codes are case-sensitive: "m" is minutes and
											// "M" is months.
											switch (unitGroup.Value)
											{
												case "s":
													segmentInfo.Type = FormatSegmentType.RelativeSeconds;
													break;
												case "m":
													segmentInfo.Type = FormatSegmentType.RelativeMinutes;
													break;
												case "h":
													segmentInfo.Type = FormatSegmentType.RelativeHours;
													break;
												case "d":
													segmentInfo.Type = FormatSegmentType.RelativeDays;
													break;
												case "w":
													segmentInfo.Type = FormatSegmentType.RelativeWeeks;
													break;
												case "tom":
													segmentInfo.Type = FormatSegmentType.RelativeThirdsOnMonths;
													break;
												case "M":
													segmentInfo.Type = FormatSegmentType.RelativeMonths;
													break;
												case "q":
													segmentInfo.Type = FormatSegmentType.RelativeQuarters;
													break;
												case "hy":
													segmentInfo.Type = FormatSegmentType.RelativeHalfYears;
													break;
												case "y":
													segmentInfo.Type = FormatSegmentType.RelativeYears;
													break;
											}

											break;
										}

									#endregion //relative

									#region simple


									case "simple":
										{
											Group simpleGroup = groups["simplePattern"];

											// The uppercase forms pick full localized labels; q
											// and hy print a number, and tom picks the abbreviated
											// label.
											switch (simpleGroup.Value)
											{
												case "TOM":
													segmentInfo.Type = FormatSegmentType.FullThirdOfMonth;
													break;
												case "tom":
													segmentInfo.Type = FormatSegmentType.ShortThirdOfMonth;
													break;
												case "q":
													segmentInfo.Type = FormatSegmentType.ShortQuarter;
													break;
												case "Q":
													segmentInfo.Type = FormatSegmentType.FullQuarter;
													break;
												case "hy":
													segmentInfo.Type = FormatSegmentType.ShortHalfYear;
													break;
												case "HY":
													segmentInfo.Type = FormatSegmentType.FullHalfYear;
													break;
											}

											break;
										}

									#endregion //simple
								}

								// The break leaves the group loop, so each match adds exactly one
								// segment.
								this._segments.Add(segmentInfo);
								break;
							}
						}
					}
				}
			}
		}
		#endregion //Constructor

		#region Methods

		#region Public

		#region Format

		/// <summary>
		/// Formats the specified date and unit.
		/// </summary>
		/// <param name="date">The date.</param>
		/// <param name="info">The <see cref="TimescaleInfo"/>.</param>
		/// <param name="anchorDate">The anchor date.</param>
		/// <param name="isRangeEnd">Indicates whether this is the end date of the range for the date element being formatted.</param>
		/// <returns>The formatted date.</returns>
		public string Format(DateTime date, TimescaleInfo info, DateTime anchorDate, bool isRangeEnd)
		{
			StringBuilder sb = new StringBuilder();

			// A null info falls back to the current-culture TimescaleInfo.
			if (info == null)
				info = TimescaleInfo.CurrentCulture;

			string format = this._format;

			// count tracks where the previous segment ended.
			if (_segments.Count > 0)
			{
				int count = 0;
				foreach (FormatSegmentInfo segmentInfo in _segments)
				{
					// Copies the literal text between the previous segment and this one.
					if (segmentInfo.Start > count)
					{
						sb.Append(_format, count, segmentInfo.Start - count);
					}

					// For "{doy3} MMM" on 14 February in the Gregorian calendar this appends "045"
					// in quotes, and the final ToString yields "045 Feb".
					FormatSegment(date, anchorDate, info, segmentInfo, sb, isRangeEnd);
					count = segmentInfo.Start + segmentInfo.Length;
				}

				// Copies any literal text after the last segment.
				if (count < _format.Length)
					sb.Append(_format, count, _format.Length - count);
				format = sb.ToString();
			}

			try
			{
				// The quotes around each segment value make ToString treat it as literal text, so
				// digits in it are not read as date patterns.
				return date.ToString(format, info.DateTimeFormat);
			}
			catch (FormatException)
			{
				// If the remaining pattern is invalid, the spliced string is returned unformatted,
				// quotes included.
				return format;
			}
		}
		#endregion //Format

		#endregion //Public

		#region Private

		#region FormatSegment
		private void FormatSegment(DateTime date, DateTime anchorDate, TimescaleInfo info, FormatSegmentInfo segment, StringBuilder sb, bool isRangeEnd)
		{
			string segmentResult = null;

			switch (segment.Type)
			{
				#region DayOfYear

				case FormatSegmentType.DayOfYear:
					{
						// Uses info.Calendar, so the day number follows that calendar rather than
						// the Gregorian one.
						int dayOfYear = info.Calendar.GetDayOfYear(date);

						segmentResult = dayOfYear.ToString(segment.Format, CultureInfo.CurrentCulture);
					}
					break;

				#endregion //DayOfYear

				#region WeekNumber

				case FormatSegmentType.WeekNumber:
					{
						int year;

						// The year the week belongs to is returned through the out parameter but
						// not used here.
						int weekNumber = CalendarHelper.GetWeekNumberForDate(date, info.WeekRule, info.FirstDayOfWeek, info.Calendar, out year);

						segmentResult = weekNumber.ToString(segment.Format, CultureInfo.CurrentCulture);
					}
					break;

				#endregion //WeekNumber

				#region FullDayAbbreviation

				case FormatSegmentType.FullDayAbbreviation:
					{
						// The array follows DayNames order, so casting DayOfWeek (Sunday is 0)
						// indexes it directly.
						segmentResult = GetCachedAbbreviations(info.DateTimeFormat, true, segment.Number ?? 1)[(int)info.Calendar.GetDayOfWeek(date)];
					}
					break;

				#endregion //FullDayAbbreviation

				#region FullMonthAbbreviation

				case FormatSegmentType.FullMonthAbbreviation:
					{
						// GetMonth is one-based while MonthNames starts at index 0, hence the
						// minus one.
						segmentResult = GetCachedAbbreviations(info.DateTimeFormat, false, segment.Number ?? 1)[info.Calendar.GetMonth(date) - 1];
					}
					break;

				#endregion //FullMonthAbbreviation

				#region ThirdOfMonth


				case FormatSegmentType.FullThirdOfMonth:
				case FormatSegmentType.ShortThirdOfMonth:
					{
						string resource = ThirdOfMonthResourceNames[TimescaleUnitCalculator.GetThirdOfMonth(info.Calendar, date)];

						if (segment.Type == FormatSegmentType.ShortThirdOfMonth)
							resource += "Abbreviated";

						// The ThirdOfMonth index picks the base key, so for the short form only
						// the suffix differs.
						segmentResult = Project.GetString(resource);

						break;
					}

				#endregion //ThirdOfMonth

				#region FullQuarter

				case FormatSegmentType.FullQuarter:
					{
						// extract the label from the resource
						segmentResult = Project.GetString(QuarterResourceNames[TimescaleUnitCalculator.GetQuarter(info.Calendar, date)]);
					}
					break;
				#endregion //FullQuarter

				#region ShortQuarter

				case FormatSegmentType.ShortQuarter:
					{
						// GetQuarter is zero-based here, so one is added for display: quarter
						// index 0 prints as 1.
						int quarter = TimescaleUnitCalculator.GetQuarter(info.Calendar, date) + 1;

						segmentResult = quarter.ToString(segment.Format, CultureInfo.CurrentCulture);
					}
					break;
				#endregion //ShortQuarter

				#region FullHalfYear

				case FormatSegmentType.FullHalfYear:
					{
						// extract the label from the resource
						segmentResult = Project.GetString(HalfYearResourceNames[TimescaleUnitCalculator.GetQuarter(info.Calendar, date) < 2 ? 0 : 1]);
					}
					break;

				#endregion //FullHalfYear	
   
				#region ShortHalfYear

				case FormatSegmentType.ShortHalfYear:
					{
						// Quarter index 2 or 3 prints 2, otherwise 1.
						int half = TimescaleUnitCalculator.GetQuarter(info.Calendar, date) < 2 ? 1 : 2;

						segmentResult = half.ToString(segment.Format, CultureInfo.CurrentCulture);
					}
					break;
				#endregion //ShortHalfYear

				#region RelativeSeconds

				case FormatSegmentType.RelativeSeconds:
					// Every relative kind takes the same path, differing only in the unit passed.
					segmentResult = FormatSegmentAnchor(date, anchorDate, info, TimescaleUnit.Seconds, segment, isRangeEnd);
					break;

				#endregion //RelativeSeconds

				#region RelativeMinutes

				case FormatSegmentType.RelativeMinutes:
					segmentResult = FormatSegmentAnchor(date, anchorDate, info, TimescaleUnit.Minutes, segment, isRangeEnd);
					break;

				#endregion //RelativeMinutes

				#region RelativeHours

				case FormatSegmentType.RelativeHours:
					segmentResult = FormatSegmentAnchor(date, anchorDate, info, TimescaleUnit.Hours, segment, isRangeEnd);
					break;
				
				#endregion //RelativeHours

				#region RelativeDays

				case FormatSegmentType.RelativeDays:
					segmentResult = FormatSegmentAnchor(date, anchorDate, info, TimescaleUnit.Days, segment, isRangeEnd);
					break;

				#endregion //RelativeDays

				#region RelativeWeeks

				case FormatSegmentType.RelativeWeeks:
					segmentResult = FormatSegmentAnchor(date, anchorDate, info, TimescaleUnit.Weeks, segment, isRangeEnd);
					break;

				#endregion //RelativeWeeks

				#region RelativeThirdsOnMonths

				case FormatSegmentType.RelativeThirdsOnMonths:
					segmentResult = FormatSegmentAnchor(date, anchorDate, info, TimescaleUnit.ThirdsOfMonths, segment, isRangeEnd);
					break;

				#endregion //RelativeThirdsOnMonths

				#region RelativeMonths

				case FormatSegmentType.RelativeMonths:
					segmentResult = FormatSegmentAnchor(date, anchorDate, info, TimescaleUnit.Months, segment, isRangeEnd);
					break;

				#endregion //RelativeMonths

				#region RelativeQuarters

				case FormatSegmentType.RelativeQuarters:
					segmentResult = FormatSegmentAnchor(date, anchorDate, info, TimescaleUnit.Quarters, segment, isRangeEnd);
					break;

				#endregion //RelativeQuarters

				#region RelativeHalfYears

				case FormatSegmentType.RelativeHalfYears:
					segmentResult = FormatSegmentAnchor(date, anchorDate, info, TimescaleUnit.HalfYears, segment, isRangeEnd);
					break;

				#endregion //RelativeHalfYears

				#region RelativeYears

				case FormatSegmentType.RelativeYears:
					segmentResult = FormatSegmentAnchor(date, anchorDate, info, TimescaleUnit.Years, segment, isRangeEnd);
					break;

				#endregion //RelativeYears
			}

			// Null or empty results add nothing, so the token disappears from the output.
			if (string.IsNullOrEmpty(segmentResult) == false)
			{
				sb.Append('"');
				sb.Append(segmentResult);
				sb.Append('"');
			}
		}
		#endregion //FormatSegment

		#region FormatSegmentAnchor
		/// <summary>
		/// Measures the distance from info.Start (or info.Finish for finish tokens) to date in the
		/// given unit, falling back to anchorDate when that bound is null. For finish the sign is
		/// flipped. A non-negative difference gets one added, so 0 prints as 1 and 2 as 3, while -1
		/// stays -1 and 0 is never printed.
		/// </summary>
		private string FormatSegmentAnchor(DateTime date, DateTime anchorDate, TimescaleInfo info, TimescaleUnit anchorUnit, FormatSegmentInfo segment, bool isRangeEnd)
		{
			string format = segment.Format;
			bool fromStart = segment.Flag;

			DateTime start = (fromStart ? info.Start : info.Finish) ?? anchorDate;

			long diff = TimescaleUnitCalculator.GetDiff(date, start, info.FirstDayOfWeek, anchorUnit, info.Calendar);

			if (fromStart == false)
				diff *= -1;

			if (diff >= 0)
			{
				// for those brought up with 0 based counting, a month diff would mean the
				// 0th month, but for a user diff should be month 1
				diff++;
			}

			return diff.ToString(format, CultureInfo.CurrentCulture);
		}
		#endregion //FormatSegmentAnchor

		#region GetCachedAbbreviations 

		/// <summary>
		/// Returns day or month abbreviations for one format info and length, building and caching
		/// them on a miss. Entries match only when the format info is the same instance.
		/// </summary>
		private static string[] GetCachedAbbreviations(DateTimeFormatInfo formatInfo, bool isDay, int characterCount)
		{
			string[] value = null;

			if (_cachedAbbreviations == null)
				_cachedAbbreviations = new List<Tuple<WeakReference, string[], bool, int>>();

			// iterate backwards so if our item isn't found, we can remove any stale items
			for (int i = _cachedAbbreviations.Count - 1; i >= 0; i--)
			{
				// The scan keeps going after a hit, so every entry whose format info was collected
				// gets removed, not only those before the hit.
				Tuple<WeakReference, string[], bool, int> dataSet = _cachedAbbreviations[i];

				// make sure the weak reference is valid, it could have been gc'd
				DateTimeFormatInfo weakRef = CoreUtilities.GetWeakReferenceTargetSafe(dataSet.Item1) as DateTimeFormatInfo;

				if (weakRef == null)
				{
					// remove it from the cache
					_cachedAbbreviations.RemoveAt(i);
					continue;
				}

				if (weakRef == formatInfo &&
					dataSet.Item3 == isDay &&
					dataSet.Item4 == characterCount)
				{
					value = dataSet.Item2;
				}
			}

			if (value == null)
			{
				// DayNames has seven entries and MonthNames thirteen; the array order is kept in
				// the result.
				string[] days = isDay ? formatInfo.DayNames : formatInfo.MonthNames;
				value = GetAbbreviations(days, characterCount);

				// The format info is held through a WeakReference, so the cache does not keep it
				// alive.
				_cachedAbbreviations.Add(Tuple.Create<WeakReference, string[], bool, int>(new WeakReference(formatInfo), value, isDay, characterCount));
			}

			return value;
		}
		#endregion //GetCachedAbbreviations

        #region GetAbbreviations
        /// <summary>
        /// Splits each name into text elements first, so a base character and its combining marks
        /// are never separated, then takes length elements per name starting at element 0.
        /// </summary>
        internal static string[] GetAbbreviations(string[] strings, int length)
        {
            int[][] positions = new int[strings.Length][];

            int index;
            for (index = 0; index < strings.Length; index++)
                positions[index] = StringInfo.ParseCombiningCharacters(strings[index]);

            string[] abbreviations = new string[strings.Length];

            GetAbbreviations(strings, abbreviations, positions, 0, length);

            return abbreviations;
        }

        /// <summary>
        /// Each pass cuts every name at the current start index. If every later name equals the
        /// first, it runs again one element further in; it returns as soon as any name differs from
        /// the first or has no element at that index. For names "aX" and "aY" with length 1, "a"
        /// and "a" match, so the next pass yields "X" and "Y".
        /// </summary>
        private static void GetAbbreviations(string[] strings, string[] abbreviations, int[][] charPositions, int index, int length)
        {
            int i;

            for (i = 0; i < strings.Length; i++)
                abbreviations[i] = GetAbbreviation(strings[i], index, length, charPositions[i]);

            string first = abbreviations.First();

            // do not go past the length since we wanted what the user asked for
            for (int j = 1; j < strings.Length; j++)
            {
                string cur = abbreviations[j];

                // if the item is null we want to stop since that name has no characters
                // left at this index
                if (cur == null || cur != first)
                    return;
            }

            GetAbbreviations(strings, abbreviations, charPositions, index + 1, length);
        }

        /// <summary>
        /// chars holds the string index where each text element starts. Null means the name has no
        /// element at index; a name of at most length elements is returned whole at any index. For
        /// "Tuesday" with length 2, index 0 gives "Tu" and index 5 gives the tail "ay".
        /// </summary>
        private static string GetAbbreviation(string longDesc, int index, int length, int[] chars)
        {
            int charLen = chars.Length;

            if (index >= chars.Length)
                return null;

            if (charLen <= length)
                return longDesc;

            if (charLen == index + length)
            {
                return longDesc.Substring(chars[index]);
            }

            return longDesc.Substring(chars[index], chars[index + length] - chars[index]);
        }
        #endregion //GetAbbreviations
		#endregion //Private
		#endregion //Methods

		#region FormatSegmentType enum
		private enum FormatSegmentType
		{
			FullDayAbbreviation,
			FullMonthAbbreviation,
			FullThirdOfMonth,
			ShortThirdOfMonth,
			FullQuarter,
			ShortQuarter,
			FullHalfYear,
			ShortHalfYear,
			DayOfYear,
			WeekNumber,
			RelativeSeconds,
			RelativeMinutes,
			RelativeHours,
			RelativeDays,
			RelativeWeeks,
			RelativeThirdsOnMonths,
			RelativeMonths,
			RelativeQuarters,
			RelativeHalfYears,
			RelativeYears,
		}
		#endregion //FormatSegmentType enum

		#region FormatSegmentInfo class

		/// <summary>
		/// Segment is the raw token text, Number its parsed digits, Format the numeric format, and
		/// Flag chooses start over finish for relative tokens.
		/// </summary>
		private class FormatSegmentInfo : IComparable<TimescaleUnitFormatter.FormatSegmentInfo>
		{
			public TimescaleUnitFormatter.FormatSegmentType Type;
			public int? Number;
			public string Segment;
			public int Start;
			public int Length;
			public string Format;
			public bool Flag;

			#region Methods

			/// <summary>
			/// Number stays null when the group is missing or its digits do not fit an int, for
			/// example "{d99999999999}", which then abbreviates to length 1.
			/// </summary>
			internal void InitializeNumber(GroupCollection groups, string groupName)
			{
				Group group = groups[groupName];

				int number;
				if (group != null && group.Success && int.TryParse(group.Value, out number))
				{
					this.Number = number;
				}
			}
			#endregion //Methods

			#region IComparable<FormatSegmentInfo> Members

			/// <summary>
			/// Orders by Start, then longer segments first when two begin at the same place; any
			/// instance sorts after null.
			/// </summary>
			int IComparable<TimescaleUnitFormatter.FormatSegmentInfo>.CompareTo(TimescaleUnitFormatter.FormatSegmentInfo other)
			{
				if (other == null)
					return 1;

				int startDiff = this.Start.CompareTo(other.Start);

				if (startDiff == 0)
					startDiff = other.Length.CompareTo(this.Length);

				return startDiff;
			}

			#endregion
		}
		#endregion //FormatSegmentInfo class
	}

	#endregion //TimescaleUnitFormatter

	#region TimescaleBandPanel
	public class TimescaleBandPanel : Panel
	{
		#region Private Members

		/// <summary>
		/// Maps each band's data to a recycled presenter; the callbacks set and clear the
		/// presenter's BandData.
		/// </summary>
		private RecyclingListWrapper<TimescaleBandData, TimescaleBandPresenter> _items;
		private int _interItemSpacing;
		#endregion //Private Members

		#region Constructor
		public TimescaleBandPanel()
		{
			_items = new RecyclingListWrapper<TimescaleBandData, TimescaleBandPresenter>(null, AttachContainer, DetachContainer);
			// Any change to the item list invalidates measure so containers get attached and sized
			// again.
			_items.CollectionChanged += OnItemsCollectionChanged;
		}
		#endregion //Constructor

		#region Base Class Overrides

		#region ArrangeOverride
		protected override Size ArrangeOverride(Size finalSize)
		{
			// Starting from the final size means the reported size never shrinks below it; Union
			// only grows it when bands extend past it.
			Rect occupiedRect = new Rect(0, 0, finalSize.Width, finalSize.Height);

			Rect itemRect = new Rect(0, 0, finalSize.Width, 0);

			// Items without a container are skipped, so a container only shows once measure has
			// attached it.
			foreach (ISupportRecycling item in _items)
			{
				FrameworkElement container = item.AttachedElement;

				if (container != null)
				{
					// Each band gets the full width and the height it asked for during measure.
					itemRect.Height = container.DesiredSize.Height;

					container.Arrange(itemRect);

					occupiedRect.Union(itemRect);

					// Moves down by the band's height plus the spacing, matching how measure adds
					// up the total.
					itemRect.Y += (itemRect.Height + _interItemSpacing);
				}
			}

			PanelHelper.ArrangeReleasedElements(this);

			return new Size(occupiedRect.Width, occupiedRect.Height);
		}
		#endregion //ArrangeOverride

		#region MeasureOverride
		protected override Size MeasureOverride(Size availableSize)
		{
			Size total = new Size();
			// Infinite height lets each band report its natural height.
			Size canvasAvailable = new Size(availableSize.Width, double.PositiveInfinity);
			int countMeasured = 0;
			foreach (ISupportRecycling item in _items)
			{
				// The spacing goes before every item after the first measured one; with three
				// bands of height 20, none collapsed, and spacing 4, the total is 68.
				if (countMeasured > 0)
					total.Height += _interItemSpacing;

				FrameworkElement container = item.AttachedElement;

				if (container == null)
				{
					// Containers are attached lazily here, which is why arrange expects measure to
					// have run first.
					RecyclingManager.Manager.AttachElement(item, this);
					container = item.AttachedElement;
				}

				// Collapsed containers stay attached but add no width or height.
				if (container.Visibility == Visibility.Collapsed)
					continue;

				countMeasured++;

				container.Measure(canvasAvailable);
				Size desiredSize = container.DesiredSize;
				total.Width = Math.Max(desiredSize.Width, total.Width);
				total.Height += desiredSize.Height;
			}
			return total;
		}
		#endregion //MeasureOverride
		#endregion //Base Class Overrides

		#region Public Methods

		#region InterItemSpacing
		public int InterItemSpacing
		{
			get { return _interItemSpacing; }
			// Setting the spacing invalidates measure because it changes the total height.
			set
			{
				_interItemSpacing = value;
				this.InvalidateMeasure();
			}
		}
		#endregion //InterItemSpacing

		#endregion //Public Methods

		#region Private Methods

		#region ContainerAttached
		private bool AttachContainer(TimescaleBandPresenter presenter, TimescaleBandData data)
		{
			presenter.BandData = data;
			return false;
		}

		private void DetachContainer(TimescaleBandPresenter presenter, TimescaleBandData data)
		{
			// Clearing BandData makes the presenter drop the band before it is reused.
			presenter.BandData = null;
		}

		#endregion //ContainerAttached

		#region InitializeVisibleBands
		internal void InitializeVisibleBands(IList<TimescaleBandData> visibleBands)
		{
			// Hands the visible band list to the recycling wrapper, which drives which containers
			// measure attaches.
			_items.Initialize(visibleBands);
		}
		#endregion //InitializeVisibleBands

		#region OnItemsCollectionChanged
		private void OnItemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			this.InvalidateMeasure();
		}
		#endregion //OnItemsCollectionChanged
		#endregion //Private Methods

		
	}
	#endregion //TimescaleBandPanel
}
