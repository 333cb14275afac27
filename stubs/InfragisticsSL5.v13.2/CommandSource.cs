// Stand-in for Infragistics' shared base library (outside code).
using System.Windows;
using System.Windows.Input;

namespace Infragistics.Controls
{
	/// <summary>
	/// Connects a command to the element that triggers it: it resolves the command and the parameter
	/// (asking the command target when no parameter is set) and executes it.
	/// </summary>
	public class CommandSource : Freezable
	{
		// a Freezable, so that bindings on its properties resolve against the element that holds it
		protected override Freezable CreateInstanceCore() { return new CommandSource(); }

		public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command",
			typeof(ICommand), typeof(CommandSource), new PropertyMetadata(null));

		public static readonly DependencyProperty ParameterProperty = DependencyProperty.Register("Parameter",
			typeof(object), typeof(CommandSource), new PropertyMetadata(null));

		public ICommand Command
		{
			get { return (ICommand)this.GetValue(CommandProperty) ?? this.ResolveCommand(); }
			set { this.SetValue(CommandProperty, value); }
		}

		public object Parameter
		{
			get { return this.GetValue(ParameterProperty); }
			set { this.SetValue(ParameterProperty, value); }
		}

		/// <summary>The parameter the command executes with: the one set, or the one the target gives.</summary>
		public object ParameterResolved { get; set; }

		/// <summary>The element that triggered the command.</summary>
		public object OriginalSource { get; set; }

		/// <summary>Set by a command once it has handled the execution.</summary>
		public bool Handled { get; set; }

		/// <summary>Returns the command when none is set; derived sources map their command type to a command.</summary>
		protected virtual ICommand ResolveCommand()
		{
			return null;
		}

		/// <summary>Executes the command against the given target.</summary>
		public bool Execute(ICommandTarget target)
		{
			ICommand command = this.Command;

			if (command == null)
				return false;

			object parameter = this.Parameter;

			if (parameter == null && target != null && target.SupportsCommand(command))
				parameter = target.GetParameter(this);

			this.ParameterResolved = parameter;
			this.Handled = false;

			CommandBase commandBase = command as CommandBase;

			if (commandBase != null)
			{
				CommandSourceManager.RegisterCommand(commandBase);
				commandBase.CommandSource = this;
			}

			try
			{
				if (!command.CanExecute(parameter))
					return false;

				command.Execute(parameter);
				return true;
			}
			finally
			{
				if (commandBase != null)
					commandBase.CommandSource = null;
			}
		}
	}
}
