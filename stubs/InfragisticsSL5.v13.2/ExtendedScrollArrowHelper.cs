// Stand-in for Infragistics' shared base library (outside code): lets the arrows of a scroll bar step a scroll info.
using System;
using System.Windows.Automation;
using System.Windows.Controls.Primitives;

namespace Infragistics.Controls.Primitives
{
	/// <summary>
	/// Turns the line and page commands of a scroll bar into scroll steps of a scroll info, handled by the
	/// given callback (which gets the step and the position before it).
	/// </summary>
	public class ExtendedScrollArrowHelper
	{
		private readonly Action<ScrollAmount, double> _action;
		private ScrollBar _scrollBar;

		public ExtendedScrollArrowHelper(Action<ScrollAmount, double> action)
		{
			CoreUtilities.ValidateNotNull(action, "action");
			_action = action;
		}

		public ScrollInfo ScrollInfo { get; set; }

		public ScrollBar ScrollBar
		{
			get { return _scrollBar; }
			set
			{
				if (_scrollBar == value)
					return;

				if (_scrollBar != null)
					_scrollBar.Scroll -= this.OnScroll;

				_scrollBar = value;

				if (_scrollBar != null)
					_scrollBar.Scroll += this.OnScroll;
			}
		}

		private void OnScroll(object sender, ScrollEventArgs e)
		{
			double before = this.ScrollInfo != null ? this.ScrollInfo.Offset : e.NewValue;

			switch (e.ScrollEventType)
			{
				case ScrollEventType.SmallIncrement:
					_action(ScrollAmount.SmallIncrement, before);
					break;
				case ScrollEventType.SmallDecrement:
					_action(ScrollAmount.SmallDecrement, before);
					break;
				case ScrollEventType.LargeIncrement:
					_action(ScrollAmount.LargeIncrement, before);
					break;
				case ScrollEventType.LargeDecrement:
					_action(ScrollAmount.LargeDecrement, before);
					break;
			}
		}
	}
}
