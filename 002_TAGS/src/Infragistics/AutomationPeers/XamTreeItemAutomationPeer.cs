/*
 * Exposes a tree item to UI Automation as a TreeItem that supports selection, scrolling into view
 * and expand/collapse. The constructor subscribes to the owning item's PropertyChanged, so changes
 * to IsSelected and IsExpanded reach automation clients as property-changed events. Those events
 * are raised only when a listener exists. Client pattern calls write straight back to the item's
 * IsSelected and IsExpanded. The selection calls first reject a missing or disabled item.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using Infragistics.Controls.Menus;
using System.ComponentModel;

namespace Infragistics.AutomationPeers
{
	public class XamTreeItemAutomationPeer : FrameworkElementAutomationPeer, ISelectionItemProvider, IScrollItemProvider, IExpandCollapseProvider
	{
		#region Constructor
		public XamTreeItemAutomationPeer(XamTreeItem owner)
			: base(owner)
		{
			if (owner == null)
			{
				throw new ArgumentNullException("owner");
			}

			// This subscription is what lets clients see selection or expansion changes made from
			// code or from user input. Without it, those changes would not be reported.
			this.OwningTreeItem.PropertyChanged += new PropertyChangedEventHandler(OwningTreeItem_PropertyChanged);
		}
		#endregion Constructor

		#region Events

		private void OwningTreeItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "IsSelected":
					this.RaiseIsSelectedPropertyChangedEvent(this.IsSelected);
					break;

				case "IsExpanded":
					// The event only says that IsExpanded changed, so the old state is taken as
					// the opposite of the current one. For example, expanding gives old false and
					// new true.
					this.RaiseExpandCollapsePropertyChangedEvent(!this.OwningTreeItem.IsExpanded, this.OwningTreeItem.IsExpanded);
					break;

				default:
					// We don't care about this property.
					break;
			}
		}

		#endregion Events

		#region IScrollItemProvider Methods
		public void ScrollIntoView()
		{
			this.OwningTreeItem.ScrollItemIntoView();
		}

		#endregion IScrollItemProvider Methods

		#region ISelectionItemProvider Members

		public void AddToSelection()
		{
			// Exception will be thrown if some of these is true: 
			// - owning TreeItem doesn't exist
			// - TreeItem is disabled
			if (this.OwningTreeItem == null)
			{
				throw new InvalidOperationException();
			}

			if (!this.OwningTreeItem.IsEnabled)
			{
				throw new ElementNotEnabledException();
			}
			// Only this item is changed; any other selected items stay as they are.
			this.OwningTreeItem.IsSelected = true;
		}

		public bool IsSelected
		{ 
			get
			{
				XamTreeItem item = this.Owner as XamTreeItem;
				if (item == null)
				{
					throw new InvalidOperationException();
				}
				return item.IsSelected;
			}
		}

		public void RemoveFromSelection()
		{
			// Exception will be thrown if some of these is true: 
			// - owning TreeItem doesn't exist
			// - TreeItem is disabled
			if (this.OwningTreeItem == null)
			{
				throw new InvalidOperationException();
			}
			
			if (!this.OwningTreeItem.IsEnabled)
			{
				throw new ElementNotEnabledException();
			}
			this.OwningTreeItem.IsSelected = false;
		}

		public void Select()
		{
			// Exception will be thrown if some of these is true: 
			// - owning TreeItem doesn't exist
			// - TreeItem is disabled
			if (this.OwningTreeItem == null)
			{
				throw new InvalidOperationException();
			}

			if (!this.OwningTreeItem.IsEnabled)
			{
				throw new ElementNotEnabledException();
			}
			// Clearing the whole tree's selection first makes Select replace the selection rather
			// than add to it, unlike AddToSelection.
			this.OwningTreeItem.XamTree.ClearSelection();
			this.OwningTreeItem.IsSelected = true;
		}

		public IRawElementProviderSimple SelectionContainer
		{
			get
			{
				// The selection container is the peer of the owning tree control, fetched or
				// created for it.
				return ProviderFromPeer(FrameworkElementAutomationPeer.CreatePeerForElement(this.OwningTreeItem.XamTree));
			}
		}

		#endregion ISelectionItemProvider Members

		#region IExpandCollapseProvider Members

		public void Collapse()
		{
			this.OwningTreeItem.IsExpanded = false;
		}

		public void Expand()
		{
			this.OwningTreeItem.IsExpanded = true;
		}

		public ExpandCollapseState ExpandCollapseState
		{
			get
			{
				XamTreeItem item = this.Owner as XamTreeItem;

				// A missing owner reports Collapsed instead of throwing, unlike the IsSelected
				// getter.
				if (item != null && item.IsExpanded)
				{
					return ExpandCollapseState.Expanded;
				}
				else
				{
					return ExpandCollapseState.Collapsed;
				}
			}
		}

		#endregion IExpandCollapseProvider Members

		#region Base overrides

		protected override AutomationControlType GetAutomationControlTypeCore()
		{
			return AutomationControlType.TreeItem;
		}

		protected override List<AutomationPeer> GetChildrenCore()
		{
			List<AutomationPeer> children = new List<AutomationPeer>(this.OwningTreeItem.Items.Count);

			foreach (Object item in this.OwningTreeItem.Items)
			{
				// Items that are not XamTreeItem instances get no peer and are left out. The
				// returned list can therefore hold fewer entries than Items.Count.
				if (item is XamTreeItem)
				{
					DependencyObject container = this.OwningTreeItem.ItemContainerGenerator.ContainerFromItem(item);
					AutomationPeer childPeer = FrameworkElementAutomationPeer.FromElement(container as UIElement);

					// An existing peer for the container is reused; a new one is created only when
					// none is attached yet.
					if (childPeer == null)
					{
						childPeer = FrameworkElementAutomationPeer.CreatePeerForElement(container as UIElement);
					}

					if (childPeer != null)
					{
						children.Add(childPeer);
					}
				}
			}

			return children;
		}

		protected override string GetClassNameCore()
		{
			return this.Owner.GetType().Name;
		}

		protected override string GetNameCore()
		{
			string name = base.GetNameCore();

			// The name falls back in order: the base name, then the name from the labeling
			// element's peer, then Header.ToString(). If all of these are empty, the empty or null
			// value is returned.
			if (String.IsNullOrEmpty(name))
			{
				AutomationPeer labeledByPeer = this.GetLabeledByCore();
				if (labeledByPeer != null)
				{
					name = labeledByPeer.GetName();
				}

				if (String.IsNullOrEmpty(name))
				{
					if (this.OwningTreeItem.Header != null)
					{
						name = this.OwningTreeItem.Header.ToString();
					}
				}
			}

			return name;
		}

		public override object GetPattern(PatternInterface patternInterface)
		{
			if (patternInterface == PatternInterface.SelectionItem
				|| patternInterface == PatternInterface.ScrollItem
				|| patternInterface == PatternInterface.ExpandCollapse)
			{
				// The peer implements all three patterns itself, so it returns itself; any other
				// pattern goes to the base class.
				return this;
			}

			return base.GetPattern(patternInterface);
		}
		#endregion Base overrides

		#region Internal Methods

		internal void RaiseIsSelectedPropertyChangedEvent(bool isSelected)
		{
			if (AutomationPeer.ListenerExists(AutomationEvents.PropertyChanged))
			{
				// The old value is passed as the negation of the new one, since this is called
				// after the property has changed.
				this.RaisePropertyChangedEvent(SelectionItemPatternIdentifiers.IsSelectedProperty, !isSelected, isSelected);
			}
		}

		internal void RaiseExpandCollapsePropertyChangedEvent(bool oldValue, bool newValue)
		{
			// Equal values raise nothing, and the listener check skips building the event when no
			// automation client is listening.
			if (oldValue != newValue && AutomationPeer.ListenerExists(AutomationEvents.PropertyChanged))
			{
				this.RaisePropertyChangedEvent(ExpandCollapsePatternIdentifiers.ExpandCollapseStateProperty, oldValue ? ExpandCollapseState.Expanded : ExpandCollapseState.Collapsed, newValue ? ExpandCollapseState.Expanded : ExpandCollapseState.Collapsed);
			}
		}

		#endregion // Internal Methods

		#region Private Methods

		private XamTreeItem OwningTreeItem
		{
			get
			{
				// The constructor only accepts a XamTreeItem owner, so this cast matches what the
				// base class stored.
				return (XamTreeItem)this.Owner;
			}
		}

		#endregion // Private Methods
	}
}
