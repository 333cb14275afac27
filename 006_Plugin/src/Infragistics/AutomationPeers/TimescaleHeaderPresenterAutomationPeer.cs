using Infragistics.Controls.Primitives;
using Infragistics.Controls.Schedules.Primitives;
using System.Windows.Automation;
using System.Windows.Automation.Peers;

namespace Infragistics.AutomationPeers
{
    /// <summary>
    /// Exposes <see cref="TimescaleHeaderPresenter"/> types to UI automation.
    /// </summary>
    public class TimescaleHeaderPresenterAutomationPeer : FrameworkElementAutomationPeer
    {
        #region Constructor
        /// <summary>
        /// Initializes a new <see cref="TimescaleHeaderPresenterAutomationPeer"/>
        /// </summary>
        /// <param name="owner">The element that is associated with this automation peer.</param>
        public TimescaleHeaderPresenterAutomationPeer(TimescaleHeaderPresenter owner)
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
            // Reported as Custom; automation clients identify it through the class name below.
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
            // A literal, so a renamed or derived presenter type still shows this name to
            // automation clients.
            return "TimescaleHeaderPresenter";
        }
        #endregion // GetClassNameCore
        
        #endregion // Overrides
    }
}
