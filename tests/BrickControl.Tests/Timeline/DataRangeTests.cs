using Infragistics.Controls.Timelines;
using Xunit;

namespace BrickControl.Tests.Timeline
{
    public class DataRangeTests
    {
        [Fact]
        public void RangesOfTwoSeriesJoinIntoTheirSpan()
        {
            DataRange joined = new DataRange(10, 20).Add(new DataRange(5, 15));

            Assert.Equal(5, joined.Minimum);
            Assert.Equal(20, joined.Maximum);
            Assert.True(joined.HasData);
        }

        [Fact]
        public void RangeWithoutDataTakesNoPartInAJoin()
        {
            DataRange data = new DataRange(3, 4);

            Assert.Equal(data, new DataRange().Add(data));
            Assert.Equal(data, data.Add(new DataRange()));
            Assert.False(new DataRange().Add(new DataRange()).HasData);
        }

        [Fact]
        public void RangeOfNoVisibleSeriesIsEmpty()
        {
            // the series collection starts from MaxValue/MinValue and keeps them when no visible series holds data
            Assert.True(new DataRange(double.MaxValue, double.MinValue).IsEmpty);
            Assert.True(new DataRange(double.MinValue, 7).IsEmpty);
            Assert.True(new DataRange(7, double.MaxValue).IsEmpty);
            Assert.False(new DataRange(-7, 7).IsEmpty);
        }

        [Fact]
        public void RangesIntersectWhenTheyOverlapTouchOrNest()
        {
            DataRange range = new DataRange(10, 20);

            Assert.True(range.IntersectsWith(new DataRange(15, 25)));
            Assert.True(range.IntersectsWith(new DataRange(0, 10)));
            Assert.True(range.IntersectsWith(new DataRange(12, 13)));
            Assert.True(new DataRange(12, 13).IntersectsWith(range));
            Assert.False(range.IntersectsWith(new DataRange(21, 30)));
            Assert.False(range.IntersectsWith(new DataRange()));
        }

        [Fact]
        public void RangeContainsItsBoundsAndWhatLiesBetween()
        {
            DataRange range = new DataRange(10, 20);

            Assert.True(range.Contains(10));
            Assert.True(range.Contains(20));
            Assert.False(range.Contains(20.5));
            Assert.True(range.Contains(new DataRange(10, 20)));
            Assert.False(range.Contains(new DataRange(9, 15)));
        }

        [Fact]
        public void RangesAreEqualByBoundsAndAllRangesWithoutDataAreEqual()
        {
            Assert.True(new DataRange(1, 2) == new DataRange(1, 2));
            Assert.True(new DataRange(1, 2) != new DataRange(1, 3));
            Assert.True(new DataRange() == new DataRange());
            Assert.False(new DataRange(0, 0) == new DataRange());
            Assert.Equal(new DataRange(1, 2).GetHashCode(), new DataRange(1, 2).GetHashCode());
        }
    }
}
