// Stand-in for Infragistics' shared base library (outside code).
using System.Windows.Input;
using Infragistics.Controls;

namespace Infragistics
{
	/// <summary>An object (usually a control) that commands from a <see cref="CommandSource"/> can act on.</summary>
	public interface ICommandTarget
	{
		bool SupportsCommand(ICommand command);

		object GetParameter(CommandSource source);
	}
}
