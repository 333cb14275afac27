using System;
using System.Windows;
using Infragistics.Controls.Menus.Primitives;

namespace Infragistics.Controls.Menus
{
	/// <summary>
	/// Enum defining options available when working with the Navigation Pane dialog.
	/// </summary>
	public enum NavigationPaneOptionsControlCommand
	{
		/// <summary>
		/// Move the selected group down.
		/// </summary>
		MoveSelectedDown,

		/// <summary>
		/// Move the selected group up.
		/// </summary>
		MoveSelectedUp,

		/// <summary>
		/// Commit changes and close.
		/// </summary>
		CommitChangesAndClose,

		/// <summary>
		/// Reset the group sequence and visibility.
		/// </summary>
		ResetGroupSequenceAndVisibility
	}

    /// <summary>
    /// Enum defining possible locations for an <see cref="OutlookBarGroup"/>
    /// </summary>
	public enum OutlookBarGroupLocation
	{
		/// <summary>
		/// The group has not been (or can not be) processed by the panel yet
		/// </summary>
        None = 0,

        /// <summary>
        /// The group is visible in the <see cref="XamOutlookBar"/> and will appear within the <see cref="XamOutlookBar"/>'s <see cref="XamOutlookBar.NavigationAreaGroups"/> collection
        /// </summary>
		NavigationGroupArea = 1,

        /// <summary>
        /// The group is visible in the <see cref="XamOutlookBar"/> and will appear within the overflow area of the <see cref="XamOutlookBar"/>, within the <see cref="XamOutlookBar.NavigationArea"/> element
        /// </summary>
        OverflowArea,

        /// <summary>
        /// The group is visible in the <see cref="XamOutlookBar"/> but does not appear within the <see cref="XamOutlookBar"/>'s <see cref="XamOutlookBar.NavigationAreaGroups"/> collection.  This group is accessible via the overflow area's context menu.
        /// </summary>
		OverflowContextMenu
	}

	#region PopupLocation
	/// <summary>
	/// Pop-up locations when <see cref="XamOutlookBar"/> is minimized.
	/// </summary>
	public enum PopupLocation
	{
		/// <summary>
		/// Show pop-up to the left of the <see cref="XamOutlookBar"/> control.
		/// </summary>
		Left,

		/// <summary>
		/// Show pop-up to the right of the <see cref="XamOutlookBar"/> control.
		/// </summary>
		Right
	}
	#endregion //PopupLocation
}
