// Stand-in for Infragistics' XamGrid (outside code).
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Controls.Grids
{
	internal static class PresentationUtilitiesHelper
	{
		/// <summary>The nearest ancestor (or the element itself) of type T, not going above stopAt.</summary>
		internal static T GetAncestor<T>(DependencyObject d, DependencyObject stopAt) where T : DependencyObject
		{
			while (d != null && d != stopAt)
			{
				T typed = d as T;

				if (typed != null)
					return typed;

				d = d is Visual ? VisualTreeHelper.GetParent(d) ?? LogicalTreeHelper.GetParent(d) : LogicalTreeHelper.GetParent(d);
			}

			return null;
		}
	}
}
