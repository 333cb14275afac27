using System.Linq;
using System.Windows;

namespace Infragistics.Controls.Menus
{
    /// <summary>
    /// Provides a way to get and set the different texts used by the <see cref="XamOutlookBar" />
    /// </summary>
    public partial class StringSettings : DependencyObject
    {
    #region DependencyProperties

    /// <summary>
    /// Identifies the <see cref="CollapseNavigationPanelToolTip"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty CollapseNavigationPanelToolTipProperty = DependencyProperty.Register("CollapseNavigationPanelToolTip", typeof(string), typeof(StringSettings),
            new PropertyMetadata(OnCollapseNavigationPanelToolTipChanged));

    /// <summary>
    /// Identifies the <see cref="ExpandNavigationPanelToolTip"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ExpandNavigationPanelToolTipProperty = DependencyProperty.Register("ExpandNavigationPanelToolTip", typeof(string), typeof(StringSettings),
            new PropertyMetadata(OnExpandNavigationPanelToolTipChanged));

    /// <summary>
    /// Identifies the <see cref="NavigationOptionsToolTip"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty NavigationOptionsToolTipProperty = DependencyProperty.Register("NavigationOptionsToolTip", typeof(string), typeof(StringSettings),
            new PropertyMetadata(OnNavigationOptionsToolTipChanged));

    /// <summary>
    /// Identifies the <see cref="NavigationOptionsWindowTitle"/> property.
    /// </summary>
    public static readonly DependencyProperty NavigationOptionsWindowTitleProperty = DependencyProperty.Register("NavigationOptionsWindowTitle", typeof(string), typeof(StringSettings),
            new PropertyMetadata(OnNavigationOptionsWindowTitleChanged));

    /// <summary>
    /// Identifies the <see cref="SelectedButton"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SelectedButtonProperty = DependencyProperty.Register("SelectedButton", typeof(string), typeof(StringSettings),
            new PropertyMetadata(OnSelectedButtonChanged));

    /// <summary>
    /// Identifies the <see cref="ShowFewerButtonsToolTip"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ShowFewerButtonsToolTipProperty = DependencyProperty.Register("ShowFewerButtonsToolTip", typeof(string), typeof(StringSettings),
            new PropertyMetadata(OnShowFewerButtonsToolTipChanged));

    /// <summary>
    /// Identifies the <see cref="ShowMoreButtonsToolTip"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ShowMoreButtonsToolTipProperty = DependencyProperty.Register("ShowMoreButtonsToolTip", typeof(string), typeof(StringSettings),
            new PropertyMetadata(OnShowMoreButtonsToolTipChanged));
    #endregion //DependencyProperties

    #region Properties

    #region Public

    #region CollapseNavigationPanelToolTip
    /// <summary>
    /// Gets or sets the tooltip text for the CollapseNavigationPanel button.
    /// </summary>
    public string CollapseNavigationPanelToolTip
    {
        get { return (string)GetValue(CollapseNavigationPanelToolTipProperty); }
        set { SetValue(CollapseNavigationPanelToolTipProperty, value); }
    }

    #endregion //CollapseNavigationPanelToolTip

    #region ExpandNavigationPanelToolTip
    /// <summary>
    /// Gets or sets the tooltip text for the ExpandNavigationPanel button.
    /// </summary>
    public string ExpandNavigationPanelToolTip
    {
        get { return (string)GetValue(ExpandNavigationPanelToolTipProperty); }
        set { SetValue(ExpandNavigationPanelToolTipProperty, value); }
    }
    #endregion //ExpandNavigationPanelToolTip

    #region NavigationOptionsToolTip
    /// <summary>
    /// Gets or sets the tooltip text for the NavigationOptions button.
    /// </summary>
    public string NavigationOptionsToolTip
    {
        get { return (string)GetValue(NavigationOptionsToolTipProperty); }
        set { SetValue(NavigationOptionsToolTipProperty, value); }
    }
    #endregion //NavigationOptionsToolTip

    #region NavigationOptionsWindowTitle
    /// <summary>
    /// Text for the window title bar of the navigation options window.
    /// </summary>
    public string NavigationOptionsWindowTitle
    {
        get { return (string)GetValue(NavigationOptionsWindowTitleProperty); }
        set { SetValue(NavigationOptionsWindowTitleProperty, value); }
    }
    #endregion //NavigationOptionsWindowTitle

    #region SelectedGroup
    /// <summary>
    /// Gets or sets the header for the display group header and the selectedgroup content where the currently selected from the 
    /// Groups content is to be displayed when <see cref="XamOutlookBar.IsMinimized" /> is true
    /// </summary>
    public string SelectedButton
    {
        get { return (string)GetValue(SelectedButtonProperty); }
        set { SetValue(SelectedButtonProperty, value); }
    }
    #endregion //SelectedGroup

    #region ShowFewerButtonsToolTip
    /// <summary>
    /// Gets or sets the tooltip text for the ShowFewerButtons button.
    /// </summary>
    public string ShowFewerButtonsToolTip
    {
        get { return (string)GetValue(ShowFewerButtonsToolTipProperty); }
        set { SetValue(ShowFewerButtonsToolTipProperty, value); }
    }
    #endregion //ShowFewerButtonsToolTip

    #region ShowMoreButtonsToolTip
    /// <summary>
    /// Gets or sets the tooltip text for the ShowMoreButtons button.
    /// </summary>
    public string ShowMoreButtonsToolTip
    {
        get { return (string)GetValue(ShowMoreButtonsToolTipProperty); }
        set { SetValue(ShowMoreButtonsToolTipProperty, value); }
    }
    #endregion //ShowMoreButtonsToolTip


    #endregion //Public


    #endregion //Properties

    }// class StringSettings 
}
