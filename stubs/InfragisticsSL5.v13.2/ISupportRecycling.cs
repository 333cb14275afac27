// Stand-in for Infragistics' shared base library (outside code).
using System;
using System.Windows;

namespace Infragistics
{
	/// <summary>An item shown by a recycled element: the recycling manager attaches and releases its element.</summary>
	public interface ISupportRecycling
	{
		/// <summary>The element showing the item while attached, else null.</summary>
		FrameworkElement AttachedElement { get; set; }

		/// <summary>The type of element that can show the item (an element of this type can be reused).</summary>
		Type RecyclingElementType { get; }

		/// <summary>Whether the attached element needs to be measured again.</summary>
		bool IsDirty { get; set; }

		FrameworkElement CreateInstanceOfRecyclingElement();

		void OnElementAttached(FrameworkElement element);

		/// <summary>Returns false to keep the element (it is then not released).</summary>
		bool OnElementReleasing(FrameworkElement element);

		void OnElementReleased(FrameworkElement element);
	}
}
