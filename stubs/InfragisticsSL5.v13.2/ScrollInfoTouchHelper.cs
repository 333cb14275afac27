// Stand-in for Infragistics' shared base library (outside code): touch scrolling of a scroll area.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Infragistics.Controls.Primitives
{
	/// <summary>
	/// Scrolls a scroll area by touch drags: the horizontal position through the given scroll info, the
	/// vertical one through <see cref="VerticalValue"/>. While a touch is in progress the mouse actions of
	/// the area are queued and played back as a click or dropped as a scroll once the touch ends.
	/// </summary>
	public class ScrollInfoTouchHelper : ISupportScrollHelper
	{
		private readonly Tuple<ScrollInfo, ScrollType, Func<double>> _horizontal;
		private readonly Tuple<ScrollInfo, ScrollType, Func<double>> _vertical;
		private readonly Func<FrameworkElement, Point, UIElement, TouchScrollMode> _getScrollMode;
		private readonly List<Action<ScrollInfoTouchAction>> _pending = new List<Action<ScrollInfoTouchAction>>();
		private FrameworkElement _scrollAreaElement;
		private bool _isEnabled;
		private Point? _touchStart;
		private Point _lastTouch;
		private bool _moved;

		public ScrollInfoTouchHelper(Tuple<ScrollInfo, ScrollType, Func<double>> horizontalScrollInfo,
			Tuple<ScrollInfo, ScrollType, Func<double>> verticalScrollInfo,
			Func<FrameworkElement, Point, UIElement, TouchScrollMode> getScrollModeFromPointCallback = null)
		{
			_horizontal = horizontalScrollInfo;
			_vertical = verticalScrollInfo;
			_getScrollMode = getScrollModeFromPointCallback;
		}

		public bool IsEnabled
		{
			get { return _isEnabled; }
			set { _isEnabled = value; }
		}

		/// <summary>True while a touch is down: mouse actions are deferred until it is known whether it is a click.</summary>
		public bool ShouldDeferMouseActions
		{
			get { return _isEnabled && _touchStart != null; }
		}

		public FrameworkElement ScrollAreaElement
		{
			get { return _scrollAreaElement; }
			set
			{
				if (_scrollAreaElement == value)
					return;

				if (_scrollAreaElement != null)
				{
					_scrollAreaElement.TouchDown -= this.OnTouchDown;
					_scrollAreaElement.TouchMove -= this.OnTouchMove;
					_scrollAreaElement.TouchUp -= this.OnTouchUp;
				}

				_scrollAreaElement = value;

				if (_scrollAreaElement != null)
				{
					_scrollAreaElement.TouchDown += this.OnTouchDown;
					_scrollAreaElement.TouchMove += this.OnTouchMove;
					_scrollAreaElement.TouchUp += this.OnTouchUp;
				}
			}
		}

		public static void InitializeTouchScrollAreaHelper(ScrollInfoTouchHelper helper, FrameworkElement scrollAreaElement, bool isEnabled)
		{
			if (helper == null)
				return;

			helper.ScrollAreaElement = scrollAreaElement;
			helper.IsEnabled = isEnabled;
		}

		/// <summary>Queues a mouse action until the touch is resolved (runs it at once when no touch is down).</summary>
		public void EnqueuePendingAction(Action<ScrollInfoTouchAction> action)
		{
			if (action == null)
				return;

			if (this.ShouldDeferMouseActions)
				_pending.Add(action);
			else
				action(ScrollInfoTouchAction.Click);
		}

		public virtual double GetFirstItemHeight()
		{
			return 0;
		}

		public virtual double VerticalMax
		{
			get { return _vertical != null ? _vertical.Item1.Maximum : 0; }
		}

		public virtual double VerticalValue
		{
			get { return _vertical != null ? _vertical.Item1.Offset : 0; }
			set
			{
				if (_vertical != null)
					_vertical.Item1.Offset = value;
			}
		}

		public virtual ScrollType VerticalScrollType
		{
			get { return _vertical != null ? _vertical.Item2 : ScrollType.Pixel; }
		}

		private TouchScrollMode GetMode(Point point, UIElement over)
		{
			return _getScrollMode != null ? _getScrollMode(_scrollAreaElement, point, over) : TouchScrollMode.Both;
		}

		private void OnTouchDown(object sender, TouchEventArgs e)
		{
			if (!_isEnabled)
				return;

			Point p = e.GetTouchPoint(_scrollAreaElement).Position;

			if (this.GetMode(p, e.OriginalSource as UIElement) == TouchScrollMode.None)
				return;

			_touchStart = _lastTouch = p;
			_moved = false;
		}

		private void OnTouchMove(object sender, TouchEventArgs e)
		{
			if (_touchStart == null)
				return;

			Point p = e.GetTouchPoint(_scrollAreaElement).Position;
			Vector delta = _lastTouch - p;
			_lastTouch = p;

			if (!_moved && (p - _touchStart.Value).Length < 4)
				return;

			_moved = true;

			if (_horizontal != null)
				_horizontal.Item1.Offset += delta.X;

			double rowHeight = this.GetFirstItemHeight();

			if (this.VerticalScrollType == ScrollType.Item && rowHeight > 0)
				this.VerticalValue = Math.Max(0, Math.Min(this.VerticalMax, this.VerticalValue + delta.Y / rowHeight));
			else
				this.VerticalValue = Math.Max(0, Math.Min(this.VerticalMax, this.VerticalValue + delta.Y));
		}

		private void OnTouchUp(object sender, TouchEventArgs e)
		{
			if (_touchStart == null)
				return;

			_touchStart = null;
			ScrollInfoTouchAction action = _moved ? ScrollInfoTouchAction.Scroll : ScrollInfoTouchAction.Click;
			var pending = _pending.ToArray();
			_pending.Clear();

			foreach (var item in pending)
				item(action);
		}
	}
}
