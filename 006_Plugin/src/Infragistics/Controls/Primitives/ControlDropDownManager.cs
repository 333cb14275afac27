using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Infragistics.Controls.Primitives
{
	/// <summary>
	/// Opens and closes the drop down (popup) of a control and keeps it below the control; tells the control when the popup opened or closed.
	/// </summary>
	internal class ControlDropDownManager : IDisposable
	{
		private Control _owner;
		private Popup _popup;
		private ToggleButton _toggleButton;
		private Action _opened;
		private Action _closed;

		internal ControlDropDownManager(Control owner, Popup popup, ToggleButton toggleButton, Action opened, Action closed)
		{
			CoreUtilities.ValidateNotNull(owner, "owner");
			CoreUtilities.ValidateNotNull(popup, "popup");

			_owner = owner;
			_popup = popup;
			_toggleButton = toggleButton;
			_opened = opened;
			_closed = closed;

			_popup.PlacementTarget = owner;
			_popup.Placement = PlacementMode.Bottom;
			_popup.StaysOpen = false;
			_popup.Opened += this.OnPopupOpened;
			_popup.Closed += this.OnPopupClosed;
		}

		/// <summary>
		/// Returns or sets whether the drop down is open.
		/// </summary>
		internal bool IsOpen
		{
			get { return _popup != null && _popup.IsOpen; }
			set
			{
				if (_popup == null || _popup.IsOpen == value)
					return;

				if (value)
					this.PositionPopup();

				_popup.IsOpen = value;
			}
		}

		/// <summary>
		/// Places the drop down below the control, at least as wide as it.
		/// </summary>
		internal void PositionPopup()
		{
			if (_popup == null)
				return;

			FrameworkElement child = _popup.Child as FrameworkElement;

			if (child != null)
				child.MinWidth = _owner.ActualWidth;

			_popup.HorizontalOffset = 0;
			_popup.VerticalOffset = 0;
		}

		private void OnPopupOpened(object sender, EventArgs e)
		{
			if (_toggleButton != null)
				_toggleButton.IsChecked = true;

			if (_opened != null)
				_opened();
		}

		private void OnPopupClosed(object sender, EventArgs e)
		{
			if (_toggleButton != null)
				_toggleButton.IsChecked = false;

			if (_closed != null)
				_closed();
		}

		public void Dispose()
		{
			if (_popup == null)
				return;

			_popup.Opened -= this.OnPopupOpened;
			_popup.Closed -= this.OnPopupClosed;
			_popup.IsOpen = false;
			_popup = null;
			_owner = null;
			_toggleButton = null;
		}
	}
}
