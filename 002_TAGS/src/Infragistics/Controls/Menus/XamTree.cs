using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.AutomationPeers;

namespace Infragistics.Controls.Menus
{
	/// <summary>
	/// A hierarchical list of <see cref="XamTreeItem"/>s that expand and collapse, can be selected and checked.
	/// </summary>
	public class XamTree : ItemsControl
	{
		#region Members
		/// <summary>
		/// Identifies the <see cref="CheckBoxMode"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CheckBoxModeProperty = DependencyProperty.Register("CheckBoxMode", typeof(CheckBoxMode),
				typeof(XamTree), new PropertyMetadata(CheckBoxMode.Auto));

		/// <summary>
		/// Identifies the <see cref="CheckBoxVisibility"/> dependency property; the items inherit it.
		/// </summary>
		public static readonly DependencyProperty CheckBoxVisibilityProperty = DependencyProperty.Register("CheckBoxVisibility", typeof(Visibility),
				typeof(XamTree), new FrameworkPropertyMetadata(Visibility.Collapsed, FrameworkPropertyMetadataOptions.Inherits));

		/// <summary>
		/// Identifies the <see cref="DefaultItemsContainer"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DefaultItemsContainerProperty = DependencyProperty.Register("DefaultItemsContainer", typeof(DataTemplate),
				typeof(XamTree), new PropertyMetadata(null));

		/// <summary>
		/// Identifies the <see cref="SelectionType"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectionTypeProperty = DependencyProperty.Register("SelectionType", typeof(ItemSelectionType),
				typeof(XamTree), new PropertyMetadata(ItemSelectionType.Single, OnSelectionTypeChanged));

		private readonly List<XamTreeItem> _selectedItems = new List<XamTreeItem>();
		private readonly Dictionary<object, XamTreeItem> _realizedItems = new Dictionary<object, XamTreeItem>();
		private XamTreeItem _activeItem;
		#endregion //Members

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="XamTree"/> class.
		/// </summary>
		public XamTree()
		{
			DefaultStyleKey = typeof(XamTree);
		}
		#endregion //Constructor

		#region Events
		/// <summary>
		/// Raised before another item becomes the <see cref="ActiveItem"/>; it can be canceled.
		/// </summary>
		public event EventHandler<ActiveItemChangingEventArgs> ActiveItemChanging;

		/// <summary>
		/// Raised before the check of an item changes; it can be canceled.
		/// </summary>
		public event EventHandler<CheckChangingEventArgs> ItemCheckChanging;

		/// <summary>
		/// Raised after the check of an item has changed.
		/// </summary>
		public event EventHandler<CheckChangedEventArgs> ItemCheckChanged;

		/// <summary>
		/// Raised before an item expands or collapses; it can be canceled.
		/// </summary>
		public event EventHandler<ExpansionChangingEventArgs> ItemExpansionChanging;

		/// <summary>
		/// Raised after an item has expanded or collapsed.
		/// </summary>
		public event EventHandler<ExpansionChangedEventArgs> ItemExpansionChanged;
		#endregion //Events

		#region Properties
		/// <summary>
		/// Gets the item last clicked (or made active by code).
		/// </summary>
		public XamTreeItem ActiveItem
		{
			get { return _activeItem; }
			set
			{
				if (_activeItem == value)
					return;

				var args = new ActiveItemChangingEventArgs { OldItem = _activeItem, NewItem = value };
				if (ActiveItemChanging != null)
					ActiveItemChanging(this, args);
				if (!args.Cancel)
					_activeItem = value;
			}
		}

		/// <summary>
		/// Gets or sets how the check boxes of parents and children follow each other (<see cref="Menus.CheckBoxMode.Auto"/>)
		/// or not (<see cref="Menus.CheckBoxMode.Manual"/>).
		/// </summary>
		public CheckBoxMode CheckBoxMode
		{
			get { return (CheckBoxMode)GetValue(CheckBoxModeProperty); }
			set { SetValue(CheckBoxModeProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the items show their check box.
		/// </summary>
		public Visibility CheckBoxVisibility
		{
			get { return (Visibility)GetValue(CheckBoxVisibilityProperty); }
			set { SetValue(CheckBoxVisibilityProperty, value); }
		}

		/// <summary>
		/// Gets or sets the template whose content is the <see cref="XamTreeItem"/> made for each data item.
		/// </summary>
		public DataTemplate DefaultItemsContainer
		{
			get { return (DataTemplate)GetValue(DefaultItemsContainerProperty); }
			set { SetValue(DefaultItemsContainerProperty, value); }
		}

		/// <summary>
		/// Gets or sets how many items can be selected at a time.
		/// </summary>
		public ItemSelectionType SelectionType
		{
			get { return (ItemSelectionType)GetValue(SelectionTypeProperty); }
			set { SetValue(SelectionTypeProperty, value); }
		}
		#endregion //Properties

		#region Methods

		#region Public
		/// <summary>
		/// Unselects every selected item.
		/// </summary>
		public void ClearSelection()
		{
			foreach (XamTreeItem item in _selectedItems.ToArray())
				item.IsSelected = false;
		}

		/// <summary>
		/// Returns the selected items.
		/// </summary>
		public ReadOnlyCollection<XamTreeItem> GetSelectedXamTreeItems()
		{
			return new ReadOnlyCollection<XamTreeItem>(_selectedItems.ToArray());
		}
		#endregion //Public

		#region Internal
		/// <summary>
		/// Returns the realized <see cref="XamTreeItem"/> that shows the given item of an Items collection, or null.
		/// </summary>
		internal XamTreeItem ResolveItem(object item)
		{
			XamTreeItem xti;
			if (item != null && _realizedItems.TryGetValue(item, out xti))
				return xti;
			return null;
		}

		/// <summary>
		/// Returns the panel that hosts the item containers of the owner (the tree itself when owner is null).
		/// </summary>
		internal Panel ResolveItemItemsPanel(XamTreeItem owner)
		{
			ItemsControl itemsControl = owner != null ? (ItemsControl)owner : this;
			return FindItemsHost(itemsControl, itemsControl);
		}

		/// <summary>
		/// Prepares a container for an item the way the tree prepares its own.
		/// </summary>
		internal void CallPrepareContainerForItemOverride(XamTreeItem element, object item)
		{
			PrepareContainer(element, item);
		}

		private void PrepareContainer(DependencyObject element, object item)
		{
			base.PrepareContainerForItemOverride(element, item);
			XamTreeItem xti = element as XamTreeItem;
			if (xti != null)
				xti.Attach(this, null, item);
		}

		/// <summary>
		/// Records a container that shows an item (temporary containers are not recorded).
		/// </summary>
		internal void RegisterItem(XamTreeItem container, object item)
		{
			if (!container.IsTempItem && item != null)
				_realizedItems[item] = container;
		}

		internal void UnregisterItem(XamTreeItem container, object item)
		{
			XamTreeItem registered;
			if (item != null && _realizedItems.TryGetValue(item, out registered) && registered == container)
				_realizedItems.Remove(item);
			if (container.IsSelected)
				_selectedItems.Remove(container);
		}

		/// <summary>
		/// Keeps the selection list in step with an item's <see cref="XamTreeItem.IsSelected"/>; returns whether it may stay selected.
		/// </summary>
		internal bool OnItemSelectionChanged(XamTreeItem item, bool isSelected)
		{
			if (!isSelected)
			{
				_selectedItems.Remove(item);
				return false;
			}

			if (SelectionType == ItemSelectionType.None)
				return false;

			if (SelectionType == ItemSelectionType.Single)
			{
				foreach (XamTreeItem other in _selectedItems.ToArray())
				{
					if (other != item)
						other.IsSelected = false;
				}
			}

			if (!_selectedItems.Contains(item))
				_selectedItems.Add(item);
			return true;
		}

		internal bool RaiseItemCheckChanging(XamTreeItem item, bool? isChecked)
		{
			var args = new CheckChangingEventArgs { Item = item, IsChecked = isChecked };
			if (ItemCheckChanging != null)
				ItemCheckChanging(this, args);
			return !args.Cancel;
		}

		internal void RaiseItemCheckChanged(XamTreeItem item)
		{
			if (ItemCheckChanged != null)
				ItemCheckChanged(this, new CheckChangedEventArgs { Item = item, IsChecked = item.IsChecked });
		}

		internal bool RaiseItemExpansionChanging(XamTreeItem item, bool isExpanded)
		{
			var args = new ExpansionChangingEventArgs { SourceItem = item, IsExpanded = isExpanded };
			if (ItemExpansionChanging != null)
				ItemExpansionChanging(this, args);
			return !args.Cancel;
		}

		internal void RaiseItemExpansionChanged(XamTreeItem item)
		{
			if (ItemExpansionChanged != null)
				ItemExpansionChanged(this, new ExpansionChangedEventArgs { SourceItem = item, IsExpanded = item.IsExpanded });
		}

		/// <summary>
		/// Finds the panel marked as items host of the given items control in its visual tree.
		/// </summary>
		internal static Panel FindItemsHost(DependencyObject element, ItemsControl owner)
		{
			int count = VisualTreeHelper.GetChildrenCount(element);
			for (int i = 0; i < count; i++)
			{
				DependencyObject child = VisualTreeHelper.GetChild(element, i);
				Panel panel = child as Panel;
				if (panel != null && panel.IsItemsHost && ItemsControl.GetItemsOwner(panel) == owner)
					return panel;
				if (child is XamTreeItem)
					continue;
				panel = FindItemsHost(child, owner);
				if (panel != null)
					return panel;
			}
			return null;
		}
		#endregion //Internal

		#region Overrides
		/// <summary>
		/// Returns whether the item is its own container (a <see cref="XamTreeItem"/>).
		/// </summary>
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return item is XamTreeItem;
		}

		/// <summary>
		/// Returns a new container: the content of <see cref="DefaultItemsContainer"/> or else a new <see cref="XamTreeItem"/>.
		/// </summary>
		protected override DependencyObject GetContainerForItemOverride()
		{
			XamTreeItem item = DefaultItemsContainer != null ? DefaultItemsContainer.LoadContent() as XamTreeItem : null;
			return item ?? new XamTreeItem();
		}

		/// <summary>
		/// Ties a container to the tree as one of its first-level items.
		/// </summary>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			XamTreeItem xti = element as XamTreeItem;
			if (xti != null)
				xti.IsTempItem = false;
			PrepareContainer(element, item);
		}

		/// <summary>
		/// Unties a container from the tree.
		/// </summary>
		protected override void ClearContainerForItemOverride(DependencyObject element, object item)
		{
			XamTreeItem xti = element as XamTreeItem;
			if (xti != null)
				UnregisterItem(xti, item);
			base.ClearContainerForItemOverride(element, item);
		}

		/// <summary>
		/// Returns an automation peer for the tree.
		/// </summary>
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new XamTreeAutomationPeer(this);
		}
		#endregion //Overrides

		private static void OnSelectionTypeChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			XamTree tree = target as XamTree;
			if (tree == null) return;

			ItemSelectionType type = (ItemSelectionType)e.NewValue;
			if (type == ItemSelectionType.None)
				tree.ClearSelection();
			else if (type == ItemSelectionType.Single)
			{
				for (int i = tree._selectedItems.Count - 2; i >= 0; i--)
					tree._selectedItems[i].IsSelected = false;
			}
		}
		#endregion //Methods
	}
}
