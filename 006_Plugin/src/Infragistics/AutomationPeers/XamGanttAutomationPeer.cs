using Infragistics.Controls.Schedules;
using System.Windows.Automation.Peers;

namespace Infragistics.AutomationPeers
{
    /// <summary>
    /// Exposes <see cref="XamGantt"/> types to UI automation.
    /// </summary>
    public class XamGanttAutomationPeer : FrameworkElementAutomationPeer
    {
        #region Constructor
        /// <summary>
        /// Initializes a new <see cref="XamGanttAutomationPeer"/>
        /// </summary>
        /// <param name="owner">The element that is associated with this automation peer.</param>
        public XamGanttAutomationPeer(XamGantt owner)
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
        protected override System.Windows.Automation.Peers.AutomationControlType GetAutomationControlTypeCore()
        {
            // Reported as Custom; clients identify the control by the class name below.
            return System.Windows.Automation.Peers.AutomationControlType.Custom;
        }
        #endregion // GetAutomationControlTypeCore

        #region GetClassNameCore
        /// <summary>
        /// Gets the name of the class.
        /// </summary>
        /// <returns>The type name.</returns>
        protected override string GetClassNameCore()
        {
            // A literal, so classes derived from XamGantt still report "XamGantt".
            return "XamGantt";
        }
        #endregion // GetClassNameCore
        #endregion // Overrides
    }
}
