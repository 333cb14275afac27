// Stand-in for Infragistics' shared base library (outside code): keeps a scroll bar and a scroll info in step.
using System;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Infragistics.Controls.Primitives
{
	/// <summary>Shows a <see cref="ScrollInfo"/> in a scroll bar and moves the scroll info when the bar is moved.</summary>
	public class ScrollBarInfoMediator
	{
		private readonly ScrollInfo _scrollInfo;
		private ScrollBar _scrollBar;
		private bool _syncing;

		public ScrollBarInfoMediator(ScrollInfo scrollInfo)
		{
			CoreUtilities.ValidateNotNull(scrollInfo, "scrollInfo");
			_scrollInfo = scrollInfo;
			_scrollInfo.ScrollInfoChanged += (s, e) => this.SyncScrollBar();
		}

		/// <summary>Called after the scroll bar was updated, so that its owner can show or hide it.</summary>
		public Action ScrollBarVisibilityAction { get; set; }

		public ScrollInfo ScrollInfo
		{
			get { return _scrollInfo; }
		}

		public ScrollBar ScrollBar
		{
			get { return _scrollBar; }
			set
			{
				if (_scrollBar == value)
					return;

				if (_scrollBar != null)
					_scrollBar.ValueChanged -= this.OnScrollBarValueChanged;

				_scrollBar = value;

				if (_scrollBar != null)
				{
					_scrollBar.ValueChanged += this.OnScrollBarValueChanged;
					this.SyncScrollBar();
				}
			}
		}

		private void SyncScrollBar()
		{
			if (_scrollBar != null)
			{
				_syncing = true;

				try
				{
					_scrollBar.Minimum = _scrollInfo.Minimum;
					_scrollBar.Maximum = _scrollInfo.Maximum;
					_scrollBar.ViewportSize = _scrollInfo.Viewport;
					_scrollBar.SmallChange = _scrollInfo.SmallChange;
					_scrollBar.LargeChange = _scrollInfo.LargeChange;
					_scrollBar.Value = _scrollInfo.Offset;
				}
				finally
				{
					_syncing = false;
				}
			}

			if (this.ScrollBarVisibilityAction != null)
				this.ScrollBarVisibilityAction();
		}

		private void OnScrollBarValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			if (!_syncing)
				_scrollInfo.Offset = e.NewValue;
		}
	}
}
