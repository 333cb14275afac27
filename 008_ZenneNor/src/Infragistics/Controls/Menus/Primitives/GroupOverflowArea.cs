using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Infragistics.Controls.Menus.Primitives
{
	/// <summary>
	/// The bottom strip of a <see cref="XamOutlookBar"/>: the groups of its overflow area as small icons, and a menu
	/// with the groups that fit nowhere (the overflow context menu) and the commands of the navigation pane.
	/// </summary>
	[TemplatePart(Name = "OverflowItems", Type = typeof(ItemsControl))]
	[TemplatePart(Name = "MenuButton", Type = typeof(ButtonBase))]
	public class GroupOverflowArea : Control
	{
		internal static readonly DependencyProperty OutlookBarProperty =
			DependencyProperty.Register("OutlookBar", typeof(XamOutlookBar), typeof(GroupOverflowArea),
			new PropertyMetadata(null, OnOutlookBarChanged));

		private ItemsControl _overflowItems;
		private ButtonBase _menuButton;

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="GroupOverflowArea"/> class.
		/// </summary>
		public GroupOverflowArea()
		{
			this.DefaultStyleKey = typeof(GroupOverflowArea);
		}
		#endregion //Constructor

		#region Properties
		/// <summary>
		/// Gets the outlook bar.
		/// </summary>
		public XamOutlookBar OutlookBar
		{
			get { return (XamOutlookBar)GetValue(OutlookBarProperty); }
			internal set { SetValue(OutlookBarProperty, value); }
		}

		/// <summary>
		/// Gets the width left once the overflow groups and the menu button are laid out (negative when they do not fit).
		/// </summary>
		internal double FreeSpace
		{
			get
			{
				double used = Padding.Left + Padding.Right;
				if (_overflowItems != null)
					used += _overflowItems.DesiredSize.Width;
				if (_menuButton != null)
					used += _menuButton.DesiredSize.Width;
				return ActualWidth - used;
			}
		}
		#endregion //Properties

		#region Methods
		/// <summary>
		/// Applies the template and shows the overflow groups of the outlook bar.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			if (_menuButton != null)
				_menuButton.Click -= MenuButton_Click;

			_overflowItems = GetTemplateChild("OverflowItems") as ItemsControl;
			_menuButton = GetTemplateChild("MenuButton") as ButtonBase;

			if (_menuButton != null)
				_menuButton.Click += MenuButton_Click;

			ClearChildren();
		}

		/// <summary>
		/// Lets go of the group elements shown and shows the outlook bar's overflow groups again.
		/// </summary>
		internal void ClearChildren()
		{
			if (_overflowItems == null)
				return;
			_overflowItems.ItemsSource = null;
			if (OutlookBar != null)
				_overflowItems.ItemsSource = OutlookBar.OverflowAreaGroups;
		}

		private void MenuButton_Click(object sender, RoutedEventArgs e)
		{
			XamOutlookBar bar = OutlookBar;
			if (bar == null)
				return;

			var menu = new ContextMenu();
			menu.Items.Add(CreateCommandItem(bar, XamOutlookBarCommand.ShowMoreButtons, bar.StringSettings.ShowMoreButtonsToolTip));
			menu.Items.Add(CreateCommandItem(bar, XamOutlookBarCommand.ShowFewerButtons, bar.StringSettings.ShowFewerButtonsToolTip));
			menu.Items.Add(CreateCommandItem(bar, XamOutlookBarCommand.ShowOptions, bar.StringSettings.NavigationOptionsToolTip));

			if (bar.ContextMenuGroups.Count > 0)
				menu.Items.Add(new Separator());
			foreach (OutlookBarGroup group in bar.ContextMenuGroups)
			{
				MenuItem item = CreateCommandItem(bar, XamOutlookBarCommand.SelectGroup, group.Header is Visual ? group.Header.ToString() : group.Header, group);
				item.IsChecked = group.IsSelected;
				menu.Items.Add(item);
			}

			menu.PlacementTarget = _menuButton;
			menu.Placement = System.Windows.Controls.Primitives.PlacementMode.Top;
			menu.IsOpen = true;
		}

		/// <summary>
		/// A menu item that executes one of the outlook bar's commands through a command source.
		/// </summary>
		private static MenuItem CreateCommandItem(XamOutlookBar bar, XamOutlookBarCommand commandType, object header, object parameter = null)
		{
			var source = new XamOutlookBarCommandSource { CommandType = commandType, Parameter = parameter };
			var item = new MenuItem { Header = header };

			source.Handled = false;
			source.ParameterResolved = parameter ?? bar;
			var command = source.Command as CommandBase;
			if (command != null)
			{
				command.CommandSource = source;
				item.IsEnabled = command.CanExecute(source.ParameterResolved);
				command.CommandSource = null;
			}

			item.Click += (sender, e) => source.Execute(bar);
			return item;
		}

		private static void OnOutlookBarChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			GroupOverflowArea area = target as GroupOverflowArea;
			if (area != null)
				area.ClearChildren();
		}
		#endregion //Methods
	}
}
