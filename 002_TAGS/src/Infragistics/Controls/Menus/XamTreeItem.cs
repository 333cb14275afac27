using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.AutomationPeers;

namespace Infragistics.Controls.Menus
{
	/// <summary>
	/// An item of a <see cref="XamTree"/>: a header with an optional check box and icon, and child items shown while it is expanded.
	/// </summary>
	public class XamTreeItem : HeaderedItemsControl, INotifyPropertyChanged
	{
		#region Members
		/// <summary>
		/// Identifies the <see cref="CollapsedIcon"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CollapsedIconProperty = DependencyProperty.Register("CollapsedIcon", typeof(object),
				typeof(XamTreeItem), new PropertyMetadata(null));

		/// <summary>
		/// Identifies the <see cref="DefaultItemsContainer"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DefaultItemsContainerProperty = DependencyProperty.Register("DefaultItemsContainer", typeof(DataTemplate),
				typeof(XamTreeItem), new PropertyMetadata(null));

		/// <summary>
		/// Identifies the <see cref="ExpandedIcon"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ExpandedIconProperty = DependencyProperty.Register("ExpandedIcon", typeof(object),
				typeof(XamTreeItem), new PropertyMetadata(null));

		/// <summary>
		/// Identifies the <see cref="IsChecked"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool?),
				typeof(XamTreeItem), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsCheckedChanged));

		/// <summary>
		/// Identifies the <see cref="IsExpanded"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool),
				typeof(XamTreeItem), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsExpandedChanged));

		/// <summary>
		/// Identifies the <see cref="IsSelected"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool),
				typeof(XamTreeItem), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsSelectedChanged));

		/// <summary>
		/// Identifies the <see cref="Level"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LevelProperty = DependencyProperty.Register("Level", typeof(int),
				typeof(XamTreeItem), new PropertyMetadata(0));

		private XamTree _tree;
		private XamTreeItem _parentItem;
		private bool _restoring;
		private bool _checkFromChildren;
		private bool _checkToChildren;
		#endregion //Members

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="XamTreeItem"/> class.
		/// </summary>
		public XamTreeItem()
		{
			DefaultStyleKey = typeof(XamTreeItem);
		}
		#endregion //Constructor

		/// <summary>
		/// Occurs when <see cref="IsSelected"/>, <see cref="IsExpanded"/> or <see cref="IsChecked"/> changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		#region Properties
		/// <summary>
		/// Gets or sets the icon shown while the item is collapsed.
		/// </summary>
		public object CollapsedIcon
		{
			get { return GetValue(CollapsedIconProperty); }
			set { SetValue(CollapsedIconProperty, value); }
		}

		/// <summary>
		/// Gets or sets the template whose content is the <see cref="XamTreeItem"/> made for each child data item.
		/// </summary>
		public DataTemplate DefaultItemsContainer
		{
			get { return (DataTemplate)GetValue(DefaultItemsContainerProperty); }
			set { SetValue(DefaultItemsContainerProperty, value); }
		}

		/// <summary>
		/// Gets or sets the icon shown while the item is expanded.
		/// </summary>
		public object ExpandedIcon
		{
			get { return GetValue(ExpandedIconProperty); }
			set { SetValue(ExpandedIconProperty, value); }
		}

		/// <summary>
		/// Gets whether the item has child items.
		/// </summary>
		public bool HasChildren
		{
			get { return HasItems; }
		}

		/// <summary>
		/// Gets or sets the check of the item; null when (in <see cref="CheckBoxMode.Auto"/>) only some of its children are checked.
		/// </summary>
		public bool? IsChecked
		{
			get { return (bool?)GetValue(IsCheckedProperty); }
			set { SetValue(IsCheckedProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the child items are shown.
		/// </summary>
		public bool IsExpanded
		{
			get { return (bool)GetValue(IsExpandedProperty); }
			set { SetValue(IsExpandedProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the item is selected.
		/// </summary>
		public bool IsSelected
		{
			get { return (bool)GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}

		/// <summary>
		/// Gets the depth of the item in the tree (0 for the first level).
		/// </summary>
		public int Level
		{
			get { return (int)GetValue(LevelProperty); }
			private set { SetValue(LevelProperty, value); }
		}

		/// <summary>
		/// Gets the item whose child this item is, or null for a first-level item.
		/// </summary>
		public XamTreeItem ParentItem
		{
			get { return _parentItem ?? ItemsControl.ItemsControlFromItemContainer(this) as XamTreeItem; }
		}

		/// <summary>
		/// Gets the tree the item belongs to, or null while it is not in one.
		/// </summary>
		public XamTree XamTree
		{
			get
			{
				if (_tree != null)
					return _tree;
				XamTreeItem parent = ParentItem;
				return parent != null ? parent.XamTree : ItemsControl.ItemsControlFromItemContainer(this) as XamTree;
			}
		}

		/// <summary>
		/// Whether this container was made only to read an item that the tree has not realized yet.
		/// </summary>
		internal bool IsTempItem { get; set; }
		#endregion //Properties

		#region Methods
		/// <summary>
		/// Scrolls the tree until the item is in view.
		/// </summary>
		public void ScrollItemIntoView()
		{
			BringIntoView();
		}

		/// <summary>
		/// Ties the item to its tree and parent item.
		/// </summary>
		internal void Attach(XamTree tree, XamTreeItem parentItem, object item)
		{
			_tree = tree;
			_parentItem = parentItem;
			Level = parentItem != null ? parentItem.Level + 1 : 0;
			if (tree != null)
			{
				tree.RegisterItem(this, item);
				if (IsSelected)
					tree.OnItemSelectionChanged(this, true);
			}
		}

		/// <summary>
		/// Prepares a container for a child item the way the item prepares its own.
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
				xti.Attach(XamTree, this, item);
		}

		/// <summary>
		/// The child items as <see cref="XamTreeItem"/>s (read through the tree when the item is in one).
		/// </summary>
		private IEnumerable<XamTreeItem> ChildItems()
		{
			XamTree tree = XamTree;
			if (tree != null)
				return new XamTreeItemsCollection(tree, this);
			return Items.OfType<XamTreeItem>();
		}

		/// <summary>
		/// In <see cref="CheckBoxMode.Auto"/>, the item takes the check of its children: checked or unchecked when they all are, null otherwise.
		/// </summary>
		private void UpdateCheckFromChildren()
		{
			bool? state = null;
			bool first = true;
			foreach (XamTreeItem child in ChildItems())
			{
				if (child == null)
					continue;
				if (first)
				{
					state = child.IsChecked;
					first = false;
				}
				else if (state != child.IsChecked)
				{
					state = null;
					break;
				}
			}

			if (first || state == IsChecked)
				return;

			_checkFromChildren = true;
			IsChecked = state;
			_checkFromChildren = false;
		}

		private void RaisePropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion //Methods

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
		/// Ties a container to the tree as a child of this item.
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
			XamTree tree = XamTree;
			if (xti != null && tree != null)
				tree.UnregisterItem(xti, item);
			base.ClearContainerForItemOverride(element, item);
		}

		/// <summary>
		/// A click selects the item and makes it the tree's active item; a double click expands or collapses it.
		/// </summary>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			if (e.Handled)
				return;

			if (e.ClickCount == 2 && HasItems)
			{
				IsExpanded = !IsExpanded;
			}
			else
			{
				XamTree tree = XamTree;
				if (tree != null && tree.SelectionType == ItemSelectionType.Extended && (Keyboard.Modifiers & ModifierKeys.Control) != 0)
					IsSelected = !IsSelected;
				else
					IsSelected = true;
				if (tree != null)
					tree.ActiveItem = this;
			}
			Focus();
			e.Handled = true;
		}

		/// <summary>
		/// Returns an automation peer for the item.
		/// </summary>
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new XamTreeItemAutomationPeer(this);
		}
		#endregion //Overrides

		#region Property changed callbacks
		private static void OnIsCheckedChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			XamTreeItem item = target as XamTreeItem;
			if (item == null || item._restoring) return;

			XamTree tree = item.XamTree;
			bool? newValue = (bool?)e.NewValue;
			if (tree != null && !tree.RaiseItemCheckChanging(item, newValue))
			{
				item._restoring = true;
				item.IsChecked = (bool?)e.OldValue;
				item._restoring = false;
				return;
			}

			// an item not (yet) in a tree follows the tree's default mode, Auto
			if (tree == null || tree.CheckBoxMode == CheckBoxMode.Auto)
			{
				if (!item._checkFromChildren && newValue.HasValue)
				{
					item._checkToChildren = true;
					foreach (XamTreeItem child in item.ChildItems())
					{
						if (child != null)
							child.IsChecked = newValue;
					}
					item._checkToChildren = false;
				}

				XamTreeItem parent = item.ParentItem;
				if (parent != null && !parent._checkToChildren)
					parent.UpdateCheckFromChildren();
			}

			if (tree != null)
				tree.RaiseItemCheckChanged(item);
			item.RaisePropertyChanged("IsChecked");
		}

		private static void OnIsExpandedChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			XamTreeItem item = target as XamTreeItem;
			if (item == null || item._restoring) return;

			XamTree tree = item.XamTree;
			if (tree != null && !tree.RaiseItemExpansionChanging(item, (bool)e.NewValue))
			{
				item._restoring = true;
				item.IsExpanded = (bool)e.OldValue;
				item._restoring = false;
				return;
			}

			if (tree != null)
				tree.RaiseItemExpansionChanged(item);
			item.RaisePropertyChanged("IsExpanded");
		}

		private static void OnIsSelectedChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			XamTreeItem item = target as XamTreeItem;
			if (item == null || item._restoring) return;

			XamTree tree = item.XamTree;
			bool isSelected = (bool)e.NewValue;
			if (tree != null && tree.OnItemSelectionChanged(item, isSelected) != isSelected)
			{
				item._restoring = true;
				item.IsSelected = false;
				item._restoring = false;
				return;
			}

			item.RaisePropertyChanged("IsSelected");
		}
		#endregion //Property changed callbacks
	}
}
