/*
 * Holds the property-changed callbacks that the StringSettings dependency properties register in
 * their metadata, so WPF calls each one after that text value changes. The constructor assigns
 * every text except SelectedButton from the string resources, so those callbacks also run once
 * during construction. Each handler is split into its own partial class block, and none of them
 * changes other state, so a new value only takes effect through the dependency property itself.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Controls;
using Infragistics.Controls.Menus.Primitives;
using Infragistics.AutomationPeers;

namespace Infragistics.Controls.Menus
{
    #region StringSettings

    #region OnCollapseNavigationPanelToolTipChanged
    public partial class StringSettings
    {
        private static void OnCollapseNavigationPanelToolTipChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
        }
    }
    #endregion //OnCollapseNavigationPanelToolTipChanged	

    #region OnExpandNavigationPanelToolTipChanged
    public partial class StringSettings
    {
        private static void OnExpandNavigationPanelToolTipChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
        }
    }
    #endregion //OnExpandNavigationPanelToolTipChanged	

    #region OnNavigationOptionsToolTipChanged
    public partial class StringSettings
    {
        private static void OnNavigationOptionsToolTipChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
        }
    }
    #endregion //OnNavigationOptionsToolTipChanged

    #region OnNavigationOptionsWindowTitleChanged
    public partial class StringSettings
    {
        private static void OnNavigationOptionsWindowTitleChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
        }
    }
    #endregion //OnNavigationOptionsWindowTitleChanged

    #region OnSelectedButtonChanged
    public partial class StringSettings
    {
        /// <summary>
        /// SelectedButton is never assigned in the constructor, so this runs only when code or a
        /// binding sets it.
        /// </summary>
        private static void OnSelectedButtonChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            var settings = target as StringSettings;
            // Leaves when the target is not a StringSettings, so any logic added below can rely on
            // a non-null instance.
            if (settings == null) return;
        }
    }
    #endregion //OnSelectedButtonChanged	

    #region OnShowFewerButtonsToolTipChanged
    public partial class StringSettings
    {
        private static void OnShowFewerButtonsToolTipChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
        }
    }
    #endregion //OnShowFewerButtonsToolTipChanged

    #region OnShowMoreButtonsToolTipChanged
    public partial class StringSettings
    {
        private static void OnShowMoreButtonsToolTipChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
        }
    }
    #endregion //OnShowMoreButtonsToolTipChanged	
    #endregion //StringSettings
}
