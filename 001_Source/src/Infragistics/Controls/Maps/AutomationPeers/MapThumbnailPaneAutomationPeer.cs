using System.Windows.Automation.Peers;

namespace Infragistics.Controls.Maps.AutomationPeers
{
	/// <summary>
	/// Exposes a <see cref="MapThumbnailPane"/> to UI automation.
	/// </summary>
	public class MapThumbnailPaneAutomationPeer : FrameworkElementAutomationPeer
	{
		public MapThumbnailPaneAutomationPeer(MapThumbnailPane owner)
			: base(owner)
		{
		}

		protected override AutomationControlType GetAutomationControlTypeCore()
		{
			return AutomationControlType.Pane;
		}

		protected override string GetClassNameCore()
		{
			return "MapThumbnailPane";
		}
	}
}
