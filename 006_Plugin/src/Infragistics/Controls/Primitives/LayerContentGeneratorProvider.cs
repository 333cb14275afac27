/*
 * A provider builds the layer content generator for a given presenter. The Gantt provider accepts
 * only a GanttTimescaleArea and creates a task-row generator for the predefined Bars layer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics;
using Infragistics.Controls.Primitives;
using Infragistics.Controls.Schedules.Primitives;

namespace Infragistics.Controls.Primitives
{
	internal abstract class LayerContentGeneratorProvider<TControl> where TControl : class
	{
		/// <summary>
		/// Called when a new <see cref="LayerContentGenerator"/> is created.
		/// </summary>
		/// <param name="presenter">The presenter that will host the panel.</param>
		public abstract LayerContentGenerator<TControl> CreateContentGenerator(TControl presenter);
	}
}
namespace Infragistics.Controls.Schedules.Primitives
{
	internal class GanttRowTaskGeneratorProvider : LayerContentGeneratorProvider<TimescaleAreaBase>
	{
		public override LayerContentGenerator<TimescaleAreaBase> CreateContentGenerator(TimescaleAreaBase presenter)
		{
			var gantt = presenter as GanttTimescaleArea;



			// Any other presenter type, or null, raises NotSupportedException instead of returning
			// a generator.
			if (null == gantt)
			{
				throw new NotSupportedException(string.Format("The generator is only supported for a '{0}'.", typeof(GanttTimescaleArea).Name));
			}

			return new GanttRowTaskGenerator(gantt, PredefinedTimescaleLayers.Bars);

		}
	}
}
