// Stand-in for Infragistics' shared base library (outside code): UI automation scrolling over scroll infos.
using System;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using Infragistics.Controls.Primitives;

namespace Infragistics.AutomationPeers
{
	/// <summary>Implements the UI automation scroll pattern over a horizontal and a vertical scroll info.</summary>
	public class ScrollInfoAutomationProvider : IScrollProvider
	{
		private readonly AutomationPeer _peer;
		private readonly ScrollInfo _horizontal;
		private readonly ScrollInfo _vertical;

		public ScrollInfoAutomationProvider(AutomationPeer peer, ScrollInfo horizontal, ScrollInfo vertical)
		{
			_peer = peer;
			_horizontal = horizontal;
			_vertical = vertical;
		}

		/// <summary>Called before the provider is handed out; the values are read live so there is nothing to cache.</summary>
		public void UpdateAutomationInfo()
		{
		}

		private static double Percent(ScrollInfo info)
		{
			if (info == null || info.Maximum <= info.Minimum)
				return ScrollPatternIdentifiers.NoScroll;

			return (info.Offset - info.Minimum) * 100 / (info.Maximum - info.Minimum);
		}

		private static double ViewSize(ScrollInfo info)
		{
			if (info == null)
				return 100;

			double total = info.Maximum - info.Minimum + info.Viewport;
			return total <= 0 ? 100 : Math.Min(100, info.Viewport * 100 / total);
		}

		public double HorizontalScrollPercent { get { return Percent(_horizontal); } }

		public double VerticalScrollPercent { get { return Percent(_vertical); } }

		public double HorizontalViewSize { get { return ViewSize(_horizontal); } }

		public double VerticalViewSize { get { return ViewSize(_vertical); } }

		public bool HorizontallyScrollable { get { return _horizontal != null && _horizontal.Maximum > _horizontal.Minimum; } }

		public bool VerticallyScrollable { get { return _vertical != null && _vertical.Maximum > _vertical.Minimum; } }

		public void Scroll(ScrollAmount horizontalAmount, ScrollAmount verticalAmount)
		{
			if (_horizontal != null && horizontalAmount != ScrollAmount.NoAmount)
				_horizontal.Scroll(horizontalAmount);

			if (_vertical != null && verticalAmount != ScrollAmount.NoAmount)
				_vertical.Scroll(verticalAmount);
		}

		public void SetScrollPercent(double horizontalPercent, double verticalPercent)
		{
			if (_horizontal != null && horizontalPercent != ScrollPatternIdentifiers.NoScroll)
				_horizontal.Offset = _horizontal.Minimum + (_horizontal.Maximum - _horizontal.Minimum) * horizontalPercent / 100;

			if (_vertical != null && verticalPercent != ScrollPatternIdentifiers.NoScroll)
				_vertical.Offset = _vertical.Minimum + (_vertical.Maximum - _vertical.Minimum) * verticalPercent / 100;
		}
	}
}
