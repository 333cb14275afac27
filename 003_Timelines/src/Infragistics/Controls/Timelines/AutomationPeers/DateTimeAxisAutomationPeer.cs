using System.Windows.Automation.Peers;

namespace Infragistics.Controls.Timelines.AutomationPeers
{
	/// <summary>
	/// Exposes a date axis (<see cref="DateTimeAxis"/>) to UI automation.
	/// </summary>
	public class DateTimeAxisAutomationPeer : FrameworkElementAutomationPeer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DateTimeAxisAutomationPeer"/> class.
		/// </summary>
		public DateTimeAxisAutomationPeer(DateTimeAxis owner)
			: base(owner)
		{
		}

		/// <summary>
		/// Returns the name of the owner's class.
		/// </summary>
		protected override string GetClassNameCore()
		{
			return typeof(DateTimeAxis).Name;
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
