using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// Structure representing a range of values.
	/// </summary>
    public struct DataRange
    {
        private double _maximum;
        private double _minimum;
        /// <summary>
        /// default(DataRange) leaves this false, and the constructor always sets it true.
        /// </summary>
        private bool _hasData;

		/// <summary>
		/// Gets a value indicating if the <b>DataRange</b> holds any values.
		/// </summary>
        public bool HasData
        {
            get { return this._hasData; }
        }

		/// <summary>
		/// Gets the maximum value contained in the <b>DataRange</b>.
		/// </summary>
        public double Maximum
        {
            get { return this._maximum; }
        }

		/// <summary>
		/// Gets the minimum value contained in the <b>DataRange</b>.
		/// </summary>
        public double Minimum
        {
            get { return this._minimum; }
        }

		/// <summary>
		/// Initializes a new DataRange structure from given values.
		/// </summary>
		/// <param name="minimum">The minimum vlue of the range.</param>
		/// <param name="maximum">The maximum value of the range.</param>
        public DataRange(double minimum, double maximum)
        {
            this._minimum = minimum;
            this._maximum = maximum;
            // The bounds are stored as given, with no check that minimum is at most maximum.
            this._hasData = true;
        }

		/// <summary>
		/// Gets a value indicating if the range is empty.
		/// </summary>
        public bool IsEmpty
        {
            get
            {
                // A bound at either double extreme counts as empty. This is separate from HasData,
                // so default(DataRange) with bounds 0 and 0 is not empty.
                if (Minimum == double.MaxValue ||
                    Maximum == double.MinValue ||
                    Minimum == double.MinValue ||
                    Maximum == double.MaxValue)
                {
                    return true;
                }
                return false;
            }
        }

		/// <summary>
		/// Determines equality of two ranges.
		/// </summary>
        public static bool operator ==(DataRange leftRange, DataRange rightRange)
        {
            if (leftRange.HasData != rightRange.HasData)
            {
                return false;
            }

            // Both ranges without data compare equal whatever bounds they hold. Equals treats NaN
            // as equal to NaN, which the == operator on double would not.
            return !leftRange.HasData || (leftRange.Minimum.Equals(rightRange.Minimum) && leftRange.Maximum.Equals(rightRange.Maximum));
        }

		/// <summary>
		/// Determines inequality of two ranges.
		/// </summary>
		public static bool operator !=(DataRange leftRange, DataRange rightRange)
        {
            return !(leftRange == rightRange);
        }

		/// <summary>
		/// Adds a range of values to this range of values.
		/// </summary>
		/// <param name="range">The range of values to add.</param>
        public DataRange Add(DataRange range)
        {
            // A range without data acts as the identity, so merging keeps the other operand
            // unchanged.
            if (!this.HasData)
            {
                return range;
            }
            if (!range.HasData)
            {
                return this;
            }
            // Merging takes the outer bounds, e.g. [2,4] added to [1,3] gives [1,4].
            double minimum = this.Minimum < range.Minimum ? this.Minimum : range.Minimum;
            double maximum = this.Maximum > range.Maximum ? this.Maximum : range.Maximum;
            return new DataRange(minimum, maximum);
        }

		/// <summary>
		/// Determines equality of <b>DataRange</b> with the given <b>range</b>.
		/// </summary>
		/// <param name="range">The range to compare with.</param>
        public bool Equals(DataRange range)
        {
            return this == range;
        }

		/// <summary>
		/// Determines equality of <b>DataRange</b> with the given <b>obj</b>.
		/// </summary>
		/// <param name="obj">The object to compare with.</param>
        public override bool Equals(object obj)
        {
            DataRange dataRange = (DataRange)obj;
            return this == dataRange;
        }

		/// <summary>
		/// Determines if a given value is contained in the range.
		/// </summary>
		/// <param name="value">The value to evaluate.</param>
        public bool Contains(double value)
        {
            // Both bounds are inclusive. HasData is not consulted, so default(DataRange) contains
            // 0.
            return this.Minimum <= value && value <= this.Maximum;
        }

		/// <summary>
		/// Determines if a given range is contained in the range.
		/// </summary>
		/// <param name="range">The range to evaluate.</param>
        public bool Contains(DataRange range)
        {
            return this.Minimum <= range.Minimum && range.Maximum <= this.Maximum;
        }

		/// <summary>
		/// Determines if a given range intersect with the range.
		/// </summary>
		/// <param name="range">The range to evaluate.</param>
        public bool IntersectsWith(DataRange range)
        {
            // A range without data intersects nothing, not even another range without data.
            if (!this.HasData || !range.HasData)
            {
                return false;
            }

            Func<DataRange, DataRange, bool> rangesIntersect = delegate(DataRange leftRange, DataRange rightRange)
            {
                // True when either minimum lies within the other range. Touching ends count, so
                // [0,5] and [5,9] intersect.
                return (rightRange.Minimum <= leftRange.Maximum && rightRange.Minimum >= leftRange.Minimum) ||
                    (leftRange.Minimum <= rightRange.Maximum && leftRange.Minimum >= rightRange.Minimum);
            };
            return rangesIntersect(this, range) || rangesIntersect(range, this);
        }

		/// <summary>
		/// Returns a hash code of the <b>DataRange</b>.
		/// </summary>
        public override int GetHashCode()
        {
            if (!this.HasData)
            {
                // Every range without data hashes to 0, which matches the operator treating all
                // such ranges as equal.
                return 0;
            }

            int hashCode = 1400170593;
            hashCode = -1521134295 * hashCode + EqualityComparer<double>.Default.GetHashCode(this.Minimum);
            hashCode = -1521134295 * hashCode + EqualityComparer<double>.Default.GetHashCode(this.Maximum);
            return hashCode;
        }
    }
}
