using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Controls.Menus
{
	/// <summary>
	/// A group of a <see cref="XamOutlookBar"/>: its header (and icons) stands in the navigation area, the overflow area
	/// or the overflow context menu, and its content is shown in the selected group area when it is selected.
	/// </summary>
	[TemplateVisualState(GroupName = OutlookBarGroupVisualStates.CommonStates.GroupName, Name = OutlookBarGroupVisualStates.CommonStates.Normal)]
	[TemplateVisualState(GroupName = OutlookBarGroupVisualStates.CommonStates.GroupName, Name = OutlookBarGroupVisualStates.CommonStates.Selected)]
	[TemplateVisualState(GroupName = OutlookBarGroupVisualStates.CommonStates.GroupName, Name = OutlookBarGroupVisualStates.CommonStates.MouseOverGroup)]
	[TemplateVisualState(GroupName = OutlookBarGroupVisualStates.CommonStates.GroupName, Name = OutlookBarGroupVisualStates.CommonStates.HoverAndSelected)]
	[TemplateVisualState(GroupName = OutlookBarGroupVisualStates.DisplayStates.GroupName, Name = OutlookBarGroupVisualStates.DisplayStates.IconAndHeader)]
	[TemplateVisualState(GroupName = OutlookBarGroupVisualStates.DisplayStates.GroupName, Name = OutlookBarGroupVisualStates.DisplayStates.SmallIconOnly)]
	[TemplateVisualState(GroupName = OutlookBarGroupVisualStates.DisplayStates.GroupName, Name = OutlookBarGroupVisualStates.DisplayStates.LargeIconOnly)]
	[TemplateVisualState(GroupName = OutlookBarGroupVisualStates.LargeIconSpaceStates.GroupName, Name = OutlookBarGroupVisualStates.LargeIconSpaceStates.ReserveSpace)]
	[TemplateVisualState(GroupName = OutlookBarGroupVisualStates.LargeIconSpaceStates.GroupName, Name = OutlookBarGroupVisualStates.LargeIconSpaceStates.NoSpace)]
	public class OutlookBarGroup : HeaderedContentControl
	{
		#region Members
		/// <summary>
		/// Identifies the <see cref="IsSelected"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool),
				typeof(OutlookBarGroup), new PropertyMetadata(false, OnIsSelectedChanged));

		/// <summary>
		/// Identifies the <see cref="LargeIconTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LargeIconTemplateProperty = DependencyProperty.Register("LargeIconTemplate", typeof(DataTemplate),
				typeof(OutlookBarGroup), new PropertyMetadata(null, OnIconTemplateChanged));

		/// <summary>
		/// Identifies the <see cref="SmallIconTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SmallIconTemplateProperty = DependencyProperty.Register("SmallIconTemplate", typeof(DataTemplate),
				typeof(OutlookBarGroup), new PropertyMetadata(null, OnIconTemplateChanged));

		private static readonly DependencyPropertyKey LargeIconTemplateResolvedPropertyKey = DependencyProperty.RegisterReadOnly("LargeIconTemplateResolved",
				typeof(DataTemplate), typeof(OutlookBarGroup), new PropertyMetadata(null));

		/// <summary>
		/// Identifies the <see cref="LargeIconTemplateResolved"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LargeIconTemplateResolvedProperty = LargeIconTemplateResolvedPropertyKey.DependencyProperty;

		private static readonly DependencyPropertyKey SmallIconTemplateResolvedPropertyKey = DependencyProperty.RegisterReadOnly("SmallIconTemplateResolved",
				typeof(DataTemplate), typeof(OutlookBarGroup), new PropertyMetadata(null));

		/// <summary>
		/// Identifies the <see cref="SmallIconTemplateResolved"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SmallIconTemplateResolvedProperty = SmallIconTemplateResolvedPropertyKey.DependencyProperty;

		/// <summary>
		/// Identifies the <see cref="Location"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LocationProperty = DependencyProperty.Register("Location", typeof(OutlookBarGroupLocation),
				typeof(OutlookBarGroup), new PropertyMetadata(OutlookBarGroupLocation.None, OnLocationChanged));

		/// <summary>
		/// Identifies the <see cref="OutlookBar"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty OutlookBarProperty = DependencyProperty.Register("OutlookBar", typeof(XamOutlookBar),
				typeof(OutlookBarGroup), new PropertyMetadata(null, OnOutlookBarChanged));

		/// <summary>
		/// Mirrors the group's <see cref="UIElement.Visibility"/> (the outlook bar binds it) so that the outlook bar
		/// moves the group in or out of its areas when it is shown or hidden.
		/// </summary>
		internal static readonly DependencyProperty OutlookBarGroupVisibilityProperty = DependencyProperty.Register("OutlookBarGroupVisibility",
				typeof(Visibility), typeof(OutlookBarGroup), new PropertyMetadata(Visibility.Visible, OnOutlookBarGroupVisibilityChanged));

		private bool _restoringIsSelected;
		private bool _isMouseOver;
		#endregion //Members

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="OutlookBarGroup"/> class.
		/// </summary>
		public OutlookBarGroup()
		{
			DefaultStyleKey = typeof(OutlookBarGroup);
			InitialOrder = int.MaxValue;
			IsVisibleOnStart = true;
		}
		#endregion //Constructor

		#region Properties
		/// <summary>
		/// Gets or sets whether this group is the <see cref="XamOutlookBar.SelectedGroup"/>.
		/// </summary>
		public bool IsSelected
		{
			get { return (bool)GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}

		/// <summary>
		/// Gets or sets the template of the large icon, shown in the navigation area.
		/// </summary>
		public DataTemplate LargeIconTemplate
		{
			get { return (DataTemplate)GetValue(LargeIconTemplateProperty); }
			set { SetValue(LargeIconTemplateProperty, value); }
		}

		/// <summary>
		/// Gets or sets the template of the small icon, shown in the overflow area.
		/// </summary>
		public DataTemplate SmallIconTemplate
		{
			get { return (DataTemplate)GetValue(SmallIconTemplateProperty); }
			set { SetValue(SmallIconTemplateProperty, value); }
		}

		/// <summary>
		/// Gets the large icon template in use: the group's own or else the outlook bar's <see cref="XamOutlookBar.DefaultLargeIconTemplate"/>.
		/// </summary>
		public DataTemplate LargeIconTemplateResolved
		{
			get { return (DataTemplate)GetValue(LargeIconTemplateResolvedProperty); }
		}

		/// <summary>
		/// Gets the small icon template in use: the group's own or else the outlook bar's <see cref="XamOutlookBar.DefaultSmallIconTemplate"/>.
		/// </summary>
		public DataTemplate SmallIconTemplateResolved
		{
			get { return (DataTemplate)GetValue(SmallIconTemplateResolvedProperty); }
		}

		/// <summary>
		/// Gets the area of the <see cref="XamOutlookBar"/> where the group stands.
		/// </summary>
		public OutlookBarGroupLocation Location
		{
			get { return (OutlookBarGroupLocation)GetValue(LocationProperty); }
			internal set { SetValue(LocationProperty, value); }
		}

		/// <summary>
		/// Gets the <see cref="XamOutlookBar"/> the group belongs to.
		/// </summary>
		public XamOutlookBar OutlookBar
		{
			get { return (XamOutlookBar)GetValue(OutlookBarProperty); }
			internal set { SetValue(OutlookBarProperty, value); }
		}

		/// <summary>
		/// The position of the group when the navigation pane options dialog opened, for its reset.
		/// </summary>
		internal int InitialOrder { get; set; }

		/// <summary>
		/// Whether the group was visible when the navigation pane options dialog opened, for its reset.
		/// </summary>
		internal bool IsVisibleOnStart { get; set; }

		/// <summary>
		/// Whether the group was created from an item of the <see cref="XamOutlookBar.GroupsSource"/>.
		/// </summary>
		internal bool IsGenerated { get; set; }

		/// <summary>
		/// Whether the header template was set on the group itself (null until the outlook bar first looks).
		/// </summary>
		internal bool? HasLocalHeaderTemplate { get; set; }

		/// <summary>
		/// Whether the content template was set on the group itself (null until the outlook bar first looks).
		/// </summary>
		internal bool? HasLocalContentTemplate { get; set; }

		/// <summary>
		/// Whether the style was set on the group itself (null until the outlook bar first looks).
		/// </summary>
		internal bool? HasLocalStyle { get; set; }
		#endregion //Properties

		#region Methods
		/// <summary>
		/// Applies the template and shows the group's current state.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			RefreshVisualState();
		}

		/// <summary>
		/// Selects the group when it is clicked.
		/// </summary>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			if (e.Handled)
				return;

			IsSelected = true;
			e.Handled = true;
		}

		/// <summary>
		/// Shows the hover state.
		/// </summary>
		protected override void OnMouseEnter(MouseEventArgs e)
		{
			base.OnMouseEnter(e);
			_isMouseOver = true;
			RefreshVisualState();
		}

		/// <summary>
		/// Leaves the hover state.
		/// </summary>
		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);
			_isMouseOver = false;
			RefreshVisualState();
		}

		/// <summary>
		/// Goes to the visual states of the group's selection, area and the outlook bar's settings.
		/// </summary>
		internal void RefreshVisualState()
		{
			XamOutlookBar bar = OutlookBar;

			string common;
			if (IsSelected)
				common = _isMouseOver ? OutlookBarGroupVisualStates.CommonStates.HoverAndSelected : OutlookBarGroupVisualStates.CommonStates.Selected;
			else
				common = _isMouseOver ? OutlookBarGroupVisualStates.CommonStates.MouseOverGroup : OutlookBarGroupVisualStates.CommonStates.Normal;

			string display;
			if (Location == OutlookBarGroupLocation.OverflowArea)
				display = OutlookBarGroupVisualStates.DisplayStates.SmallIconOnly;
			else if (bar != null && bar.IsMinimized)
				display = OutlookBarGroupVisualStates.DisplayStates.LargeIconOnly;
			else
				display = OutlookBarGroupVisualStates.DisplayStates.IconAndHeader;

			string space = bar == null || bar.ReserveSpaceForLargeImage
				? OutlookBarGroupVisualStates.LargeIconSpaceStates.ReserveSpace
				: OutlookBarGroupVisualStates.LargeIconSpaceStates.NoSpace;

			VisualStateManager.GoToState(this, common, false);
			VisualStateManager.GoToState(this, display, false);
			VisualStateManager.GoToState(this, space, false);

			ToolTipService.SetToolTip(this, bar != null && bar.ShowToolTips && bar.ShowGroupHeaderAsToolTip ? Header : null);
		}

		/// <summary>
		/// Resolves the small icon template again (the group's or the outlook bar's default).
		/// </summary>
		/// <param name="refreshVisualState">Whether the visual state is refreshed too.</param>
		internal void RaiseSmallIconTemplateResolvedChanged(bool refreshVisualState)
		{
			XamOutlookBar bar = OutlookBar;
			SetValue(SmallIconTemplateResolvedPropertyKey, SmallIconTemplate ?? (bar != null ? bar.DefaultSmallIconTemplate : null));
			if (refreshVisualState)
				RefreshVisualState();
		}

		/// <summary>
		/// Resolves the large icon template again (the group's or the outlook bar's default).
		/// </summary>
		/// <param name="refreshVisualState">Whether the visual state is refreshed too.</param>
		internal void RaiseLargeIconTemplateResolvedChanged(bool refreshVisualState)
		{
			XamOutlookBar bar = OutlookBar;
			SetValue(LargeIconTemplateResolvedPropertyKey, LargeIconTemplate ?? (bar != null ? bar.DefaultLargeIconTemplate : null));
			if (refreshVisualState)
				RefreshVisualState();
		}
		#endregion //Methods

		#region Property changed callbacks
		private static void OnIsSelectedChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			var group = target as OutlookBarGroup;
			if (group == null) return;

			if (group._restoringIsSelected)
				return;

			bool newValue = (bool)e.NewValue;
			if (group.OutlookBar != null)
			{
				// the outlook bar approves the change (SelectedGroupChanging may cancel it)
				bool isSelected = group.OutlookBar.SelectGroup(group, newValue);
				if (isSelected != group.IsSelected)
				{
					group._restoringIsSelected = true;
					group.IsSelected = isSelected;
					group._restoringIsSelected = false;
				}
			}
			group.RefreshVisualState();
		}

		private static void OnIconTemplateChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			var group = target as OutlookBarGroup;
			if (group == null) return;
			group.RaiseSmallIconTemplateResolvedChanged(false);
			group.RaiseLargeIconTemplateResolvedChanged(true);
		}

		private static void OnLocationChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			var group = target as OutlookBarGroup;
			if (group == null) return;
			group.RefreshVisualState();
		}

		private static void OnOutlookBarChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			var group = target as OutlookBarGroup;
			if (group == null) return;
			group.RaiseSmallIconTemplateResolvedChanged(false);
			group.RaiseLargeIconTemplateResolvedChanged(true);
		}

		private static void OnOutlookBarGroupVisibilityChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			var group = target as OutlookBarGroup;
			if (group == null || group.OutlookBar == null) return;

			group.OutlookBar.RefreshUIcollections(group);
			group.OutlookBar.InvalidateArrange();
		}
		#endregion //Property changed callbacks
	}
}
