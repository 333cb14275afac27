/*
 * A UI Automation peer for a XamTree that reports itself as a Tree control and answers the
 * Selection pattern itself. Its automation children are the tree's item elements, and the selected
 * items are exposed as providers. Both paths turn an element into a peer the same way: they reuse
 * the element's existing peer or create one. The accessible name falls back from the base name to
 * the labeling element's name and then to the control's Name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Automation.Peers;
using Infragistics.Controls.Menus;
using System.Linq;
using System.Windows.Automation.Provider;

namespace Infragistics.AutomationPeers
{
    public class XamTreeAutomationPeer : FrameworkElementAutomationPeer, ISelectionProvider
    {
        public XamTreeAutomationPeer(Infragistics.Controls.Menus.XamTree owner)
            : base(owner)
        {
        }

        #region Base Overrides

        protected override List<AutomationPeer> GetChildrenCore()
        {
            // The list is sized to the item count, but items that are not UIElements are skipped,
            // so it can end up shorter.
            var children = new List<AutomationPeer>(this.OwningWebTree.Items.Count);

            foreach (var item in this.OwningWebTree.Items)
            {
                if (item is System.Windows.UIElement)
                {
                    AutomationPeer peer = null;

                    // FromElement returns a peer already attached to the element, and
                    // CreatePeerForElement runs only when there is none, so repeated calls keep
                    // the same child peers.
                    peer = FrameworkElementAutomationPeer.FromElement(item as System.Windows.UIElement) ?? FrameworkElementAutomationPeer.CreatePeerForElement(item as System.Windows.UIElement);

                    if (null != peer)
                        children.Add(peer);
                }
            }
            return children;
        }

        public override object GetPattern(PatternInterface patternInterface)
        {
            // Returning this makes the peer its own ISelectionProvider; every other pattern
            // request goes to the base class.
            if (patternInterface == PatternInterface.Selection)
                return this;

            return base.GetPattern(patternInterface);
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Tree;
        }

        protected override string GetClassNameCore()
        {
            // Uses the runtime type, so a subclass of XamTree reports its own class name.
            return base.Owner.GetType().Name;
        }

        protected override string GetNameCore()
        {
            string toRet = base.GetNameCore();

            // Fallbacks apply only when the base name is null or empty.
            if (string.IsNullOrEmpty(toRet))
            {
                var labelBy = this.GetLabeledByCore();
                if (null != labelBy)
                    toRet = labelBy.GetName();

                if (string.IsNullOrEmpty(toRet) && this.OwningWebTree.Name != null)
                    toRet = this.OwningWebTree.Name;
            }

            return toRet;
        }

        #endregion Base Overrides

        #region Private Properties

        private Infragistics.Controls.Menus.XamTree OwningWebTree
        {
            // The constructor only accepts a XamTree, so this cast matches the owner passed in.
            get { return this.Owner as Infragistics.Controls.Menus.XamTree; }
        }

        #endregion Private Properties

        #region ISelectionProvider Members

        /// <summary>
        /// Provides an array of UI Automation providers that represent the items currently selected in the tree.
        /// </summary>
        public IRawElementProviderSimple[] GetSelection()
        {
            var selected = this.OwningWebTree.GetSelectedXamTreeItems();

            var toRet = new List<IRawElementProviderSimple>(selected.Count);

            foreach (var item in selected)
            {
                AutomationPeer peer = FrameworkElementAutomationPeer.FromElement(item) ?? FrameworkElementAutomationPeer.CreatePeerForElement(item);

                if (null != peer)
                    toRet.Add(this.ProviderFromPeer(peer));
            }

            return toRet.ToArray(); 
        }

        /// <summary>
        /// Gets a value that indicates whether a container that implements ISelectionProvider allows more than one child to be selected concurrently.
        /// </summary>
        public bool CanSelectMultiple
        {
            get 
            {
                // Only Extended selection counts as multiple; every other selection type reports
                // false.
                if (this.OwningWebTree.SelectionType ==  ItemSelectionType.Extended)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Returns 'false';
        /// </summary>
        public bool IsSelectionRequired
        {
            // A constant false means the tree may have no selected item.
            get { return false; }
        }

        #endregion ISelectionProvider Members
    }
}
