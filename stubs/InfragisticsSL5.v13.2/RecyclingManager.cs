// Stand-in for Infragistics' shared base library (outside code): reuses the elements of a panel's items.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics
{
	/// <summary>
	/// Attaches elements to the items of a panel, reusing the elements released by other items of the same
	/// panel. Released elements stay children of the panel (arranged out of view) until reused.
	/// </summary>
	public class RecyclingManager
	{
		private static readonly RecyclingManager _manager = new RecyclingManager();
		private readonly ConditionalWeakTable<Panel, List<FrameworkElement>> _available = new ConditionalWeakTable<Panel, List<FrameworkElement>>();

		public static RecyclingManager Manager
		{
			get { return _manager; }
		}

		/// <summary>The released elements of the panel, waiting to be reused.</summary>
		public IList<FrameworkElement> GetAvailableElements(Panel panel)
		{
			return _available.GetOrCreateValue(panel);
		}

		/// <summary>Gives the item an element: a released one of the right type, or a new one added to the panel.</summary>
		public void AttachElement(ISupportRecycling item, Panel panel)
		{
			if (item == null || panel == null || item.AttachedElement != null)
				return;

			var available = _available.GetOrCreateValue(panel);
			FrameworkElement element = available.FirstOrDefault(e => e.GetType() == item.RecyclingElementType);

			if (element != null)
				available.Remove(element);
			else
			{
				element = item.CreateInstanceOfRecyclingElement();

				if (element == null)
					return;

				panel.Children.Add(element);
			}

			item.AttachedElement = element;
			item.OnElementAttached(element);
		}

		/// <summary>Takes the element back from the item (unless the item keeps it) to be reused.</summary>
		public bool ReleaseElement(ISupportRecycling item, Panel panel)
		{
			if (item == null || panel == null)
				return false;

			FrameworkElement element = item.AttachedElement;

			if (element == null)
				return true;

			if (!item.OnElementReleasing(element))
				return false;

			item.AttachedElement = null;

			var available = _available.GetOrCreateValue(panel);

			if (!available.Contains(element))
				available.Add(element);

			item.OnElementReleased(element);
			return true;
		}

		/// <summary>Makes all children of the panel available for reuse.</summary>
		public void ReleaseAll(Panel panel)
		{
			if (panel == null)
				return;

			var available = _available.GetOrCreateValue(panel);

			foreach (UIElement child in panel.Children)
			{
				FrameworkElement fe = child as FrameworkElement;

				if (fe != null && !available.Contains(fe))
					available.Add(fe);
			}
		}
	}
}
