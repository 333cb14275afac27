using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;
using Infragistics.Controls.Menus.Primitives;
using System.Windows.Input;
using Infragistics.AutomationPeers;
using Infragistics.Controls;
using System.Windows.Automation.Peers;
using System.Reflection;
using Infragistics.Controls.Interactions;

namespace Infragistics.Controls.Menus
{
	/// <summary>
	/// Represents an XamOutlookBar control.
	/// </summary>
	[StyleTypedProperty(Property = "HorizontalSplitterStyle", StyleTargetType = typeof(Thumb))]
	[TemplatePart(Name = "NavigationArea", Type = typeof(ItemsControl))]
	[TemplatePart(Name = "NavigationPaneOptionsWindow", Type = typeof(XamDialogWindow))]
	[TemplateVisualState(GroupName = "MinimizedStates", Name = "Expanded")]
	[TemplatePart(Name = "Splitter", Type = typeof(Thumb))]
	[ContentProperty("Groups")]
	[StyleTypedProperty(Property = "GroupContainerStyle", StyleTargetType = typeof(OutlookBarGroup))]
	[StyleTypedProperty(Property = "NavigationPaneToggleButtonStyle", StyleTargetType = typeof(ToggleButton))]
	[StyleTypedProperty(Property = "MinimizeToggleButtonStyle", StyleTargetType = typeof(ToggleButton))]
	[TemplatePart(Name = "SelectedGroupHeader", Type = typeof(SelectedGroupHeader))]
	[TemplatePart(Name = "OverflowArea", Type = typeof(GroupOverflowArea))]
	[TemplateVisualState(GroupName = "MinimizedStates", Name = "Minimized")]
	[TemplatePart(Name = "MainGrid", Type = typeof(Grid))]
	[TemplatePart(Name = "SelectedGroupContent", Type = typeof(SelectedGroupContent))]
    public class XamOutlookBar : Control, ICommandTarget, IProvidePropertyPersistenceSettings
	{
		#region Members
        // dependancy properties
        /// <summary>
        /// Identifies the <see cref="AllowMinimized"/> property.
        /// </summary>
        public static readonly DependencyProperty AllowMinimizedProperty = DependencyProperty.Register("AllowMinimized", typeof(bool),
                typeof(XamOutlookBar), new PropertyMetadata(true, OnAllowMinimizedChanged));

        /// <summary>
        /// Identifies the <see cref="DefaultLargeIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultLargeIconTemplateProperty = DependencyProperty.Register("DefaultLargeIconTemplate", typeof(DataTemplate),
                typeof(XamOutlookBar), new PropertyMetadata(OnDefaultLargeIconTemplateChanged));

		/// <summary>
		/// Identifies the <see cref="DefaultSmallIconTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DefaultSmallIconTemplateProperty = DependencyProperty.Register("DefaultSmallIconTemplate", typeof(DataTemplate),
		        typeof(XamOutlookBar), new PropertyMetadata(OnDefaultSmallIconTemplateChanged));

		/// <summary>
		/// Identifies the <see cref="GroupsSource"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty GroupsSourceProperty = DependencyProperty.Register("GroupsSource", typeof(System.Collections.IEnumerable),
		        typeof(XamOutlookBar), new PropertyMetadata(null, OnGroupsSourceChanged));

        /// <summary>
        /// Identifies the <see cref="GroupContainerStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupContainerStyleProperty = DependencyProperty.Register("GroupContainerStyle", typeof(Style),
                typeof(XamOutlookBar), new PropertyMetadata(OnGroupContainerStyleChanged));

		/// <summary>
		/// Identifies the <see cref="GroupContentTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty GroupContentTemplateProperty = DependencyProperty.Register("GroupContentTemplate", typeof(DataTemplate),
				typeof(XamOutlookBar), new PropertyMetadata(OnGroupContentTemplateChanged));

		/// <summary>
		/// Identifies the <see cref="GroupHeaderTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty GroupHeaderTemplateProperty = DependencyProperty.Register("GroupHeaderTemplate", typeof(DataTemplate),
				typeof(XamOutlookBar), new PropertyMetadata(OnGroupHeaderTemplateChanged));

        /// <summary>
        /// Identifies the <see cref="DefaultGroupsContainer"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultGroupsContainerProperty = DependencyProperty.Register("DefaultGroupsContainer", typeof(DataTemplate),
            typeof(XamOutlookBar), null);

		/// <summary>
		/// Identifies the <see cref="HorizontalSplitterStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HorizontalSplitterStyleProperty = DependencyProperty.Register("HorizontalSplitterStyle", typeof(Style),
		        typeof(XamOutlookBar), new PropertyMetadata(OnHorizontalSplitterStyleChanged));

		/// <summary>
		/// Identifies the <see cref="IsMinimized"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsMinimizedProperty = DependencyProperty.Register("IsMinimized", typeof(bool),
		        typeof(XamOutlookBar), new PropertyMetadata(false, OnIsMinimizedChanged));

        /// <summary>
        /// Identifies the <see cref="MinimizedWidth"/> property.
        /// </summary>
        public static readonly DependencyProperty MinimizedWidthProperty = DependencyProperty.Register("MinimizedWidth", typeof(double),
                typeof(XamOutlookBar), new PropertyMetadata(double.NaN, OnMinimizedWidthChanged));

		/// <summary>
		/// Identifies the <see cref="MinimizeToggleButtonStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MinimizeToggleButtonStyleProperty = DependencyProperty.Register("MinimizeToggleButtonStyle",
		        typeof(Style), typeof(XamOutlookBar), new PropertyMetadata(OnMinimizeToggleButtonStyleChanged));

		/// <summary>
		/// Identifies the <see cref="NavigationPaneToggleButtonStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty NavigationPaneToggleButtonStyleProperty = DependencyProperty.Register("NavigationPaneToggleButtonStyle",
		        typeof(Style), typeof(XamOutlookBar), new PropertyMetadata(OnNavigationPaneToggleButtonStyleChanged));

        /// <summary>
        /// Identifies the <see cref="NavigationAreaMaxGroups"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NavigationAreaMaxGroupsProperty = DependencyProperty.Register("NavigationAreaMaxGroups", typeof(int),
                typeof(XamOutlookBar), new PropertyMetadata(-1, OnNavigationAreaMaxGroupsChanged));

        /// <summary>
        /// Identifies the <see cref="NavigationPaneOptionsControlStyle"/> property.
        /// </summary>
        public static readonly DependencyProperty NavigationPaneOptionsControlStyleProperty = DependencyProperty.Register("NavigationPaneOptionsControlStyle",
                typeof(Style), typeof(XamOutlookBar), new PropertyMetadata(OnNavigationPaneOptionsControlStyleChanged));

		/// <summary>
		/// Identifies the <see cref="PopupLocation"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PopupLocationProperty = DependencyProperty.Register("PopupLocation", typeof(PopupLocation),
		        typeof(XamOutlookBar), new PropertyMetadata(Infragistics.Controls.Menus.PopupLocation.Right, OnPopupLocationChanged));

        /// <summary>
        /// Identifies the <see cref="ReserveSpaceForLargeImage"/> property.
        /// </summary>
        public static readonly DependencyProperty ReserveSpaceForLargeImageProperty = DependencyProperty.Register("ReserveSpaceForLargeImage",
                typeof(bool), typeof(XamOutlookBar), new PropertyMetadata(true, OnReserveSpaceForLargeImageChanged));

        /// <summary>
        /// Identifies the <see cref="SelectedAreaMinHeight"/> property.
        /// </summary>
        public static readonly DependencyProperty SelectedAreaMinHeightProperty = DependencyProperty.Register("SelectedAreaMinHeight", typeof(double),
                typeof(XamOutlookBar), new PropertyMetadata(64.0, OnSelectedAreaMinHeightChanged));

		/// <summary>
		/// Identifies the <see cref="SelectedGroup"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedGroupProperty = DependencyProperty.Register("SelectedGroup", typeof(OutlookBarGroup),
		        typeof(XamOutlookBar), new PropertyMetadata(null, OnSelectedGroupChangedCallback));

		/// <summary>
		/// Identifies the <see cref="ShowGroupHeaderAsToolTip"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowGroupHeaderAsToolTipProperty = DependencyProperty.Register("ShowGroupHeaderAsToolTip",
		        typeof(bool), typeof(XamOutlookBar), new PropertyMetadata(true, OnShowGroupHeaderAsToolTipChanged));

		/// <summary>
		/// Identifies the <see cref="ShowFewerButtonsIconTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowFewerButtonsIconTemplateProperty = DependencyProperty.Register("ShowFewerButtonsIconTemplate",
		        typeof(DataTemplate), typeof(XamOutlookBar), new PropertyMetadata(OnShowFewerButtonsIconTemplateChanged));

		/// <summary>
		/// Identifies the <see cref="ShowMoreButtonsIconTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowMoreButtonsIconTemplateProperty = DependencyProperty.Register("ShowMoreButtonsIconTemplate",
		        typeof(DataTemplate), typeof(XamOutlookBar), new PropertyMetadata(OnShowMoreButtonsIconTemplateChanged));
        
		/// <summary>
		/// Identifies the <see cref="ShowToolTips"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowToolTipsProperty = DependencyProperty.Register("ShowToolTips", typeof(bool),
				typeof(XamOutlookBar), new PropertyMetadata(true, OnShowToolTipsChanged));

		/// <summary>
		/// Identifies the <see cref="StringSettings"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty StringSettingsProperty = DependencyProperty.Register("StringSettings",
				typeof(StringSettings), typeof(XamOutlookBar), new PropertyMetadata(null, OnStringSettingsChanged));
        // end of dependency properties

        private SelectedGroupHeader _selectedGroupHeader;
        private SelectedGroupContent _selectedGroupContent;
        
        private Thumb _horizontalSplitter;
        
        private ItemsControl _navigationAreaIC;
        private GroupOverflowArea _groupOverflowArea;
        
        private OutlookBarGroupCollection _groups;
        private ObservableCollection<OutlookBarGroup> _contextMenuGroups;
        private ObservableCollection<OutlookBarGroup> _navigationAreaGroups;
        private ObservableCollection<OutlookBarGroup> _overflowAreaGroups;
        private ReadOnlyOutlookBarGroupCollection _navigationAreaGroupsReadOnly;
        private ReadOnlyOutlookBarGroupCollection _contextMenuGroupsReadOnly;
        private ReadOnlyOutlookBarGroupCollection _overflowAreaGroupsReadOnly;

        private GroupsItemsSource _groupsItemsSource;

        private Grid _mainGrid;
        
        private double _lastExpandedActualWidth = double.NaN;
        private double _originalWidth = -1.0;
        private bool _expanding;
        private bool _selectionInitialized;
        private bool _isLoaded;
        private bool _navigationAreaIsLoaded;
        private double _lastGroupHeight = 32.0;
        private double _lastGroupWidth = 24;
        private double _horizontalSplitterDeltaH;

        private bool _isMeasured;
        private bool _isProperlySized;

        private bool _throwCannotSetGroupsSource;

        private bool _internalIsMinimizedChange;
        private bool _restoringOldSelection;
		#endregion

		#region events
		/// <summary>
		/// Raised when <see cref="XamOutlookBar"/> has reset its groups.
		/// </summary>
		public event EventHandler<EventArgs> GroupsReset;

		/// <summary>
		/// Raised when the navigation pane is going to be expanded.
		/// </summary>
		public event EventHandler<CancellableEventArgs> NavigationPaneExpanding;

		/// <summary>
		/// Raised when the navigation pane has expanded.
		/// </summary>
		public event EventHandler<EventArgs> NavigationPaneExpanded;

		/// <summary>
		/// Raised when the navigation pane is going to be minimized.
		/// </summary>
		public event EventHandler<CancellableEventArgs> NavigationPaneMinimizing;

		/// <summary>
		/// Raised when the navigation pane is minimized.
		/// </summary>
		public event EventHandler<EventArgs> NavigationPaneMinimized;

		/// <summary>
		/// Raised when a different <see cref="OutlookBarGroup"/> is going to be selected.
		/// </summary>
		public event EventHandler<SelectedGroupChangingEventArgs> SelectedGroupChanging;

		/// <summary>
		/// Raised when the <see cref="SelectedGroup"/> has been changed.
		/// </summary>
		public event EventHandler<SelectedGroupChangedEventArgs> SelectedGroupChanged;

		/// <summary>
		/// Raised when the selectedGroup popup has been closed.
		/// </summary>
		public event EventHandler<SelectedGroupPopupClosedEventArgs> SelectedGroupPopupClosed;

		/// <summary>
		/// Raised when the <see cref="SelectedGroup"/>'s popup is going to be closed.
		/// </summary>
		public event EventHandler<CancellableEventArgs> SelectedGroupPopupClosing;

		/// <summary>
		/// Raised when the <see cref="SelectedGroup"/>'s popup has been opened.
		/// </summary>
		public event EventHandler<EventArgs> SelectedGroupPopupOpened;

		/// <summary>
		/// Raised when the <see cref="SelectedGroup"/>'s popup is going to be opened.
		/// </summary>
		public event EventHandler<CancellableEventArgs> SelectedGroupPopupOpening;
		#endregion //events

		#region properties
		#region public

        /// <summary>
        /// Indicates whether the <see cref="XamOutlookBar"/> can be minimized/expanded.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// Set this property to <strong>false</strong> to prevent the user from displaying the <see cref="XamOutlookBar"/> in the minimized or expanded state.
        /// </para>
        /// </remarks>
        /// <seealso cref="AllowMinimizedProperty"/>
        /// <seealso cref="IsMinimized"/>
        /// <seealso cref="MinimizedWidth"/>
        /// <seealso cref="XamOutlookBar.NavigationPaneExpanding"/>
        /// <seealso cref="XamOutlookBar.NavigationPaneExpanded"/>
        /// <seealso cref="XamOutlookBar.NavigationPaneMinimizing"/>
        /// <seealso cref="XamOutlookBar.NavigationPaneMinimized"/>
        public bool AllowMinimized
        {
            get { return (bool)GetValue(AllowMinimizedProperty); }
            set { SetValue(AllowMinimizedProperty, value); }
        }

        /// <summary>
        /// Gets a collection of the groups in the overflow context menu.
        /// </summary>
        /// <value>An <see cref="ReadOnlyOutlookBarGroupCollection"/> of the groups in the overflow context menu.</value>
        /// <seealso cref="XamOutlookBar.Groups"/>
        /// <seealso cref="XamOutlookBar.NavigationAreaGroups"/>
        /// <seealso cref="XamOutlookBar.OverflowAreaGroups"/>
        public ReadOnlyOutlookBarGroupCollection ContextMenuGroups
        {
            get
            {
                if (_contextMenuGroupsReadOnly == null)
                    _contextMenuGroupsReadOnly = new ReadOnlyOutlookBarGroupCollection(_contextMenuGroups);
                return _contextMenuGroupsReadOnly;
            }
        }
		
		/// <summary>
		/// Gets or sets the default icon template for a large icon.
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// <b>DefaultLargeIconTemplate</b> is a dependency property.
		/// </p>
		/// </remarks>
		/// <seealso cref="OutlookBarGroup.LargeIconTemplate"/>
		public DataTemplate DefaultLargeIconTemplate
		{
			get
			{
				return (DataTemplate)GetValue(DefaultLargeIconTemplateProperty);
			}
			set
			{
				SetValue(DefaultLargeIconTemplateProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the default icon template for a small icon.
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// <b>DefaultSmallIconTemplate</b> is a dependency property.
		/// </p>
		/// </remarks>
		/// <seealso cref="OutlookBarGroup.SmallIconTemplate"/>
		public DataTemplate DefaultSmallIconTemplate
		{
			get
			{
				return (DataTemplate)GetValue(DefaultSmallIconTemplateProperty);
			}
			set
			{
				SetValue(DefaultSmallIconTemplateProperty, value);
			}
		}

		/// <summary>
		/// Gets the collection of all <see cref="OutlookBarGroup"/>s in <see cref="XamOutlookBar"/>.
		/// </summary>
		public OutlookBarGroupCollection Groups
		{
			get { return _groups; }
		}

		/// <summary>
		/// Gets or sets a collection used to create <see cref="OutlookBarGroup"/>s in <see cref="XamOutlookBar"/>.
		/// </summary>
		/// <remarks>
		/// <p class="note">
		/// <b>Note: </b> This property cannot be set if <see cref="Groups"/> contains some items.
		/// </p>
		/// </remarks>
		public System.Collections.IEnumerable GroupsSource
		{
			get
			{
				return (System.Collections.IEnumerable)GetValue(GroupsSourceProperty);
			}
			set
			{
				SetValue(GroupsSourceProperty, value);
			}
		}

        /// <summary>
        /// Gets or sets the style used by all groups in <see cref="XamOutlookBar"/>.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// The value specified in <see cref="OutlookBarGroup.Style"/> has higher precedence.
        /// </para>
        /// </remarks>
        /// <seealso cref="OutlookBarGroup.Style"/>
        public Style GroupContainerStyle
        {
            get
            {
                return (Style)GetValue(GroupContainerStyleProperty);
            }
            set
            {
                SetValue(GroupContainerStyleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the default content template for groups in <see cref="XamOutlookBar"/>.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// The value specified in <see cref="OutlookBarGroup.ContentTemplate"/> has higher precedence.
        /// </p>
        /// </remarks>
        /// <seealso cref="OutlookBarGroup.ContentTemplate"/>
        public DataTemplate GroupContentTemplate
        {
            get
            {
                return (DataTemplate)GetValue(GroupContentTemplateProperty);
            }
            set
            {
                SetValue(GroupContentTemplateProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the default header template for groups in <see cref="XamOutlookBar"/>.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// The value specified in <see cref="OutlookBarGroup.HeaderTemplate"/> has higher precedence.
        /// </p>
        /// </remarks>
        /// <seealso cref="OutlookBarGroup.HeaderTemplate"/>
        public DataTemplate GroupHeaderTemplate
        {
            get
            {
                return (DataTemplate)GetValue(GroupHeaderTemplateProperty);
            }
            set
            {
                SetValue(GroupHeaderTemplateProperty, value);
            }
        }

        /// <summary>
        /// Defines the container template that contains default groups in the navigation area and in the group overflow area.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// The container is used to position the groups in the <see cref="XamOutlookBar"/>.
        /// </p>
        /// </remarks>
        public DataTemplate DefaultGroupsContainer
        {
            get
            {
                return (DataTemplate)GetValue(DefaultGroupsContainerProperty);
            }
            set
            {
                SetValue(DefaultGroupsContainerProperty, value);
            }
        }

        /// <summary>
        /// Style applied to the internal <see cref="Thumb"/> used to differentiate the groups in the navigation area and the group overflow area.
        /// </summary>
        public Style HorizontalSplitterStyle
        {
            get
            {
                return (Style)GetValue(HorizontalSplitterStyleProperty);
            }
            set
            {
                SetValue(HorizontalSplitterStyleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets whether or not the Navigation Pane is minimized.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// Set this property to <strong>true</strong> to fire the events <see cref="NavigationPaneMinimizing"/> and <see cref="NavigationPaneMinimized"/>.<br />
        /// Set this property to <strong>false</strong> to fire the events <see cref="NavigationPaneExpanding"/> and <see cref="NavigationPaneExpanded"/>.
        /// </para>
        /// </remarks>
        /// <seealso cref="AllowMinimized"/>
        /// <seealso cref="MinimizedWidth"/>
        /// <seealso cref="XamOutlookBar.NavigationPaneExpanding"/>
        /// <seealso cref="XamOutlookBar.NavigationPaneExpanded"/>
        /// <seealso cref="XamOutlookBar.NavigationPaneMinimizing"/>
        /// <seealso cref="XamOutlookBar.NavigationPaneMinimized"/>
        public bool IsMinimized
        {
            get
            {
                return (bool)GetValue(IsMinimizedProperty);
            }
            set
            {
                SetValue(IsMinimizedProperty, value);
            }
        }

        /// <summary>
        /// Width of the <see cref="XamOutlookBar"/> minimized.
        /// </summary>
        /// <seealso cref="IsMinimized"/>
        /// <seealso cref="AllowMinimized"/>
        public double MinimizedWidth
        {
            get
            {
                return (double)GetValue(MinimizedWidthProperty);
            }
            set
            {
                SetValue(MinimizedWidthProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the style applied to the toggle button to collapse the navigation pane.
        /// </summary>
        public Style MinimizeToggleButtonStyle
        {
            get
            {
                return (Style)GetValue(MinimizeToggleButtonStyleProperty);
            }
            set
            {
                SetValue(MinimizeToggleButtonStyleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the style applied to the toggles button in the navigation pane to show the <see cref="NavigationPaneOptionsControl"/>.
        /// </summary>
        public Style NavigationPaneToggleButtonStyle
        {
            get
            {
                return (Style)GetValue(NavigationPaneToggleButtonStyleProperty);
            }
            set
            {
                SetValue(NavigationPaneToggleButtonStyleProperty, value);
            }
        }
        
        /// <summary>
        /// Gets a collection of the groups in the navigation area.
        /// </summary>
        /// <value>An <see cref="ReadOnlyOutlookBarGroupCollection"/> of the groups in the navigation area.</value>
        /// <seealso cref="OutlookBarGroupCollection"/>
        /// <seealso cref="OutlookBarGroup"/>
        /// <seealso cref="XamOutlookBar.Groups"/>
        /// <seealso cref="XamOutlookBar.ContextMenuGroups"/>
        /// <seealso cref="XamOutlookBar.OverflowAreaGroups"/>
        public ReadOnlyOutlookBarGroupCollection NavigationAreaGroups
        {
            get
            {
                if (_navigationAreaGroupsReadOnly == null)
                    _navigationAreaGroupsReadOnly = new ReadOnlyOutlookBarGroupCollection(_navigationAreaGroups);
                return _navigationAreaGroupsReadOnly;
            }
        }

        /// <summary>
        /// Gets or sets the number of <see cref="OutlookBarGroup"/>s that will be displayed in the navigation area.
        /// </summary>
        /// <remarks>
        /// <para class="note">
        /// <b>Note</b> When the property is set to -1 the <b>XamOutlookBar</b> will display as many groups as it can fit in the available space.
        /// </para>
        /// </remarks>
        public int NavigationAreaMaxGroups
        {
            get
            {
                return (int)GetValue(NavigationAreaMaxGroupsProperty);
            }
            set
            {
                SetValue(NavigationAreaMaxGroupsProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Style"/> of the <see cref="NavigationPaneOptionsControl"/> element contained by the <see cref="XamOutlookBar"/>.
        /// </summary>
        public Style NavigationPaneOptionsControlStyle
        {
            get
            {
                return (Style)GetValue(NavigationPaneOptionsControlStyleProperty);
            }
            set
            {
                SetValue(NavigationPaneOptionsControlStyleProperty, value);
            }
        }

        /// <summary>
        /// Gets a collection of the groups in the group overflow area.
        /// </summary>
        /// <value>An <see cref="ReadOnlyOutlookBarGroupCollection"/> of the groups in the overflow area.</value>
        /// <seealso cref="OutlookBarGroupCollection"/>
        /// <seealso cref="OutlookBarGroup"/>
        /// <seealso cref="XamOutlookBar.Groups"/>
        /// <seealso cref="XamOutlookBar.ContextMenuGroups"/>
        /// <seealso cref="XamOutlookBar.NavigationAreaGroups"/>
        public ReadOnlyOutlookBarGroupCollection OverflowAreaGroups
        {
            get
            {
                if (_overflowAreaGroupsReadOnly == null)
                    _overflowAreaGroupsReadOnly = new ReadOnlyOutlookBarGroupCollection(_overflowAreaGroups);
                return _overflowAreaGroupsReadOnly;
            }
        }

		/// <summary>
		/// Determines the location where the <see cref="SelectedGroup"/> will appear - Right | Left | Smart.
		/// </summary>
		public PopupLocation PopupLocation
		{
			get
			{
				return (PopupLocation)GetValue(PopupLocationProperty);
			}
			set
			{
				SetValue(PopupLocationProperty, value);
			}
		}

        /// <summary>
        /// Gets or sets whether the Navigation Pane groups themes will display the image twice as large, than specified, using the remaining space if needed.
        /// </summary>
        public bool ReserveSpaceForLargeImage
        {
            get
            {
                return (bool)GetValue(ReserveSpaceForLargeImageProperty);
            }
            set
            {
                SetValue(ReserveSpaceForLargeImageProperty, value);
            }
        }

        /// <summary>
        /// Determines the minimum height of the area where the content of the <see cref="SelectedGroup"/> is displayed.
        /// </summary>
        public double SelectedAreaMinHeight
        {
            get
            {
                return (double)GetValue(SelectedAreaMinHeightProperty);
            }
            set
            {
                SetValue(SelectedAreaMinHeightProperty, value);
            }
        }

		/// <summary>
		/// Gets or sets the currently selected <see cref="OutlookBarGroup"/>.
		/// </summary>
		public OutlookBarGroup SelectedGroup
		{
			get
			{
				return (OutlookBarGroup)GetValue(SelectedGroupProperty);
			}
			set
			{
				SetValue(SelectedGroupProperty, value);
			}
		}


		/// <summary>
		/// Indicates if the <see cref="OutlookBarGroup"/>s headers should be shown as a Tooltip.
		/// </summary>
		public bool ShowGroupHeaderAsToolTip
		{
			get
			{
				return (bool)GetValue(ShowGroupHeaderAsToolTipProperty);
			}
			set
			{
				SetValue(ShowGroupHeaderAsToolTipProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the icon template for the <see cref="Primitives.ShowFewerButtonsCommand"/>.
		/// </summary>
		public DataTemplate ShowFewerButtonsIconTemplate
		{
			get
			{
				return (DataTemplate)GetValue(ShowFewerButtonsIconTemplateProperty);
			}
			set
			{
				SetValue(ShowFewerButtonsIconTemplateProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the icon template for the <see cref="Primitives.ShowMoreButtonsCommand"/>.
		/// </summary>
		public DataTemplate ShowMoreButtonsIconTemplate
		{
			get
			{
				return (DataTemplate)GetValue(ShowMoreButtonsIconTemplateProperty);
			}
			set
			{
				SetValue(ShowMoreButtonsIconTemplateProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets whether the tooltips for the buttons in the navigation pane will be enabled or disabled.
		/// </summary>
		public bool ShowToolTips
		{
			get
			{
				return (bool)GetValue(ShowToolTipsProperty);
			}
			set
			{
				SetValue(ShowToolTipsProperty, value);
			}
		}

        /// <summary>
        /// Provides a way to get or set different texts used in assorted features.
        /// </summary>
		public StringSettings StringSettings
		{
			get
			{
				return (StringSettings)GetValue(StringSettingsProperty);
			}
			set
			{
				SetValue(StringSettingsProperty, value);
			}
		}

        #endregion //public

        #region internal
        internal double PopupHeight
        {
            get
            {
                double headerHeight = _selectedGroupHeader != null ? _selectedGroupHeader.ActualHeight : 0;
                double overflowAreaHeight = _groupOverflowArea != null ? _groupOverflowArea.ActualHeight : 0;
                double popupHeight = ActualHeight - (headerHeight + overflowAreaHeight);
                return popupHeight > 0 ? popupHeight : ActualHeight;
            }
        }
        internal double LastExpandedActualWidth
        {
            get
            {
                return _lastExpandedActualWidth;
            }
            set
            {
                _lastExpandedActualWidth = value;
            }
        }
        internal int VisibleGroupsCount
        {
            get
            {
                return _navigationAreaGroups.Count + _overflowAreaGroups.Count + _contextMenuGroups.Count;
            }
        }
		#endregion //internal

        #region private

		#region NavigationAreaMaxGroupsResolved
        private int NavigationAreaMaxGroupsResolved
        {
            get
            {
                // If the NavigationAreaMaxGroups is missing (-1) consider the value equal to the visible groups count in order to force display all available groups in XamOutlookBar .
                if( NavigationAreaMaxGroups >= 0)
                    return NavigationAreaMaxGroups;
                
                return VisibleGroupsCount;
            }
        }
		#endregion //NavigationAreaMaxGroupsResolved

        private GroupsItemsSource GroupsItemsSource
        {
            get { return _groupsItemsSource; }
            set 
            {
                if (_groupsItemsSource != null && _groupsItemsSource.OutlookBar != null)
                {
                    _groupsItemsSource.OutlookBar = null;
                    _groupsItemsSource.ItemsSource = null;
                }
                _groupsItemsSource = value;
            }
        }

        private double MinimizedWidthThreshold
        {
            get
            {
                return MinimizedWidth;
            }
        }
        #endregion //private
		#endregion //Properties

		#region Methods
		#region Public Methods
		#region GroupMoveDown
		/// <summary>
		/// Moves a <see cref="OutlookBarGroup"/> down.
		/// </summary>
		/// <param name="group">The <see cref="OutlookBarGroup"/> to move down.</param>
		public void GroupMoveDown(OutlookBarGroup group)
		{
			int currentIndex = Groups.IndexOf(group);

			int index = currentIndex + 1;

			while (index < Groups.Count)
			{
				if (Groups[index].Visibility != Visibility.Collapsed)
					break;
				index++;
			}

            bool saveCanEdit = Groups.CanEdit;
            Groups.CanEdit = true;

			if (index > 0 && index < Groups.Count)
				Groups.Move(currentIndex, index);
            Groups.CanEdit = saveCanEdit;
		}
		#endregion GroupMoveDown

		#region GroupMoveUp
		/// <summary>
		/// Moves a <see cref="OutlookBarGroup"/> up.
		/// </summary>
		/// <param name="group">The <see cref="OutlookBarGroup"/> to move up.</param>
		public void GroupMoveUp(OutlookBarGroup group)
		{
			int currentIndex = Groups.IndexOf(group);

			int index = currentIndex - 1;

			while (index >= 0)
			{
				if (Groups[index].Visibility != Visibility.Collapsed)
					break;
				index--;
			}

			if (index >= 0 && index < Groups.Count)
			{
				OutlookBarGroup swappedGroup = Groups[index];
				GroupMoveDown(swappedGroup);
			}
		}
		#endregion GroupMoveUp

		#region RegisterResources
		/// <summary>
		/// Adds an additional resource source used for the localized strings.
		/// </summary>
		/// <param name="name">The name of the resource.</param>
		/// <param name="assembly">The assembly that holds the resource.</param>
		public static void RegisterResources(string name, Assembly assembly)
		{
			global::SR.AddResource(name, assembly);
		}

		/// <summary>
		/// Removes a resource source previously added with <see cref="RegisterResources"/>.
		/// </summary>
		/// <param name="name">The name of the resource.</param>
		public static void UnregisterResources(string name)
		{
			global::SR.RemoveResource(name);
		}
		#endregion //RegisterResources
		#endregion //Public Methods

		#region Internal Methods
        internal void SetGroups(OutlookBarGroupCollection groups)
        {
            GroupsItemsSource = new GroupsItemsSource(groups, this, false);

            if (_groups != null)
            {
                _navigationAreaGroups.Clear();
                _overflowAreaGroups.Clear();
                _contextMenuGroups.Clear();

                _groups.CanEdit = true;
                _groups.Clear();
                _groups.CanEdit = false;
                _groups.CollectionChanged -= new NotifyCollectionChangedEventHandler(Groups_CollectionChanged);

                if (_groupOverflowArea != null)
                    _groupOverflowArea.ClearChildren();
            }

            _groups = groups;
            _groups.CollectionChanged += new NotifyCollectionChangedEventHandler(Groups_CollectionChanged);
            _groups.Reset();

            UpdateLayout();
        }

		internal void SaveGroupOrderAndVisibility()
		{
			int lastAssignedOrder = 0;

			// gets the lastAssignedOrder
			foreach (OutlookBarGroup group in Groups)
			{
				if (group.InitialOrder != int.MaxValue && lastAssignedOrder < group.InitialOrder)
					lastAssignedOrder = group.InitialOrder;
			}
			for (int i = 0; i < Groups.Count; i++ )
			{
				OutlookBarGroup group = Groups[i];
				// this is a dynamically added group
				if (group.InitialOrder == int.MaxValue )
				{
					// set initialOrder to the same order than last created group
					group.InitialOrder = ++lastAssignedOrder;
					group.IsVisibleOnStart = group.Visibility != Visibility.Collapsed;
				}
			}
		}

        internal void RefreshAll(bool moveAllToNavigationArea, bool refreshCollections)
        {
                if (refreshCollections)
                {
                    // 06/20/2011
                    // We need to clear all UI collections before we refresh them because there is a chance for memory leak if we don't do it here.
                    ClearUIcollections();

                    int maxNavGroups = (moveAllToNavigationArea || !_isLoaded) ? Groups.Count : NavigationAreaMaxGroupsResolved;

                    int nGroupsInO = Groups.Count - maxNavGroups;

                    int overflowStartIndex = GetGroups(_navigationAreaGroups, maxNavGroups, Groups, 0, OutlookBarGroupLocation.NavigationGroupArea);
                    if (nGroupsInO > 0)
                        GetGroups(_overflowAreaGroups, nGroupsInO, Groups, overflowStartIndex, OutlookBarGroupLocation.OverflowArea);

                    if (_navigationAreaIC != null)
                        _navigationAreaIC.ItemsSource = _navigationAreaGroups;

                    InvalidateMeasure();
                    InvalidateArrange();

                }
                RefreshCommandsState();
        }
        
        internal void RefreshUIcollections(OutlookBarGroup group)
        {
            ObservableCollection<OutlookBarGroup> groups = GetGroupsFromLocation(group);
            if (group.Visibility != Visibility.Visible && groups != null)
            {
                if (_navigationAreaIsLoaded) // !designmode
                    groups.Remove(group);
                group.Location = OutlookBarGroupLocation.None;
                return;
            }

            int index = Groups.IndexOf(group);
            for (int i = index - 1; i >= 0; i --)
            {
                OutlookBarGroup prevGroup = Groups[i];
                if (prevGroup.Visibility == Visibility.Visible)
                {
                    groups = GetGroupsFromLocation(prevGroup);
                    int indexInColl = groups.IndexOf(prevGroup);
                    int target = indexInColl + 1;

                    // Fixes bug, when a group added to the end of the Groups collection is added as first group in the navigation area.
                    if (prevGroup.Location == OutlookBarGroupLocation.NavigationGroupArea &&
                        NavigationAreaMaxGroups >= 0 &&
                        NavigationAreaMaxGroups < target)
                    {
                        group.Location = OutlookBarGroupLocation.OverflowArea;
                        AddGroupTo(_overflowAreaGroups, 0, group);
                    }
                    else
                    {
                        group.Location = prevGroup.Location;
                        AddGroupTo(groups, indexInColl + 1, group);
                    }
                    return;
                }
            }
            for (int i = index + 1; i < Groups.Count; i ++)
            {
                OutlookBarGroup nextGroup = Groups[i];
                if (nextGroup.Visibility == Visibility.Visible)
                {
                    groups = GetGroupsFromLocation(nextGroup);
                    int indexInColl = groups.IndexOf(nextGroup);
                    group.Location = nextGroup.Location;
                    AddGroupTo(groups, indexInColl, group);
                    return;
                }
            }
            // only inserted group
            if (NavigationAreaMaxGroups != 0)
            {
                group.Location = OutlookBarGroupLocation.NavigationGroupArea;
                AddGroupTo(_navigationAreaGroups, _navigationAreaGroups.Count, group);
                return;
            }
            group.Location = OutlookBarGroupLocation.OverflowArea;
            AddGroupTo(_overflowAreaGroups, 0, group);
        }

		internal bool ShowPopup(bool showOpen)
		{
			if (!IsMinimized || _selectedGroupContent == null)
				return false;

			_selectedGroupContent.PopupIsOpen = showOpen;
            return _selectedGroupContent.PopupIsOpen;
			
		}
		
        internal void ShowFewerButtons()
        {
			if (NavigationAreaGroups.Count > 0)
                NavigationAreaMaxGroups = NavigationAreaGroups.Count - 1;
        }

		internal void ShowMoreButtons()
		{
			if (NavigationAreaMaxGroupsResolved < VisibleGroupsCount)
				NavigationAreaMaxGroups = NavigationAreaGroups.Count + 1;
		}

		internal bool CanShowOptions { get; private set; }

        internal void ShowOptions()
        {
            if (CanShowOptions)
            {
                XamDialogWindow window = GetTemplateChild("NavigationPaneOptionsWindow") as XamDialogWindow;
                if (window == null)
                    return;

				NavigationPaneOptionsControl optionsControl = window.Content as NavigationPaneOptionsControl;
				if (optionsControl == null)
					window.Content = optionsControl = new NavigationPaneOptionsControl();

				optionsControl.OutlookBar = this;
                window.Show();
            	window.IsModal = true;
				window.UpdateLayout();
				window.CenterDialogWindow();
				window.WindowStateChanged += DialogWindow_WindowStateChanged;

				CanShowOptions = false;
				RefreshCommandsState();
            	
            	window.Moving += DialogWindow_Moving;
            }
        }

    	private void DialogWindow_Moving(object sender, MovingEventArgs e)
    	{
    		if (Application.Current.MainWindow != null)
    		{
    			var dialog = sender as XamDialogWindow;
    			var dialogBounds = new Rect(dialog.Left, dialog.Top, dialog.ActualWidth, dialog.ActualHeight);

    			var appBounds = new Rect(new Point(0, 0), Application.Current.MainWindow.RenderSize);
    			appBounds.Intersect(dialogBounds);

    			if (appBounds.Width < dialogBounds.Width || appBounds.Height < dialogBounds.Height)
    			{
    				e.Cancel = true;
    			}
    		}
    	}

		private void DialogWindow_WindowStateChanged(object sender, WindowStateChangedEventArgs e)
    	{
    		if (e.NewWindowState == Infragistics.Controls.Interactions.WindowState.Hidden)
    		{
    			var window = sender as XamDialogWindow;
				window.WindowStateChanged -= DialogWindow_WindowStateChanged;

				CanShowOptions = true;
				RefreshCommandsState();
    		}
    	}
        #endregion //Internal Methods

		#region Private Methods
        private bool MustRemoveGroupFromNavigationArea(double maxHeight)
        {
            if (_navigationAreaGroups.Count == 0)
                return false;
            if(_mainGrid == null)
                return false;
            if(_mainGrid.RowDefinitions.Count < 2)
                return false;

            if (_navigationAreaGroups.Count > NavigationAreaMaxGroupsResolved)
                return true;
            double navigationAreaAvailableHeight = maxHeight - (Padding.Top + Padding.Bottom);

            // the XamOutlookBar is too small to show every requested group and the SelectedContentArea together in it, removes a group from the navigation area.
            return navigationAreaAvailableHeight < _mainGrid.ActualHeight;
        }
        private bool MustRemoveGroupFromOverflowArea()
        {
            if ( _overflowAreaGroups.Count == 0)
                return false;
            if (_groupOverflowArea == null)
                return false;
            // final knapsack of the XamOutlookBar is full
            return _groupOverflowArea.FreeSpace < 1;
        }
        private bool CanGetGroupToOverflowArea()
        {
            if (_groupOverflowArea == null)
                return false;
            return _contextMenuGroups.Count > 0 && _groupOverflowArea.FreeSpace > _lastGroupWidth;
        }
        private bool CanGetGroupToNavigationArea()
        {
            if (_navigationAreaGroups.Count >= NavigationAreaMaxGroupsResolved)
                return false;
            if (_mainGrid == null)
                return false;
            if (_mainGrid.RowDefinitions.Count < 2)
                return false;

            double freeSpace = _mainGrid.RowDefinitions[1].ActualHeight - _mainGrid.RowDefinitions[1].MinHeight;

            // we have space to show one more group && (the groupsOverflow area has some group OR the context menu has any group)
            return freeSpace > _lastGroupHeight && (_overflowAreaGroups.Count > 0 || _contextMenuGroups.Count > 0);
        }
        private void GetGroupToOverflowArea()
        {
            OutlookBarGroup group = _contextMenuGroups[0];
            _contextMenuGroups.RemoveAt(0);
            group.Location = OutlookBarGroupLocation.OverflowArea;
            _overflowAreaGroups.Add(group);
            InvalidateArrange();
        }
        private void RemoveGroupFromOverflowArea()
        {
            int index = _overflowAreaGroups.Count - 1;
            OutlookBarGroup group = _overflowAreaGroups[index];
            _lastGroupWidth = group.ActualWidth;
            _overflowAreaGroups.RemoveAt(index);
            _contextMenuGroups.Insert(0, group);
            group.Location = OutlookBarGroupLocation.OverflowContextMenu;
            InvalidateArrange();
        }
        private void GetFirstFreeGroupToNavigationArea()
        {
            OutlookBarGroup group = null;
            
            if (_overflowAreaGroups.Count > 0)
            {
               group = _overflowAreaGroups[0];
                _overflowAreaGroups.RemoveAt(0);
            }
            else if (_contextMenuGroups.Count > 0)
            {
                group = _contextMenuGroups[0];
                _contextMenuGroups.RemoveAt(0);
            }
            _navigationAreaGroups.Add(group);
            group.Location = OutlookBarGroupLocation.NavigationGroupArea;
            InvalidateArrange();
        }
        private void RemoveGroupFromNavigationArea()
        {
            int index = _navigationAreaGroups.Count - 1;
            OutlookBarGroup group = _navigationAreaGroups[index];
            _lastGroupHeight = group.ActualHeight;
            _navigationAreaGroups.RemoveAt(index);
            _overflowAreaGroups.Insert(0, group);
            group.Location = OutlookBarGroupLocation.OverflowArea;
            InvalidateArrange();
        }
        private ObservableCollection<OutlookBarGroup> GetGroupsFromLocation(OutlookBarGroup group)
        {
            switch (group.Location)
            {
                    case OutlookBarGroupLocation.NavigationGroupArea:
                        return _navigationAreaGroups;
                    case OutlookBarGroupLocation.OverflowArea:
                        return _overflowAreaGroups;
                    case OutlookBarGroupLocation.OverflowContextMenu:
                        return _contextMenuGroups;
            }
            return null;
        }

        private void VerifySelectedGroup(bool forceSelectedGroup)
        {
            bool selectedGroupSet = false;
            
            foreach(OutlookBarGroup group in Groups)
            {
                if(group.IsSelected)
                {
                    if( SelectedGroup == null)
                    {
						// Asking for _isLoaded, as OutlookBar.IsLoaded may be true while the inner elements are still not loaded.
                        if (_isLoaded || DesignerProperties.GetIsInDesignMode(this))
                        {
                            SelectedGroup = group;
                        }
                    }
                    // For a selection set before the OutlookBar has been loaded.
                    else if (group != SelectedGroup)
                        group.IsSelected = false;
                        
                    selectedGroupSet = true;
                }
            }
            
            // 6/7/11: otherwise SelectedGroup stays null on a new layout
            if (forceSelectedGroup && !selectedGroupSet && Groups.Count > 0)
                SelectedGroup = Groups[0];
            
            if(!_selectionInitialized)
                _selectionInitialized = true;
            
            // check if the selected group is still available to be set as selected
            if (SelectedGroup != null && Groups.IndexOf(SelectedGroup) < 0)
                SelectedGroup = null;
        }

        private void RefreshGroups()
        {
            foreach (OutlookBarGroup group in Groups)
                group.RefreshVisualState();
        }

        private void RefreshGroupsIcons()
        {
            foreach (OutlookBarGroup group in Groups)
            {
                group.RaiseSmallIconTemplateResolvedChanged(false);
                group.RaiseLargeIconTemplateResolvedChanged(false);
            }
        }

        private void CheckUIcollections()
        {
            RemoveCollapsedGroups(_navigationAreaGroups);
            RemoveCollapsedGroups(_overflowAreaGroups);
            RemoveCollapsedGroups(_contextMenuGroups);
        }

        private static void RemoveCollapsedGroups(ObservableCollection<OutlookBarGroup> groups)
        {
            for (int i = 0; i < groups.Count; i++)
            {
                if (groups[i].Visibility == Visibility.Collapsed)
                {
                    groups.RemoveAt(i);
                    i--;
                }
            }
        }

        private static int GetGroups(ObservableCollection<OutlookBarGroup> dest, int maxItemsInDest, OutlookBarGroupCollection source, int startIndex, OutlookBarGroupLocation loc)
        {
            int currentSource;
            int copiedItems = 0;
            for (currentSource = startIndex; currentSource < source.Count && dest.Count < maxItemsInDest; currentSource++)
            {
                OutlookBarGroup group = source[currentSource];
                if (group.Visibility != Visibility.Collapsed)
                {
                    group.Location = loc;
                    dest.Add(group);
                }
                else
                {
                    // 06/20/2011
                    // We need to set the locaition to none if we find invisible element
                    group.Location = OutlookBarGroupLocation.None;
                }
                ++copiedItems;
            }
            return currentSource;
        }

		private void ClearUIcollections()
        {
            if (_contextMenuGroups.Count > 0) _contextMenuGroups.Clear();
            if (_overflowAreaGroups.Count > 0) _overflowAreaGroups.Clear();
            if (_navigationAreaGroups.Count > 0) _navigationAreaGroups.Clear();
        }

		#region SetSelectedContentMinSize
        /// <summary>
        /// Set the min height of the selected content area using a call to this method when the property demands.
        /// </summary>
        /// <param name="minHeight"></param>
		private void SetSelectedContentMinHeight(double minHeight)
		{
			if (_mainGrid != null && _mainGrid.RowDefinitions.Count > 1)
				_mainGrid.RowDefinitions[1].MinHeight = minHeight;
		}
		#endregion //SetSelectedContentMinSize

		#region RefreshVisualStates
		private void RefreshVisualStates()
		{
			if (IsMinimized)
				VisualStateManager.GoToState(this, "Minimized", true);
			else
				VisualStateManager.GoToState(this, "Expanded", true);
		}
		#endregion //RefreshVisualStates

        #region ApplyGroupsSource
        /// <summary>
        /// Apply the GroupsSource property to the XamOutlookBar, 
        /// if the GroupsSource is null but the forceIfNull parameter is set then the Collection will be cleared.
        /// </summary>
        /// <param name="forceIfNull"></param>
        private void ApplyGroupsSource(bool forceIfNull)
        {
            if (GroupsSource != null || forceIfNull)
            {
                ClearGroups();

                GroupsItemsSource = new GroupsItemsSource(Groups, this, true);
            }
        }
		#endregion //ApplyGroupsSource

        #region ClearGroups
        private void ClearGroups()
        {
            bool cannEdit = Groups.CanEdit;
            Groups.CanEdit = true;
            Groups.Clear();
            Groups.CanEdit = cannEdit;
        }
        #endregion //ClearGroups

        #region Apply Templates and Style

        #region ApplyGroupHeaderTemplate
        private static void ApplyGroupHeaderTemplate(OutlookBarGroup gr, DataTemplate headerTemplate)
        {
            if (gr.HasLocalHeaderTemplate == null) gr.HasLocalHeaderTemplate = gr.HeaderTemplate != null && !gr.IsGenerated;
            if (gr.HasLocalHeaderTemplate == false && gr.HasLocalHeaderTemplate != null)
            {
                gr.HeaderTemplate = headerTemplate;
            }
        }
        #endregion //ApplyGroupHeaderTemplate

        #region ApplyGroupContentTemplate
        private static void ApplyGroupContentTemplate(OutlookBarGroup gr, DataTemplate contentTemplate)
        {
            if (gr.HasLocalContentTemplate == null) gr.HasLocalContentTemplate = gr.ContentTemplate != null && !gr.IsGenerated;
            if (gr.HasLocalContentTemplate == false && gr.HasLocalContentTemplate != null)
            {
                gr.ContentTemplate = contentTemplate;
            }
        }
        #endregion //ApplyGroupContentTemplate

        #region ApplyGroupStyle
        private static void ApplyGroupStyle(OutlookBarGroup gr, Style groupStyle)
        {
            if (gr.HasLocalStyle == null) gr.HasLocalStyle = gr.Style != null && !gr.IsGenerated;
            if (gr.HasLocalStyle == false && gr.HasLocalStyle != null && gr.Style != groupStyle)
            {
                gr.Style = groupStyle;
            }
        }
        #endregion //ApplyGroupStyle

        #endregion //Apply Style and Templates

        private void AddGroupTo(ObservableCollection<OutlookBarGroup> collection, int index, OutlookBarGroup group)
        {
            if (!collection.Contains(group))
                collection.Insert(index, group);
        }
		#endregion //Private Methods

		#region Event handlder methods

		#region StateChanged

		#region OnIsMinimizedChanged
		private void OnIsMinimizedChanged()
		{
            if (_internalIsMinimizedChange)
            {
                _internalIsMinimizedChange = false;
                if (_selectedGroupHeader != null)
                    _selectedGroupHeader.SetVisualState();
                return;
            }

            if( IsMinimized && !AllowMinimized )
            {
                // restoring case
                _internalIsMinimizedChange = true;
                IsMinimized = false;
                return;
            }

			_expanding = !IsMinimized;

			var args = new CancellableEventArgs();

            if (_expanding)
                RaiseNavigationPaneExpanding(args);
            else
            {
                _originalWidth = Width;
                // when the user binds Width, ActualWidth does not change, so the width is set explicitly here.
                if (!double.IsNaN(MinimizedWidth))
                    Width = MinimizedWidth;
                
                RaiseNavigationPaneMinimizing(args);
            }

			if (args.Cancel)
			{
				if (!_expanding && !double.IsNaN(MinimizedWidth))
					Width = _originalWidth;

				_internalIsMinimizedChange = true;

				IsMinimized = !IsMinimized;
			}
			else
			{
                if (_expanding)
                {
                    if (_originalWidth != -1)
                        Width = _originalWidth;
                }

                _internalIsMinimizedChange = false;
                SetupMinimized();
			}
		}
		#endregion //OnIsMinimizedChanged

		#region SetupMinimized
		private void SetupMinimized()
		{
			if (Template == null)
				return;
			
            RefreshVisualStates();
			
			RefreshCommandsState();
			
            if (_selectedGroupContent != null)
				_selectedGroupContent.SetupMinimized(IsMinimized);
			
            if (_selectedGroupHeader != null)
                _selectedGroupHeader.SetVisualState();

			RefreshGroups();

			InvalidateMeasure();

			if (IsMinimized)
				RaiseNavigationPaneMinimized(EventArgs.Empty);
			else
			{
				if (_expanding)
				{
					_expanding = false;
					RaiseNavigationPaneExpanded(EventArgs.Empty);
				}
			}
		}
		#endregion //SetupMinimized

		#endregion //StateChanged

		#region Groups_CollectionChanged
		private void Groups_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
            bool reset = e.Action == NotifyCollectionChangedAction.Reset;
            if( e.Action == NotifyCollectionChangedAction.Add) 
            {
                var style = GroupContainerStyle;
                var headerTemplate = GroupHeaderTemplate;
                var contentTemplate = GroupContentTemplate;

                foreach (OutlookBarGroup group in e.NewItems)
                {
                    var newBinding = new Binding();
                    newBinding.Source = group;
                    newBinding.Path = new PropertyPath("Visibility");
                    newBinding.Mode = BindingMode.TwoWay;
                    group.SetBinding(OutlookBarGroup.OutlookBarGroupVisibilityProperty, newBinding);

                    // -- Style
                    ApplyGroupStyle(group, style);

                    // -- HeaderTemplate
                    ApplyGroupHeaderTemplate(group, headerTemplate);

                    // -- ContentTemplate
                    ApplyGroupContentTemplate(group, contentTemplate);
                  }
            }

            // only applies when the collection is reseted
            VerifySelectedGroup(reset);
            RefreshAll(reset, true);
		}
		#endregion//Groups_CollectionChanged

		#region HorizontalSplitter
		private void HorizontalSplitter_DragStarted(object sender, DragStartedEventArgs e)
		{
			if ( IsMinimized && ShowPopup(false) )
				_horizontalSplitter.CancelDrag();
			
			_horizontalSplitterDeltaH = 0.0;
		}

		private void HorizontalSplitter_DragCompleted(object sender, DragCompletedEventArgs e)
		{
			_horizontalSplitterDeltaH = 0.0;
		}

		private void HorizontalSplitter_DragDelta(object sender, DragDeltaEventArgs e)
		{
			_horizontalSplitterDeltaH += e.VerticalChange;
			double itemHeight;

			// Dragging down
			if (_horizontalSplitterDeltaH > 0)
			{
				if (_navigationAreaGroups.Count > 0)
				{
					itemHeight = _navigationAreaGroups[_navigationAreaGroups.Count - 1].ActualHeight;
					if (_horizontalSplitterDeltaH >= itemHeight && NavigationAreaMaxGroupsResolved >= _navigationAreaGroups.Count)
					{
						_horizontalSplitterDeltaH -= itemHeight;
						NavigationAreaMaxGroups = _navigationAreaGroups.Count - 1;
					}
				}
			}
			// Dragging up
			else
			{
				if ( -_horizontalSplitterDeltaH >= _lastGroupHeight && _navigationAreaGroups.Count < VisibleGroupsCount && _navigationAreaGroups.Count >= NavigationAreaMaxGroupsResolved)
				{
					_horizontalSplitterDeltaH += _lastGroupHeight;
					NavigationAreaMaxGroups = _navigationAreaGroups.Count + 1;
				}
			}
		}
		#endregion //HorizontalSplitter

		#region XamWebOutlookBar_Loaded
		private void XamWebOutlookBar_Loaded(object sender, RoutedEventArgs e)
		{
			_selectionInitialized = false;
			if (!_isLoaded)
			{
				_isLoaded = true;
				ApplyGroupsSource(false);
				_groups.Reset();
			}
			SetupMinimized();
		}
		#endregion //XamWebOutlookBar_Loaded

		#region XamWebOutlookBar_SizeChanged
		private void XamWebOutlookBar_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// To handle change IsMinimized depends on control width

            if (!double.IsNaN(MinimizedWidthThreshold))
            {
                if (IsMinimized)
                {
                    Size newSize = e.NewSize;
                    if (newSize.Width > MinimizedWidthThreshold)
                    {
                        _lastExpandedActualWidth = e.NewSize.Width;
                        _originalWidth = Width;

                        IsMinimized = false;
                    }
                }
                else
                {
                    if (e.NewSize.Width < MinimizedWidthThreshold)
                    {
                        IsMinimized = true;
                    }
                    else
                    {
                        _lastExpandedActualWidth = ActualWidth;
                        _originalWidth = Width;
                    }
                }
            }
            if (!_isProperlySized)
                InvalidateMeasure();
		}
		#endregion //XamWebOutlookBar_SizeChanged

		#region NavigationAreaLoaded
		private void NavigationAreaLoaded(object sender, RoutedEventArgs e)
		{
			_navigationAreaIsLoaded = true;
			_navigationAreaIC.Loaded -= NavigationAreaLoaded;
		}
		#endregion //NavigationAreaLoaded
		#endregion //Event handlder methods
		#endregion //Methods

		#region Constructor (XamOutlookBar)
		/// <summary>
		/// Initializes a new instance of the <see cref="T:XamOutlookBar"/> class.
		/// </summary>
		public XamOutlookBar()
		{
			DefaultStyleKey = typeof(XamOutlookBar);
            
			_contextMenuGroups = new ObservableCollection<OutlookBarGroup>();
            _navigationAreaGroups = new ObservableCollection<OutlookBarGroup>();
            _overflowAreaGroups = new ObservableCollection<OutlookBarGroup>();
			
            SetGroups(new OutlookBarGroupCollection(this));

			StringSettings = new StringSettings();
			this.Loaded += XamWebOutlookBar_Loaded;

			this.SizeChanged += XamWebOutlookBar_SizeChanged;

            CanShowOptions = true;

			CommandSourceManager.RegisterCommandTarget(this);

			if (DesignerProperties.GetIsInDesignMode(this))
			{
				var dummy = new XamMenuItem();
			}
		}
		#endregion //Constructor

		#region Overrides
        #region OnApplyTemplate
		/// <summary>
		/// Builds the visual tree for the <see cref="XamOutlookBar"/> when a new template is applied.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			if (_navigationAreaIC != null)
				_navigationAreaIC.ItemsSource = null;

			if (_groupOverflowArea != null)
				_groupOverflowArea.OutlookBar = null;
			
            if (_selectedGroupContent != null)
				_selectedGroupContent.OutlookBar = null;
			
            if (_selectedGroupHeader != null)
				_selectedGroupHeader.OutlookBar = null;

			_groupOverflowArea = GetTemplateChild("OverflowArea") as GroupOverflowArea;
			_navigationAreaIC = GetTemplateChild("NavigationArea") as ItemsControl;
			_selectedGroupContent = GetTemplateChild("SelectedGroupContent") as SelectedGroupContent;
			_selectedGroupHeader = GetTemplateChild("SelectedGroupHeader") as SelectedGroupHeader;

			if (_groupOverflowArea != null)
				_groupOverflowArea.OutlookBar = this;
			
            if (_selectedGroupContent != null)
				_selectedGroupContent.OutlookBar = this;
			
            if (_selectedGroupHeader != null)
				_selectedGroupHeader.OutlookBar = this;

			_mainGrid = GetTemplateChild("MainGrid") as Grid;

			// _horizontalSplitter
			if (_horizontalSplitter != null)
			{
				_horizontalSplitter.DragDelta -= HorizontalSplitter_DragDelta;
				_horizontalSplitter.DragCompleted -= HorizontalSplitter_DragCompleted;
                _horizontalSplitter.DragStarted -= HorizontalSplitter_DragStarted;
			}

			_horizontalSplitter = GetTemplateChild("Splitter") as Thumb;

			if (_horizontalSplitter != null)
			{
                _horizontalSplitter.DragDelta += HorizontalSplitter_DragDelta;
				_horizontalSplitter.DragCompleted += HorizontalSplitter_DragCompleted;
				_horizontalSplitter.DragStarted += HorizontalSplitter_DragStarted;
			}
            
			SetSelectedContentMinHeight(SelectedAreaMinHeight);

            if (_navigationAreaIC != null)
            {
                _navigationAreaIC.Loaded += NavigationAreaLoaded;
                _navigationAreaIC.ItemsSource = _navigationAreaGroups;
            }
            
            if (_groupOverflowArea != null)
            {
                // In some cases Silverlight does not run the template of GroupOverflowArea in the OnApplyTemplate which causes a crash,
                // so the template of GroupOverflowArea is applied here.
                if (_groupOverflowArea.Template == null)
                    _groupOverflowArea.ApplyTemplate();
            }
            
			if (IsMinimized)
				SetupMinimized();
		}
		#endregion //OnApplyTemplate

		#region OnCreateAutomationPeer
		/// <summary>
		/// Returns an automation peer for the <see cref="XamOutlookBar"/>.
		/// </summary>
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new XamOutlookBarAutomationPeer(this);
		}
		#endregion //OnCreateAutomationPeer

		#region MeasureOverride
		/// <summary>
		/// Measures the <see cref="XamOutlookBar"/>.
		/// </summary>
		protected override Size MeasureOverride(Size availableSize)
		{
			if (!_isLoaded)
				VerifySelectedGroup(true);

			Size desiredSize;
			if (_isMeasured)
			{
				desiredSize = base.MeasureOverride(availableSize);
				_isProperlySized = true;
			}
			else
				desiredSize = base.MeasureOverride(new Size(double.PositiveInfinity, 10.0));

			_isMeasured = true;
			return desiredSize;
		}
		#endregion //MeasureOverride

		#region ArrangeOverride
		/// <summary>
		/// Arranges the <see cref="XamOutlookBar"/> and moves one group between the areas when needed.
		/// </summary>
		protected override Size ArrangeOverride(Size finalSize)
		{
			Size arrangedSize = base.ArrangeOverride(finalSize);
			bool groupMoved = true;

			CheckUIcollections();

			if (MustRemoveGroupFromNavigationArea(finalSize.Height))
				RemoveGroupFromNavigationArea();
			else if (CanGetGroupToNavigationArea())
				GetFirstFreeGroupToNavigationArea();
			else if (MustRemoveGroupFromOverflowArea())
				RemoveGroupFromOverflowArea();
			else if (CanGetGroupToOverflowArea())
				GetGroupToOverflowArea();
			else
				groupMoved = false;

			if (groupMoved)
				RefreshCommandsState();

			return arrangedSize;
		}
		#endregion //ArrangeOverride
		#endregion //Overrides

		#region Property changed callbacks
		#region OnAllowMinimizedChanged
		private static void OnAllowMinimizedChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
		    var outlookBar = target as XamOutlookBar;
		    if (outlookBar == null) return;
            // update current minimized state taking into account new AllowMinimized property value
		    outlookBar.IsMinimized = outlookBar.IsMinimized && outlookBar.AllowMinimized;
		}
		#endregion //OnAllowMinimizedChanged

        #region OnDefaultLargeIconTemplateChanged
        private static void OnDefaultLargeIconTemplateChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            var outlookBar = target as XamOutlookBar;
            if (outlookBar == null) return;
            outlookBar.RefreshGroupsIcons();
        }
        #endregion //OnDefaultLargeIconTemplateChanged

        #region OnDefaultSmallIconTemplateChanged
        private static void OnDefaultSmallIconTemplateChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            var outlookBar = target as XamOutlookBar;
            if (outlookBar == null) return;
            outlookBar.RefreshGroupsIcons();
        }
        #endregion //OnDefaultSmallIconTemplateChanged

        #region OnGroupsSourceChanged
		private static void OnGroupsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
            var outlookBar = d as XamOutlookBar;
            if (outlookBar == null) return;

            if (outlookBar._throwCannotSetGroupsSource)
            {
                outlookBar._throwCannotSetGroupsSource = false;
                throw new InvalidOperationException(StringSettings.GetString("LE_CannotSetGroupSource"));
            }
            if (outlookBar.Groups.Count > 0 && e.OldValue == null && e.NewValue != null)
            {
                // the GroupsSource is reset and the exception is thrown from the nested property change.
                outlookBar._throwCannotSetGroupsSource = true;
                outlookBar.GroupsSource = null;
            }
            else
            // 6/7/11: avoids an error in the VS designer when moving XamAppNavigation, as the groups collection must be empty
              {
                if (outlookBar._isLoaded)
                    outlookBar.ApplyGroupsSource(true);
                else
                    outlookBar.ClearGroups();
              }
		}
		#endregion //OnGroupsSourceChanged

        #region OnGroupContainerStyleChanged
        private static void OnGroupContainerStyleChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            var outlookBar = target as XamOutlookBar;
            if (outlookBar != null)
            {
                var style = e.NewValue as Style;
                foreach (OutlookBarGroup gr in outlookBar.Groups)
                {
                    ApplyGroupStyle(gr, style);
                }
                outlookBar.RefreshGroups();
            }
        }
        #endregion //OnGroupContainerStyleChanged

        #region OnGroupContentTemplateChanged
        private static void OnGroupContentTemplateChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            var outlookBar = target as XamOutlookBar;
            if (outlookBar != null)
            {
                var contentTemplate = e.NewValue as DataTemplate;
                foreach (OutlookBarGroup gr in outlookBar.Groups)
                {
                    ApplyGroupContentTemplate(gr, contentTemplate);
                }
            }
        }
        #endregion //OnGroupContentTemplateChanged

        #region OnGroupHeaderTemplateChanged
        private static void OnGroupHeaderTemplateChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            var outlookBar = target as XamOutlookBar;
            if (outlookBar != null)
            {
                var headerTemplate = e.NewValue as DataTemplate;
                foreach (OutlookBarGroup gr in outlookBar.Groups)
                {
                    ApplyGroupHeaderTemplate(gr, headerTemplate);
                }
            }
        }
        #endregion //OnGroupHeaderTemplateChanged

        #region OnHorizontalSplitterStyleChanged
        private static void OnHorizontalSplitterStyleChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
        }
		#endregion //OnHorizontalSplitterStyleChanged

        #region OnIsMinimizedChanged
		private static void OnIsMinimizedChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
            var outlookBar = target as XamOutlookBar;
            if (outlookBar == null) return;
			outlookBar.OnIsMinimizedChanged();
		}
		#endregion //OnIsMinimizedChanged

		#region OnMinimizedWidthChanged
		private static void OnMinimizedWidthChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			var outlookBar = target as XamOutlookBar;
            if (outlookBar != null)
				outlookBar.SetupMinimizedWidth();
		}

		private void SetupMinimizedWidth()
		{
			if (IsMinimized)
			{
				if ( _originalWidth < 0.0 )
					_originalWidth = Width;
				Width = MinimizedWidth;
			}
			else
                ResolveMinimizedState();
		}

        private void ResolveMinimizedState()
        {
            // Set the state of the control when changing size properties.
            if (!Double.IsNaN(MinimizedWidthThreshold) && Template != null)
            {
                if (ActualWidth > MinimizedWidthThreshold)
                    IsMinimized = false;

                if (ActualWidth < MinimizedWidthThreshold)
                    IsMinimized = true;
            }
        }
        #endregion //OnMinimizedWidthChanged

        #region OnMinimizeToggleButtonStyleChanged
        private static void OnMinimizeToggleButtonStyleChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion //OnMinimizeToggleButtonStyleChanged

        #region OnNavigationPaneToggleButtonStyleChanged
        private static void OnNavigationPaneToggleButtonStyleChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            XamOutlookBar outlookBar = target as XamOutlookBar;
        }
        #endregion //OnNavigationPaneToggleButtonStyleChanged

        #region OnNavigationAreaMaxGroupsChanged
        private static void OnNavigationAreaMaxGroupsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var outlookBar = d as XamOutlookBar;
            if (outlookBar == null) return;
            outlookBar.InvalidateArrange();
        }
        #endregion //OnNavigationAreaMaxGroupsChanged

        #region OnNavigationPaneOptionsControlStyleChanged
        private static void OnNavigationPaneOptionsControlStyleChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion //OnNavigationPaneOptionsControlStyleChanged

        #region OnPopupLocationChanged
        private static void OnPopupLocationChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            XamOutlookBar outlookBar = target as XamOutlookBar;
        }
		#endregion //OnPopupLocationChanged

        #region OnReserveSpaceForLargeImageChanged
        private static void OnReserveSpaceForLargeImageChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            var outlookBar = target as XamOutlookBar;
            if (outlookBar == null) return;
            outlookBar.RefreshGroups();
        }
        #endregion //OnReserveSpaceForLargeImageChanged

        #region OnSelectedAreaMinHeightChanged
        private static void OnSelectedAreaMinHeightChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            var outlookBar = target as XamOutlookBar;
            if (outlookBar == null) return;
            outlookBar.SetSelectedContentMinHeight((double)e.NewValue);

        }
        #endregion //OnSelectedAreaMinHeightChanged

        #region OnSelectedGroupChangedCallback
        private static void OnSelectedGroupChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            XamOutlookBar outlookBar = (XamOutlookBar)obj;

            if ( outlookBar._restoringOldSelection)
            {
                outlookBar._restoringOldSelection = false;
                return;
            }
            // 9/12/11 - avoids an error closing the dropdown in a new layout
            // Only if the selection is approved, do not make this logic inside approve selection.
            if ( !outlookBar.ApproveNewSelection((OutlookBarGroup)args.NewValue, (OutlookBarGroup)args.OldValue) )
            {
                outlookBar._restoringOldSelection = true;
                // when selection is canceled restore the last selected group and exit (SelectedGroup.SelectedGroup has not to be set)
                outlookBar.SelectedGroup = (OutlookBarGroup)args.OldValue;
            }
            else
            {
                if (outlookBar.SelectedGroup != null)
                    outlookBar.SelectedGroup.IsSelected = true;

                OutlookBarGroup gr = (OutlookBarGroup)args.OldValue;
                if (gr != null)
                    gr.IsSelected = false;

                SelectedGroupChangedEventArgs e = new SelectedGroupChangedEventArgs((OutlookBarGroup)args.OldValue, (OutlookBarGroup)args.NewValue);
                outlookBar.RaiseSelectedGroupChanged(e);
            }
        }
        #endregion //OnSelectedGroupChangedCallback

        #region ApproveNewSelection
        internal bool SelectGroup(OutlookBarGroup gr, bool isSelectedNewValue)
        {
            OutlookBarGroup newValue = isSelectedNewValue ? gr : null;

            if( SelectedGroup == gr && ! isSelectedNewValue )
            {
                // Lets code toggle off the OutlookBarGroup.IsSelected property
                SelectedGroup = null;
                return false;
            }

            if(SelectedGroup == gr || newValue == null)
                return isSelectedNewValue;
            
            return SelectionApproved(gr);
            
        }

        private bool SelectionApproved(OutlookBarGroup gr)
        {
            OutlookBarGroup old = SelectedGroup;
            SelectedGroup = gr;
            bool isSelected = SelectedGroup == gr;  // the SelectedGroupChanging event may have cancelled the change

            if (isSelected && old != null && old != SelectedGroup)
            // 8/5/11
            // variable old is valid to use when the group is really selected
                old.IsSelected = false;
            
            return isSelected;
        }


        private bool ApproveNewSelection(OutlookBarGroup newSelection, OutlookBarGroup oldSelection)
        {
            if( oldSelection == newSelection )
                return true;

            SelectedGroupChangingEventArgs e = new SelectedGroupChangingEventArgs(oldSelection, newSelection);
            RaiseSelectedGroupChanging(e);
            return !e.Cancel;
        }
        #endregion //ApproveNewSelection

        #region OnShowGroupHeaderAsToolTipChanged
        private static void OnShowGroupHeaderAsToolTipChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            var outlookBar = target as XamOutlookBar;
            if (outlookBar == null) return;
            outlookBar.RefreshGroups();
        }
        #endregion //OnShowGroupHeaderAsToolTipChanged

        #region OnShowFewerButtonsIconTemplateChanged
        private static void OnShowFewerButtonsIconTemplateChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            XamOutlookBar outlookBar = target as XamOutlookBar;
        }
		#endregion //OnShowFewerButtonsIconTemplateChanged

        #region OnShowMoreButtonsIconTemplateChanged
        private static void OnShowMoreButtonsIconTemplateChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            XamOutlookBar outlookBar = target as XamOutlookBar;
        }
        #endregion //OnShowMoreButtonsIconTemplateChanged

        #region OnShowToolTipsChanged
        private static void OnShowToolTipsChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            var outlookBar = target as XamOutlookBar;
            if (outlookBar == null) return;
            outlookBar.RefreshGroups();
        }
        #endregion //OnShowToolTipsChanged

		#region OnStringSettingsChanged

		private static void OnStringSettingsChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
		}
		#endregion //OnStringSettingsChanged
		#endregion //Property changed callbacks

		#region Events

        #region GroupsReset
		/// <summary>
		/// Raises the <see cref="GroupsReset"/> event.
		/// </summary>
		protected virtual void OnGroupsReset(EventArgs args)
		{
			if (GroupsReset != null)
				GroupsReset(this, args);
		}

		internal void RaiseGroupsReset(EventArgs args)
		{
			OnGroupsReset(args);
		}
        #endregion //GroupsReset

        #region NavigationPaneExpanding
        /// <summary>
		/// Raises the <see cref="NavigationPaneExpanding"/> event.
		/// </summary>
		protected virtual void OnNavigationPaneExpanding(CancellableEventArgs args)
		{
			if (NavigationPaneExpanding != null)
				NavigationPaneExpanding(this, args);
		}

		internal void RaiseNavigationPaneExpanding(CancellableEventArgs args)
		{
			OnNavigationPaneExpanding(args);
		}
        #endregion //NavigationPaneExpanding

		#region NavigationPaneExpanded
		/// <summary>
		/// Raises the <see cref="NavigationPaneExpanded"/> event.
		/// </summary>
		protected virtual void OnNavigationPaneExpanded(EventArgs args)
		{
			if (NavigationPaneExpanded != null)
				NavigationPaneExpanded(this, args);
		}

		internal void RaiseNavigationPaneExpanded(EventArgs args)
		{
			OnNavigationPaneExpanded(args);
		}
        #endregion //NavigationPaneExpanded

        #region NavigationPaneMinimizing
        /// <summary>
		/// Raises the <see cref="NavigationPaneMinimizing"/> event.
		/// </summary>
		protected virtual void OnNavigationPaneMinimizing(CancellableEventArgs args)
		{
			if (NavigationPaneMinimizing != null)
				NavigationPaneMinimizing(this, args);
		}

		internal void RaiseNavigationPaneMinimizing(CancellableEventArgs args)
		{
			OnNavigationPaneMinimizing(args);
		}
        #endregion //NavigationPaneMinimizing

        #region NavigationPaneMinimized
		/// <summary>
		/// Raises the <see cref="NavigationPaneMinimized"/> event.
		/// </summary>
		protected virtual void OnNavigationPaneMinimized(EventArgs args)
		{
			if (NavigationPaneMinimized != null)
				NavigationPaneMinimized(this, args);
		}

		internal void RaiseNavigationPaneMinimized(EventArgs args)
		{
			OnNavigationPaneMinimized(args);
		}
        #endregion //NavigationPaneMinimized

        #region SelectedGroupChanging
		/// <summary>
		/// Raises the <see cref="SelectedGroupChanging"/> event.
		/// </summary>
		protected virtual void OnSelectedGroupChanging(SelectedGroupChangingEventArgs args)
		{
			if (SelectedGroupChanging != null)
				SelectedGroupChanging(this, args);
		}

		internal void RaiseSelectedGroupChanging(SelectedGroupChangingEventArgs args)
		{
			OnSelectedGroupChanging(args);
		}
        #endregion //SelectedGroupChanging

        #region SelectedGroupChanged
		/// <summary>
		/// Raises the <see cref="SelectedGroupChanged"/> event.
		/// </summary>
		protected virtual void OnSelectedGroupChanged(SelectedGroupChangedEventArgs args)
		{
		    if (SelectedGroupChanged != null)
                SelectedGroupChanged(this, args);
		}

		internal void RaiseSelectedGroupChanged(SelectedGroupChangedEventArgs args)
		{
			OnSelectedGroupChanged(args);
		}
        #endregion //SelectedGroupChanged

        #region SelectedGroupPopupClosed
		/// <summary>
		/// Raises the <see cref="SelectedGroupPopupClosed"/> event.
		/// </summary>
		protected virtual void OnSelectedGroupPopupClosed(SelectedGroupPopupClosedEventArgs args)
		{
			if (SelectedGroupPopupClosed != null)
				SelectedGroupPopupClosed(this, args);
		}

		internal void RaiseSelectedGroupPopupClosed(SelectedGroupPopupClosedEventArgs args)
		{
			OnSelectedGroupPopupClosed(args);
		}
        #endregion //SelectedGroupPopupClosed

        #region SelectedGroupPopupClosing
		/// <summary>
		/// Raises the <see cref="SelectedGroupPopupClosing"/> event.
		/// </summary>
		protected virtual void OnSelectedGroupPopupClosing(CancellableEventArgs args)
		{
			if (SelectedGroupPopupClosing != null)
				SelectedGroupPopupClosing(this, args);
		}

		internal void RaiseSelectedGroupPopupClosing(CancellableEventArgs args)
		{
			OnSelectedGroupPopupClosing(args);
		}
        #endregion //SelectedGroupPopupClosing

        #region SelectedGroupPopupOpened
		/// <summary>
		/// Raises the <see cref="SelectedGroupPopupOpened"/> event.
		/// </summary>
		protected virtual void OnSelectedGroupPopupOpened(EventArgs args)
		{
			if (SelectedGroupPopupOpened != null)
				SelectedGroupPopupOpened(this, args);
		}

		internal void RaiseSelectedGroupPopupOpened(EventArgs args)
		{
			OnSelectedGroupPopupOpened(args);
		}
        #endregion //SelectedGroupPopupOpened

        #region SelectedGroupPopupOpening
		/// <summary>
		/// Raises the <see cref="SelectedGroupPopupOpening"/> event.
		/// </summary>
		protected virtual void OnSelectedGroupPopupOpening(CancellableEventArgs args)
		{
			if (SelectedGroupPopupOpening != null)
				SelectedGroupPopupOpening(this, args);
		}

		internal void RaiseSelectedGroupPopupOpening(CancellableEventArgs args)
		{
			OnSelectedGroupPopupOpening(args);
		}
        #endregion //SelectedGroupPopupOpening

        #endregion //Events



        #region ICommandTarget Members

        /// <summary>
        /// See <see cref="Infragistics.ICommandTarget"/>
        /// </summary>
        protected virtual object GetParameter(Infragistics.Controls.CommandSource source)
        {
            if (source.Command is XamOutlookBarCommandBase)
                return this;

            return null;
        }
		/// <summary>
		/// See <see cref="Infragistics.ICommandTarget"/>
		/// </summary>
        protected virtual bool SupportsCommand(System.Windows.Input.ICommand command)
        {
            return command is XamOutlookBarCommandBase;
        }
        #region ICommandTarget Explicit Members

        bool ICommandTarget.SupportsCommand(ICommand command)
        {
            return SupportsCommand(command);
        }
        object ICommandTarget.GetParameter(Infragistics.Controls.CommandSource source)
        {
            return GetParameter(source);
        }

        #endregion

        #region RefreshCommandsState
        private static void RefreshCommandsState()
        {
            CommandSourceManager.NotifyCanExecuteChanged(typeof(ShowFewerButtonsCommand));
            CommandSourceManager.NotifyCanExecuteChanged(typeof(ShowMoreButtonsCommand));
            CommandSourceManager.NotifyCanExecuteChanged(typeof(ShowOptionsCommand));
            CommandSourceManager.NotifyCanExecuteChanged(typeof(ShowPopupCommand));
        }
        #endregion //RefreshCommandsState

        #endregion

        #region IProvidePropertyPersistenceSettings Members

        /// <summary>
        /// See <see cref="Infragistics.IProvidePropertyPersistenceSettings"/>
        /// </summary>
        protected virtual List<string> PropertiesToIgnore
        {
            get
            {
                List<string> props = new List<string>();
                if (GroupsSource != null)
                {
                    props.AddRange(new string[] { "GroupsSource", "Groups" });
                }
                props.Add("SelectedGroup");
                return props;
            }
        }
		#region IProvidePropertyPersistenceSettings Explicit Members

        List<string> IProvidePropertyPersistenceSettings.PropertiesToIgnore
        {
            get { return this.PropertiesToIgnore; }
        }

		#endregion

		#region IProvidePropertyPersistenceSettings Explicit Members

        List<string> IProvidePropertyPersistenceSettings.PriorityProperties
        {
			get { return PriorityProperties; }
        }

		#endregion

		/// <summary>
		/// See <see cref="Infragistics.IProvidePropertyPersistenceSettings"/>
		/// </summary>
		protected virtual List<string> PriorityProperties
		{
			get { return null; }
		}
		/// <summary>
		/// See <see cref="Infragistics.IProvidePropertyPersistenceSettings"/>
		/// </summary>
        protected virtual void FinishedLoadingPersistence()
        {
        }

		#region IProvidePropertyPersistenceSettings Explicit Members

        void IProvidePropertyPersistenceSettings.FinishedLoadingPersistence()
        {
            this.FinishedLoadingPersistence();
        }

        #endregion

        #endregion
    }
}
