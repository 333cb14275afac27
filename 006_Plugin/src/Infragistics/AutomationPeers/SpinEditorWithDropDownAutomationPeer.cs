/*
 * Exposes a spin editor's drop-down to UI automation through the expand/collapse pattern, on top
 * of the patterns the spin-editor base peer provides. Expand and Collapse check that the owner is
 * enabled and then set its IsDropDownOpen. The ExpandCollapseState getter reads IsDropDownOpen and
 * records the state it returns. RaiseExpandCollapseChanged compares that recorded state with the
 * current one, so an event is raised only after a client has read the state at least once, and
 * only when the state differs.
 */
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Interop;
using Infragistics.Controls.Editors.Primitives;

namespace Infragistics.AutomationPeers
{
    public class SpinEditorWithDropDownAutomationPeer<T> : SpinEditorBaseAutomationPeer, IExpandCollapseProvider
    {
        /// <summary>
        /// The last state handed to an automation client. It stays null until the
        /// ExpandCollapseState getter first runs, and while it is null RaiseExpandCollapseChanged
        /// stays silent.
        /// </summary>
        private ExpandCollapseState? _lastReturnedExpandState;

        public SpinEditorWithDropDownAutomationPeer(SpinEditorWithDropDown<T> owner)
            : base(owner)
        {
        }

        private SpinEditorWithDropDown<T> Control
        {
            get { return (SpinEditorWithDropDown<T>)Owner; }
        }

        public override object GetPattern(PatternInterface patternInterface)
        {
            if (patternInterface == PatternInterface.ExpandCollapse)
                return this;
            else
                return base.GetPattern(patternInterface);
        }

        internal void RaiseExpandCollapseChanged()
        {
            if (_lastReturnedExpandState.HasValue && AutomationPeer.ListenerExists(AutomationEvents.PropertyChanged))
            {
                ExpandCollapseState lastState = _lastReturnedExpandState.Value;
                // Reading through the interface also overwrites _lastReturnedExpandState, so the
                // next call compares against this new state rather than the older one.
                ExpandCollapseState newState = ((IExpandCollapseProvider)this).ExpandCollapseState;
                if (newState != lastState)
                    RaisePropertyChangedEvent(ExpandCollapsePatternIdentifiers.ExpandCollapseStateProperty, lastState, newState);
            }
        }

        #region IExpandCollapseProvider Members

        void IExpandCollapseProvider.Collapse()
        {
            // A disabled owner rejects the request with ElementNotEnabledException and leaves the
            // drop-down unchanged.
            if (!IsEnabled())
                throw new ElementNotEnabledException();

            this.Control.IsDropDownOpen = false;
        }

        void IExpandCollapseProvider.Expand()
        {
            if (!IsEnabled())
                throw new ElementNotEnabledException();

            this.Control.IsDropDownOpen = true;
        }

        ExpandCollapseState IExpandCollapseProvider.ExpandCollapseState
        {
            get
            {
                if (this.Control.IsDropDownOpen)
                    _lastReturnedExpandState = ExpandCollapseState.Expanded;
                else
                    _lastReturnedExpandState = ExpandCollapseState.Collapsed;

                return _lastReturnedExpandState.Value;
            }
        }

        #endregion
    }
}
