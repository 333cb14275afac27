using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Infragistics.Controls.Primitives
{
	/// <summary>
	/// Shows an element (e.g. the tool tip of a task bar drag) in a popup next to the mouse, outside an area it must not cover (the exclusion rect).
	/// </summary>
	internal class InfoTipHelper : IDisposable
	{
		private Popup _popup;
		private readonly FrameworkElement _owner;
		private readonly Rect _exclusionRect;
		private readonly Point _mousePoint;
		private readonly InfoTipPlacement _placement;

		/// <param name="content">The element shown.</param>
		/// <param name="owner">The element the rect and point are given in.</param>
		/// <param name="rootPanel">The panel the tip shows over (WPF popups get their own window, so the tip is not added to it).</param>
		/// <param name="exclusionRect">The area the tip must not cover (empty: none).</param>
		/// <param name="mousePoint">The mouse position.</param>
		/// <param name="placement">Where the tip goes.</param>
		internal InfoTipHelper(FrameworkElement content, FrameworkElement owner, Panel rootPanel, Rect exclusionRect, Point mousePoint, InfoTipPlacement placement)
		{
			CoreUtilities.ValidateNotNull(content, "content");
			CoreUtilities.ValidateNotNull(owner, "owner");

			_owner = owner;
			_exclusionRect = exclusionRect;
			_mousePoint = mousePoint;
			_placement = placement;
			_popup = new Popup { Child = content, PlacementTarget = owner, Placement = PlacementMode.Relative, AllowsTransparency = true, IsHitTestVisible = false };
		}

		/// <summary>
		/// Opens the tip.
		/// </summary>
		internal void Show()
		{
			if (_popup == null)
				return;

			FrameworkElement content = (FrameworkElement)_popup.Child;
			content.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
			Size size = content.DesiredSize;

			double x, y;

			if (_placement == InfoTipPlacement.AboveExclusionAndLeftOfMouse)
			{
				// above the area, its right edge at the mouse
				x = _mousePoint.X - size.Width;
				y = (_exclusionRect.IsEmpty ? _mousePoint.Y : _exclusionRect.Top) - size.Height;
			}
			else
			{
				// left of the mouse (outside the area when there is room), its bottom at the mouse
				x = (_exclusionRect.IsEmpty ? _mousePoint.X : Math.Min(_mousePoint.X, _exclusionRect.Left)) - size.Width;
				y = _mousePoint.Y - size.Height;
			}

			_popup.HorizontalOffset = Math.Max(0, x);
			_popup.VerticalOffset = Math.Max(0, y);
			_popup.IsOpen = true;
		}

		/// <summary>
		/// Closes the tip.
		/// </summary>
		public void Dispose()
		{
			if (_popup == null)
				return;

			_popup.IsOpen = false;
			_popup.Child = null;
			_popup = null;
		}
	}
}
