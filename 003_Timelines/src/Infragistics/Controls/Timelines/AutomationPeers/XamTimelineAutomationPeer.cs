using System.Windows.Automation.Peers;

namespace Infragistics.Controls.Timelines.AutomationPeers
{
	/// <summary>
	/// Exposes the timeline (<see cref="XamTimeline"/>) to UI automation.
	/// </summary>
	public class XamTimelineAutomationPeer : FrameworkElementAutomationPeer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="XamTimelineAutomationPeer"/> class.
		/// </summary>
		public XamTimelineAutomationPeer(XamTimeline owner)
			: base(owner)
		{
		}

		/// <summary>
		/// Returns the name of the owner's class.
		/// </summary>
		protected override string GetClassNameCore()
		{
			return typeof(XamTimeline).Name;
		}

		/// <summary>
		/// Returns the control type of the owner.
		/// </summary>
		protected override AutomationControlType GetAutomationControlTypeCore()
		{
			return AutomationControlType.Custom;
		}
	}
}
