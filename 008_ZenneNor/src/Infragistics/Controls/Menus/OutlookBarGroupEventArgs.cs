using System;

namespace Infragistics.Controls.Menus
{
	/// <summary>
	/// Event data of <see cref="XamOutlookBar.SelectedGroupChanging"/>: the change can be canceled.
	/// </summary>
	public class SelectedGroupChangingEventArgs : CancellableEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SelectedGroupChangingEventArgs"/> class.
		/// </summary>
		public SelectedGroupChangingEventArgs(OutlookBarGroup previousSelectedOutlookBarGroup, OutlookBarGroup newSelectedOutlookBarGroup)
		{
			PreviousSelectedOutlookBarGroup = previousSelectedOutlookBarGroup;
			NewSelectedOutlookBarGroup = newSelectedOutlookBarGroup;
		}

		/// <summary>
		/// Gets the group selected until now.
		/// </summary>
		public OutlookBarGroup PreviousSelectedOutlookBarGroup { get; private set; }

		/// <summary>
		/// Gets the group that is going to be selected.
		/// </summary>
		public OutlookBarGroup NewSelectedOutlookBarGroup { get; private set; }
	}

	/// <summary>
	/// Event data of <see cref="XamOutlookBar.SelectedGroupChanged"/>.
	/// </summary>
	public class SelectedGroupChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SelectedGroupChangedEventArgs"/> class.
		/// </summary>
		public SelectedGroupChangedEventArgs(OutlookBarGroup previousSelectedOutlookBarGroup, OutlookBarGroup newSelectedOutlookBarGroup)
		{
			PreviousSelectedOutlookBarGroup = previousSelectedOutlookBarGroup;
			NewSelectedOutlookBarGroup = newSelectedOutlookBarGroup;
		}

		/// <summary>
		/// Gets the group that was selected before.
		/// </summary>
		public OutlookBarGroup PreviousSelectedOutlookBarGroup { get; private set; }

		/// <summary>
		/// Gets the group selected now.
		/// </summary>
		public OutlookBarGroup NewSelectedOutlookBarGroup { get; private set; }
	}

	/// <summary>
	/// Event data of <see cref="XamOutlookBar.SelectedGroupPopupClosed"/>.
	/// </summary>
	public class SelectedGroupPopupClosedEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SelectedGroupPopupClosedEventArgs"/> class.
		/// </summary>
		/// <param name="popupWidth">The width of the popup's content when it closed.</param>
		public SelectedGroupPopupClosedEventArgs(double popupWidth)
		{
			PopupWidth = popupWidth;
		}

		/// <summary>
		/// Gets the width of the popup's content when it closed.
		/// </summary>
		public double PopupWidth { get; private set; }
	}
}
