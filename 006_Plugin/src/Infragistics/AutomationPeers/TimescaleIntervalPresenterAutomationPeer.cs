using Infragistics.Controls.Primitives;
using Infragistics.Controls.Schedules.Primitives;
using System.Windows.Automation;
using System.Windows.Automation.Peers;

namespace Infragistics.AutomationPeers
{
    /// <summary>
    /// Exposes <see cref="TimescaleIntervalPresenter"/> types to UI automation.
    /// </summary>
    public class TimescaleIntervalPresenterAutomationPeer : FrameworkElementAutomationPeer
    {
        #region Constructor

        /// <summary>
        /// Initializes a new <see cref="TimescaleIntervalPresenterAutomationPeer"/>
        /// </summary>
        /// <param name="owner">The element that is associated with this automation peer.</param>
        public TimescaleIntervalPresenterAutomationPeer(TimescaleIntervalPresenter owner)
            : base(owner)
        {
        }
        #endregion // Constructor

        #region Overrides

        #region GetAutomationControlTypeCore
        /// <summary>
        /// Gets the AutomationControlType for the peer.
        /// </summary>
        /// <returns>An enumeration that indicates the control type of the owner associated with this <see cref="System.Windows.Automation.Peers.AutomationPeer"/>, for use by automation technologies.</returns>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Custom;
        }
        #endregion // GetAutomationControlTypeCore

        #region GetClassNameCore
        /// <summary>
        /// Gets the name of the class.
        /// </summary>
        /// <returns>The type name.</returns>
        protected override string GetClassNameCore()
        {
            return "TimescaleIntervalPresenter";
        }
        #endregion // GetClassNameCore

        #region GetNameCore

        /// <summary>
        /// Falls back to the interval's tooltip text only when the base gives a null or empty name.
        /// </summary>
        protected override string GetNameCore()
        {
            string result = base.GetNameCore();
            if (string.IsNullOrEmpty(result))
            {
                TimescaleIntervalPresenter owner = this.Owner as TimescaleIntervalPresenter;
                // Requires IntervalInfo to be set. The name can still end up null or empty if the
                // tooltip text is.
                result = owner.IntervalInfo.ToolTipText;
            }
            return result;
        }

        #endregion

        #endregion // Overrides
    }
}
