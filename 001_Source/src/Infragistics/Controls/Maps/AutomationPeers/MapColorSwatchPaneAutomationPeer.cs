using System.Windows.Automation.Peers;

namespace Infragistics.Controls.Maps.AutomationPeers
{
	/// <summary>
	/// Exposes a <see cref="MapColorSwatchPane"/> to UI automation.
	/// </summary>
	public class MapColorSwatchPaneAutomationPeer : FrameworkElementAutomationPeer
	{
		public MapColorSwatchPaneAutomationPeer(MapColorSwatchPane owner)
			: base(owner)
		{
		}

		protected override AutomationControlType GetAutomationControlTypeCore()
		{
			return AutomationControlType.Pane;
		}

		protected override string GetClassNameCore()
		{
			return "MapColorSwatchPane";
		}
	}
}
