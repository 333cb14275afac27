using System.Windows.Input;
using Infragistics.Controls;

namespace Infragistics.Controls.Schedules
{
	// Missing in the sources: XamGantt declares ICommandTarget and holds SupportsCommand/GetParameter
	// (XamGantt.Methods.cs), but nothing implemented the interface with them.
	public partial class XamGantt
	{
		#region ICommandTarget Members

		bool ICommandTarget.SupportsCommand(ICommand command)
		{
			return this.SupportsCommand(command);
		}

		object ICommandTarget.GetParameter(CommandSource source)
		{
			return this.GetParameter(source);
		}

		#endregion //ICommandTarget Members
	}
}
