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

    /// <summary>
    /// Identifies the <see cref="MinimizeButtonExpandTooltip"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty MinimizeButtonExpandTooltipProperty = DependencyProperty.Register("MinimizeButtonExpandTooltip", typeof(string), typeof(StringSettings),
            new PropertyMetadata(null));

    /// <summary>
    /// Identifies the <see cref="MinimizeButtonMinimizeTooltip"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty MinimizeButtonMinimizeTooltipProperty = DependencyProperty.Register("MinimizeButtonMinimizeTooltip", typeof(string), typeof(StringSettings),
            new PropertyMetadata(null));

    /// <summary>
    /// Identifies the <see cref="NavigationPaneMinimizedText"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty NavigationPaneMinimizedTextProperty = DependencyProperty.Register("NavigationPaneMinimizedText", typeof(string), typeof(StringSettings),
            new PropertyMetadata(null));

    /// <summary>
    /// Identifies the <see cref="NavigationPaneMinimizedTooltip"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty NavigationPaneMinimizedTooltipProperty = DependencyProperty.Register("NavigationPaneMinimizedTooltip", typeof(string), typeof(StringSettings),
            new PropertyMetadata(null));
    #endregion //DependencyProperties

    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="StringSettings"/> class with the texts of the string resources.
    /// </summary>
    public StringSettings()
    {
        CollapseNavigationPanelToolTip = GetString("CollapseNavigationPanelToolTip");
        ExpandNavigationPanelToolTip = GetString("ExpandNavigationPanelToolTip");
        MinimizeButtonExpandTooltip = GetString("MinimizeButtonExpandTooltip");
        MinimizeButtonMinimizeTooltip = GetString("MinimizeButtonMinimizeTooltip");
        NavigationOptionsToolTip = GetString("NavigationOptionsToolTip");
        NavigationOptionsWindowTitle = GetString("NavigationOptionsWindowTitle");
        NavigationPaneMinimizedText = GetString("NavigationPaneMinimizedText");
        NavigationPaneMinimizedTooltip = GetString("NavigationPaneMinimizedTooltip");
        ShowFewerButtonsToolTip = GetString("ShowFewerButtonsToolTip");
        ShowMoreButtonsToolTip = GetString("ShowMoreButtonsToolTip");
    }
    #endregion //Constructor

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

    #region MinimizeButtonExpandTooltip
    /// <summary>
    /// Gets or sets the tooltip of the minimize button while the navigation pane is minimized.
    /// </summary>
    public string MinimizeButtonExpandTooltip
    {
        get { return (string)GetValue(MinimizeButtonExpandTooltipProperty); }
        set { SetValue(MinimizeButtonExpandTooltipProperty, value); }
    }
    #endregion //MinimizeButtonExpandTooltip

    #region MinimizeButtonMinimizeTooltip
    /// <summary>
    /// Gets or sets the tooltip of the minimize button while the navigation pane is expanded.
    /// </summary>
    public string MinimizeButtonMinimizeTooltip
    {
        get { return (string)GetValue(MinimizeButtonMinimizeTooltipProperty); }
        set { SetValue(MinimizeButtonMinimizeTooltipProperty, value); }
    }
    #endregion //MinimizeButtonMinimizeTooltip

    #region NavigationPaneMinimizedText
    /// <summary>
    /// Gets or sets the text shown down the minimized navigation pane.
    /// </summary>
    public string NavigationPaneMinimizedText
    {
        get { return (string)GetValue(NavigationPaneMinimizedTextProperty); }
        set { SetValue(NavigationPaneMinimizedTextProperty, value); }
    }
    #endregion //NavigationPaneMinimizedText

    #region NavigationPaneMinimizedTooltip
    /// <summary>
    /// Gets or sets the tooltip of the minimized navigation pane.
    /// </summary>
    public string NavigationPaneMinimizedTooltip
    {
        get { return (string)GetValue(NavigationPaneMinimizedTooltipProperty); }
        set { SetValue(NavigationPaneMinimizedTooltipProperty, value); }
    }
    #endregion //NavigationPaneMinimizedTooltip


    #endregion //Public


    #endregion //Properties

    #region GetString
    /// <summary>
    /// Returns the localized string of the given name (see <see cref="XamOutlookBar.RegisterResources"/>).
    /// </summary>
    public static string GetString(string name)
    {
        return SR.GetString(name);
    }
    #endregion //GetString

    }// class StringSettings 
}
