// Stand-in for Infragistics' shared base library (outside code): a range of dates.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Infragistics
{
	/// <summary>A range of time between a start and an end date.</summary>
	public struct DateRange : IEquatable<DateRange>
	{
		private DateTime _start;
		private DateTime _end;

		public DateRange(DateTime date)
			: this(date, date)
		{
		}

		public DateRange(DateTime start, DateTime end)
		{
			_start = start;
			_end = end;
		}

		/// <summary>The range of all representable dates.</summary>
		public static DateRange Infinite
		{
			get { return new DateRange(DateTime.MinValue, DateTime.MaxValue); }
		}

		public DateTime Start
		{
			get { return _start; }
			set { _start = value; }
		}

		public DateTime End
		{
			get { return _end; }
			set { _end = value; }
		}

		/// <summary>True when start and end are the same.</summary>
		public bool IsEmpty
		{
			get { return _start == _end; }
		}

		/// <summary>Swaps start and end when the end comes first.</summary>
		public void Normalize()
		{
			if (_end < _start)
			{
				DateTime temp = _start;
				_start = _end;
				_end = temp;
			}
		}

		/// <summary>True when the date lies in the range, its start and end included.</summary>
		public bool Contains(DateTime date)
		{
			DateRange r = this;
			r.Normalize();
			return r._start <= date && date <= r._end;
		}

		/// <summary>True when the date lies in the range, its end excluded.</summary>
		public bool ContainsExclusive(DateTime date)
		{
			DateRange r = this;
			r.Normalize();
			return r._start <= date && date < r._end;
		}

		public bool Contains(DateRange range)
		{
			DateRange r = this;
			r.Normalize();
			range.Normalize();
			return r._start <= range._start && range._end <= r._end;
		}

		/// <summary>True when the ranges share some time.</summary>
		public bool IntersectsWith(DateRange range)
		{
			DateRange r = this;
			r.Normalize();
			range.Normalize();
			return r._start < range._end && range._start < r._end;
		}

		/// <summary>Reduces this range to its intersection with the other; returns false (leaving it empty) when they don't meet.</summary>
		public bool Intersect(DateRange range)
		{
			this.Normalize();
			range.Normalize();

			DateTime start = _start > range._start ? _start : range._start;
			DateTime end = _end < range._end ? _end : range._end;

			if (end < start)
			{
				_start = _end = start;
				return false;
			}

			_start = start;
			_end = end;
			return true;
		}

		/// <summary>Sorts the ranges and merges those that overlap or touch.</summary>
		public static DateRange[] CombineRanges(IEnumerable<DateRange> ranges)
		{
			List<DateRange> list = new List<DateRange>();

			if (ranges != null)
			{
				foreach (DateRange range in ranges)
				{
					DateRange r = range;
					r.Normalize();
					list.Add(r);
				}
			}

			list.Sort((x, y) => x._start.CompareTo(y._start));

			List<DateRange> result = new List<DateRange>();

			foreach (DateRange r in list)
			{
				if (result.Count > 0 && r._start <= result[result.Count - 1]._end)
				{
					DateRange last = result[result.Count - 1];

					if (r._end > last._end)
						last._end = r._end;

					result[result.Count - 1] = last;
				}
				else
					result.Add(r);
			}

			return result.ToArray();
		}

		public bool Equals(DateRange other)
		{
			return _start == other._start && _end == other._end;
		}

		public override bool Equals(object obj)
		{
			return obj is DateRange && this.Equals((DateRange)obj);
		}

		public override int GetHashCode()
		{
			return _start.GetHashCode() ^ _end.GetHashCode();
		}

		public static bool operator ==(DateRange x, DateRange y)
		{
			return x.Equals(y);
		}

		public static bool operator !=(DateRange x, DateRange y)
		{
			return !x.Equals(y);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.CurrentCulture, "{0} - {1}", _start, _end);
		}
	}
}
