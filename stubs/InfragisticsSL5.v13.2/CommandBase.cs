// Stand-in for Infragistics' shared base library (outside code).
using System;
using System.Windows.Input;
using Infragistics.Controls;

namespace Infragistics
{
	/// <summary>A command whose execution may be triggered by a <see cref="Infragistics.Controls.CommandSource"/>.</summary>
	public abstract class CommandBase : ICommand
	{
		/// <summary>The source that is executing the command, while it executes.</summary>
		public CommandSource CommandSource { get; set; }

		public event EventHandler CanExecuteChanged;

		/// <summary>Whether the command can execute; a command that does not know the parameter (its target) cannot.</summary>
		public virtual bool CanExecute(object parameter)
		{
			return false;
		}

		/// <summary>Executes the command; derived commands act on their target and then call the base.</summary>
		public virtual void Execute(object parameter)
		{
		}

		/// <summary>Raises <see cref="CanExecuteChanged"/>.</summary>
		public void RaiseCanExecuteChanged()
		{
			var handler = this.CanExecuteChanged;

			if (handler != null)
				handler(this, EventArgs.Empty);
		}
	}
}
