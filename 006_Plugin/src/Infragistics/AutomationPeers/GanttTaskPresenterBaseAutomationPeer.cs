using System.Windows.Automation.Peers;
using Infragistics.Controls.Schedules.Primitives;

namespace Infragistics.AutomationPeers
{
	/// <summary>
	/// Exposes <see cref="GanttTaskPresenterBase"/> types to UI automation: named after the kind of presenter and its task.
	/// </summary>
	public class GanttTaskPresenterBaseAutomationPeer : FrameworkElementAutomationPeer
	{
		/// <summary>
		/// Initializes a new <see cref="GanttTaskPresenterBaseAutomationPeer"/>
		/// </summary>
		/// <param name="owner">The element that is associated with this automation peer.</param>
		public GanttTaskPresenterBaseAutomationPeer(GanttTaskPresenterBase owner)
			: base(owner)
		{
		}

		protected override AutomationControlType GetAutomationControlTypeCore()
		{
			return AutomationControlType.Custom;
		}

		protected override string GetClassNameCore()
		{
			return this.Owner.GetType().Name;
		}

		protected override string GetNameCore()
		{
			string result = base.GetNameCore();

			if (string.IsNullOrEmpty(result))
			{
				GanttTaskPresenterBase owner = (GanttTaskPresenterBase)this.Owner;
				result = SR.GetString(owner.DefaultAutomationNameResourceId, owner.Task != null ? owner.Task.TaskName : null);
			}

			return result;
		}
	}
}
