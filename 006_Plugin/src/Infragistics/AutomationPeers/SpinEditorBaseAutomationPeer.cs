using System.Windows;
using System.Windows.Automation.Peers;

namespace Infragistics.AutomationPeers
{
	/// <summary>Exposes a spin editor to UI automation as an edit control.</summary>
	public class SpinEditorBaseAutomationPeer : FrameworkElementAutomationPeer
	{
		public SpinEditorBaseAutomationPeer(FrameworkElement owner)
			: base(owner)
		{
		}

		protected override AutomationControlType GetAutomationControlTypeCore()
		{
			return AutomationControlType.Edit;
		}

		protected override string GetClassNameCore()
		{
			return this.Owner.GetType().Name;
		}
	}
}
