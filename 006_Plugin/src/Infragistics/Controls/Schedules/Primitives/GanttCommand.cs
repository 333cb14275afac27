using System.Windows;
using Infragistics.Controls;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// A command (e.g. for a menu item) that runs one of the <see cref="GanttCommandId"/> commands on the <see cref="XamGantt"/> it targets.
	/// </summary>
	public class GanttCommand : CommandBase
	{
		/// <summary>
		/// Returns or sets the gantt command to run.
		/// </summary>
		public GanttCommandId CommandId { get; set; }

		/// <summary>
		/// Returns whether the gantt (the parameter the command target gives) can run the command now.
		/// </summary>
		public override bool CanExecute(object parameter)
		{
			XamGantt gantt = parameter as XamGantt;

			return gantt != null && gantt.CanExecuteCommand(this.CommandId, this.GetCommandParameter());
		}

		/// <summary>
		/// Runs the command on the gantt (the parameter the command target gives).
		/// </summary>
		public override void Execute(object parameter)
		{
			XamGantt gantt = parameter as XamGantt;

			if (gantt != null)
			{
				CommandSource source = this.CommandSource;
				gantt.ExecuteCommand(this.CommandId, this.GetCommandParameter(), source != null ? source.OriginalSource as FrameworkElement : null);
			}
		}

		private object GetCommandParameter()
		{
			CommandSource source = this.CommandSource;

			return source != null ? source.Parameter : null;
		}
	}
}
