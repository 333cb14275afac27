using System.Windows.Automation.Peers;
using Infragistics.Controls.Menus;

namespace Infragistics.AutomationPeers
{
	/// <summary>
	/// Exposes a <see cref="XamOutlookBar"/> to UI Automation.
	/// </summary>
	public class XamOutlookBarAutomationPeer : FrameworkElementAutomationPeer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="XamOutlookBarAutomationPeer"/> class.
		/// </summary>
		public XamOutlookBarAutomationPeer(XamOutlookBar owner)
			: base(owner)
		{
		}

		/// <summary>
		/// Returns <see cref="AutomationControlType.Pane"/>.
		/// </summary>
		protected override AutomationControlType GetAutomationControlTypeCore()
		{
			return AutomationControlType.Pane;
		}

		/// <summary>
		/// Returns the owner's class name.
		/// </summary>
		protected override string GetClassNameCore()
		{
			return Owner.GetType().Name;
		}
	}
}
