using Infragistics.Controls.Primitives;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Creates the generator of a timescale area's non-working time layer (the area says which).
	/// </summary>
	internal class NonWorkingTimeGeneratorProvider : LayerContentGeneratorProvider<TimescaleAreaBase>
	{
		public override LayerContentGenerator<TimescaleAreaBase> CreateContentGenerator(TimescaleAreaBase presenter)
		{
			return presenter.CreateNonWorkingTimeGenerator();
		}
	}
}
