using Infragistics.Controls.Timelines;
using Xunit;

namespace BrickControl.Tests.Timeline
{
    public class DataRangeTests
    {
        [Fact]
        public void RangeOfNoVisibleSeriesIsEmpty()
        {
            // the series collection starts from MaxValue/MinValue and keeps them when no visible series holds data
            Assert.True(new DataRange(double.MaxValue, double.MinValue).IsEmpty);
            Assert.True(new DataRange(double.MinValue, 7).IsEmpty);
            Assert.True(new DataRange(7, double.MaxValue).IsEmpty);
            Assert.False(new DataRange(-7, 7).IsEmpty);
        }
    }
}
