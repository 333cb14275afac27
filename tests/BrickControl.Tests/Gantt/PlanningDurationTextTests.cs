using System.Globalization;
using Infragistics.Controls.Schedules;
using Xunit;

namespace BrickControl.Tests.Gantt
{
    public class PlanningDurationTextTests
    {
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
