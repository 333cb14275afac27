using Infragistics.Controls.Primitives;
using Infragistics.Controls.Schedules.Primitives;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;

namespace Infragistics.AutomationPeers
{
    /// <summary>
    /// Exposes <see cref="TimescaleAreaBase"/> types to UI automation.
    /// </summary>
    public class TimescaleAreaBaseAutomationPeer : FrameworkElementAutomationPeer
    {
        /// <summary>
        /// Created on the first Scroll pattern request and reused for the life of this peer.
        /// </summary>
        private ScrollInfoAutomationProvider _scrollProvider;

        #region Constructor
        /// <summary>
        /// Initializes a new <see cref="TimescaleAreaBaseAutomationPeer"/>
        /// </summary>
        /// <param name="owner">The element that is associated with this automation peer.</param>
        public TimescaleAreaBaseAutomationPeer(TimescaleAreaBase owner)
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
            // Uses the runtime type, so each derived area reports its own class name rather than a
            // fixed string.
            return this.Owner.GetType().Name;
        }
        #endregion // GetClassNameCore

        #region GetPattern
        /// <summary>
        /// Called to get a control pattern.
        /// </summary>
        /// <param name="patternInterface">A value in the enumeration</param>
        /// <returns>The pattern interface.</returns>
        public override object GetPattern(PatternInterface patternInterface)
        {
            if (patternInterface == PatternInterface.Scroll)
            {
                // Refreshed on every request so clients read current scroll values, not the ones
                // from when the provider was created.
                ScrollProvider.UpdateAutomationInfo();
                return this.ScrollProvider;
            }

            return base.GetPattern(patternInterface);
        }
        #endregion // GetPattern

        #endregion // Overrides

        #region Private Properties

        #region ScrollProvider

        private ScrollInfoAutomationProvider ScrollProvider
        {
            get
            {
                if (_scrollProvider == null)
                {
                    // The constructor only accepts a TimescaleAreaBase, so this cast does not
                    // yield null for an owner passed there.
                    TimescaleAreaBase owner = this.Owner as TimescaleAreaBase;

                    // Determine the timescale scroll info, if any.
                    var timeScaleInfo = owner.TimescaleManager != null ? owner.TimescaleManager.ScrollInfo : null;
                    
                    // Determine vertical scroll info
                    var verticalInfo = owner.VerticalScrollInfo;

                    // The scroll info references are taken once here. A TimescaleManager or
                    // VerticalScrollInfo assigned later is not seen by this provider. A null
                    // TimescaleManager gives a null timescale info.
                    _scrollProvider = new ScrollInfoAutomationProvider(this, timeScaleInfo, verticalInfo);
                }

                return _scrollProvider;
            }
        }

        #endregion // ScrollProvider

        #endregion // Private Properties
    }

    
}
