// Stand-in for Infragistics' shared base library (outside code): exposes a scroll bar as a scroll info.
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Infragistics.Controls.Primitives
{
	/// <summary>Keeps a <see cref="ScrollInfo"/> in step with a scroll bar driven by someone else (and moves the bar when the info is moved).</summary>
	public class ScrollBarToScrollInfoManager
	{
		private readonly ScrollInfo _scrollInfo = new ScrollInfo();
		private ScrollBar _scrollBar;
		private bool _syncing;

		public ScrollBarToScrollInfoManager()
		{
			_scrollInfo.ScrollInfoChanged += (s, e) =>
			{
				if (!_syncing && _scrollBar != null)
					_scrollBar.Value = _scrollInfo.Offset;
			};
		}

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
				{
					_scrollBar.ValueChanged -= this.OnScrollBarChanged;
					_scrollBar.SizeChanged -= this.OnScrollBarSizeChanged;
				}

				_scrollBar = value;

				if (_scrollBar != null)
				{
					_scrollBar.ValueChanged += this.OnScrollBarChanged;
					_scrollBar.SizeChanged += this.OnScrollBarSizeChanged;
					this.SyncFromScrollBar();
				}
			}
		}

		private void OnScrollBarChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			this.SyncFromScrollBar();
		}

		private void OnScrollBarSizeChanged(object sender, SizeChangedEventArgs e)
		{
			this.SyncFromScrollBar();
		}

		private void SyncFromScrollBar()
		{
			_syncing = true;

			try
			{
				_scrollInfo.Initialize(_scrollBar.Minimum, _scrollBar.Maximum, _scrollBar.ViewportSize, _scrollBar.Value);
				_scrollInfo.SmallChange = _scrollBar.SmallChange;
				_scrollInfo.LargeChange = _scrollBar.LargeChange;
			}
			finally
			{
				_syncing = false;
			}
		}
	}
}
