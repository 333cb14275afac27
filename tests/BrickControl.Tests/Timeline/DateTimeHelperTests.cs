using System;
using Infragistics.Controls.Timelines;
using Xunit;

namespace BrickControl.Tests.Timeline
{
    public class DateTimeHelperTests
    {
        [Fact]
        public void DatesTravelOnTheAxisAsTicksAndBack()
        {
            DateTime date = new DateTime(2026, 3, 15, 10, 30, 0);

            double value = DateTimeHelper.ToDouble(date);

            Assert.Equal(date.Ticks, value);
            Assert.Equal(date, DateTimeHelper.FromDouble(value));
            Assert.True(DateTimeHelper.ToDouble(date.AddDays(1)) > value);
        }

        [Fact]
        public void ValuesBeforeTheFirstDateBecomeTheFirstDate()
        {
            // an axis padded below its first date asks for negative values
            Assert.Equal(DateTime.MinValue, DateTimeHelper.FromDouble(-TimeSpan.TicksPerDay));
        }
    }
}
