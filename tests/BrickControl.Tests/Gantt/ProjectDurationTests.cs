using System;
using System.Globalization;
using Infragistics.Controls.Schedules;
using Xunit;

namespace BrickControl.Tests.Gantt
{
    public class ProjectDurationTests
    {
        private static readonly CultureInfo Culture = CultureInfo.InvariantCulture;

        private static ProjectDuration Parse(string text)
        {
            ProjectDuration duration;
            Assert.True(ProjectDurationConverter.TryParse(text, Culture, out duration), text);
            return duration;
        }

        [Fact]
        public void LagsParseAsTheyAreTypedAfterALinkType()
        {
            // "3FS+2d": the lag part after the link type, in working days of 8 hours
            ProjectDuration lag = Parse("+2d");
            Assert.Equal(TimeSpan.FromHours(16), lag.Duration);
            Assert.Equal(ProjectDurationFormat.Days, lag.Format);

            Assert.Equal(TimeSpan.FromMinutes(-90), Parse("-1.5h").Duration);
            Assert.Equal(TimeSpan.FromHours(3 * 40), Parse("3 wks").Duration);

            // elapsed units count calendar time
            ProjectDuration elapsed = Parse("2ed");
            Assert.Equal(ProjectDurationFormat.ElapsedDays, elapsed.Format);
            Assert.Equal(TimeSpan.FromHours(48), elapsed.Duration);

            ProjectDuration estimated = Parse("4 days?");
            Assert.True(estimated.IsEstimated);
            Assert.Equal(TimeSpan.FromHours(32), estimated.Duration);
        }

        [Fact]
        public void ABareNumberIsANumberOfDays()
        {
            ProjectDuration duration = Parse("3");

            Assert.Equal(ProjectDurationFormat.Days, duration.Format);
            Assert.Equal(TimeSpan.FromHours(24), duration.Duration);
        }

        [Fact]
        public void TextThatIsNoDurationIsRefused()
        {
            ProjectDuration duration;

            Assert.False(ProjectDurationConverter.TryParse("3 parsecs", Culture, out duration));
            Assert.False(ProjectDurationConverter.TryParse("soon", Culture, out duration));
            Assert.False(ProjectDurationConverter.TryParse("  ", Culture, out duration));
            Assert.Throws<FormatException>(() => new ProjectDurationConverter().ConvertFrom(null, Culture, "abc"));
        }

        [Fact]
        public void DurationsAreWrittenInTheirUnitAndReadBack()
        {
            Assert.Equal("1 day", ProjectDurationConverter.ToString(Parse("1d"), null, Culture));
            Assert.Equal("3 days", ProjectDurationConverter.ToString(Parse("3d"), null, Culture));
            Assert.Equal("2.5 hrs?", ProjectDurationConverter.ToString(Parse("2.5h?"), null, Culture));
            Assert.Equal("2 edays", ProjectDurationConverter.ToString(Parse("2ed"), null, Culture));
            Assert.Equal("1 wk", ProjectDurationConverter.ToString(Parse("1w"), null, Culture));

            foreach (string text in new[] { "3 days", "2 edays", "1 wk", "2.5 hrs?" })
                Assert.Equal(text, ProjectDurationConverter.ToString(Parse(text), null, Culture));
        }

        [Fact]
        public void AManualDurationKeepsTextThatIsNoDuration()
        {
            ManualProjectDuration value = ManualProjectDurationConverter.FromString("2d", Culture);
            Assert.Equal(ManualValueType.Value, value.Type);
            Assert.Equal(TimeSpan.FromHours(16), value.Duration);

            ManualProjectDuration text = ManualProjectDurationConverter.FromString("to be agreed", Culture);
            Assert.Equal(ManualValueType.Text, text.Type);
            Assert.Equal("to be agreed", ManualProjectDurationConverter.ToString(text, null, Culture));

            Assert.Equal(ManualValueType.Null, ManualProjectDurationConverter.FromString("", Culture).Type);
        }

        [Fact]
        public void APlanningDurationIsSavedAsTypedInACommaDecimalCulture()
        {
            // the planning screens save a task's duration (and a link's lag) by reading the number of its text
            // with the invariant culture (PlanificacionEditViewModel, PlanificacionNuevaVersionViewModel)
            CultureInfo previous = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("es-ES");
            try
            {
                string text = ProjectDuration.FromFormatUnits(2.5, ProjectDurationFormat.Days).ToString();

                Assert.Equal(2.5m, decimal.Parse(text.Split(' ')[0], CultureInfo.InvariantCulture.NumberFormat));
            }
            finally
            {
                CultureInfo.CurrentCulture = previous;
            }
        }
    }
}
