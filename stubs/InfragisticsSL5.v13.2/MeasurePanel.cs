// Stand-in for Infragistics' shared base library (outside code).
using System;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Primitives
{
	/// <summary>
	/// A hidden panel used to measure template items: its children are measured with unlimited space and
	/// take no room. The <see cref="MeasureHelper"/> that owns it reads the measured sizes.
	/// </summary>
	public class MeasurePanel : Panel
	{
		internal MeasureHelper Helper { get; set; }

		protected override Size MeasureOverride(Size availableSize)
		{
			Size infinite = new Size(double.PositiveInfinity, double.PositiveInfinity);

			foreach (UIElement child in this.Children)
				child.Measure(infinite);

			if (this.Helper != null)
				this.Helper.OnMeasured();

			return new Size();
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			foreach (UIElement child in this.Children)
				PanelHelper.ArrangeOutOfView(child);

			return finalSize;
		}
	}
}
