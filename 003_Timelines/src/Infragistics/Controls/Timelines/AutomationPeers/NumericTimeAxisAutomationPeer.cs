using System.Windows.Automation.Peers;

namespace Infragistics.Controls.Timelines.AutomationPeers
{
	/// <summary>
	/// Exposes a numeric axis (<see cref="NumericTimeAxis"/>) to UI automation.
	/// </summary>
	public class NumericTimeAxisAutomationPeer : FrameworkElementAutomationPeer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NumericTimeAxisAutomationPeer"/> class.
		/// </summary>
		public NumericTimeAxisAutomationPeer(NumericTimeAxis owner)
			: base(owner)
		{
		}

		/// <summary>
		/// Returns the name of the owner's class.
		/// </summary>
		protected override string GetClassNameCore()
		{
			return typeof(NumericTimeAxis).Name;
		}

		/// <summary>
		/// Returns the control type of the owner.
		/// </summary>
		protected override AutomationControlType GetAutomationControlTypeCore()
		{
			return AutomationControlType.Slider;
		}
	}
}
