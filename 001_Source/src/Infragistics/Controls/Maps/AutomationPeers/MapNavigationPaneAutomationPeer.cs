using System.Windows.Automation.Peers;

namespace Infragistics.Controls.Maps.AutomationPeers
{
	/// <summary>
	/// Exposes a <see cref="MapNavigationPane"/> to UI automation.
	/// </summary>
	public class MapNavigationPaneAutomationPeer : FrameworkElementAutomationPeer
	{
		public MapNavigationPaneAutomationPeer(MapNavigationPane owner)
			: base(owner)
		{
		}

		protected override AutomationControlType GetAutomationControlTypeCore()
		{
			return AutomationControlType.Pane;
		}

		protected override string GetClassNameCore()
		{
			return "MapNavigationPane";
		}
	}
}
