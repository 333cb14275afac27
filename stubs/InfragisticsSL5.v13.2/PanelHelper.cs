// Stand-in for Infragistics' shared base library (outside code).
using System.Windows;
using System.Windows.Controls;

namespace Infragistics
{
	/// <summary>Layout helpers for panels that recycle their children.</summary>
	public static class PanelHelper
	{
		private static readonly Rect OutOfView = new Rect(-10000, -10000, 0, 0);

		/// <summary>Arranges the element where it cannot be seen.</summary>
		public static void ArrangeOutOfView(UIElement element)
		{
			if (element != null)
				element.Arrange(OutOfView);
		}

		/// <summary>Arranges the released (recyclable) children of the panel out of view.</summary>
		public static void ArrangeReleasedElements(Panel panel)
		{
			if (panel == null)
				return;

			foreach (FrameworkElement element in RecyclingManager.Manager.GetAvailableElements(panel))
			{
				if (panel.Children.Contains(element))
					ArrangeOutOfView(element);
			}
		}
	}
}
