// Stand-in for Infragistics' shared base library (outside code).
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Infragistics.Collections;

namespace Infragistics
{
	/// <summary>
	/// Keeps the registered command targets and the live commands, and tells the commands of a given type
	/// to re-evaluate whether they can execute.
	/// </summary>
	public static class CommandSourceManager
	{
		private static readonly WeakList<ICommandTarget> _targets = new WeakList<ICommandTarget>();
		private static readonly WeakList<CommandBase> _commands = new WeakList<CommandBase>();

		public static void RegisterCommandTarget(ICommandTarget target)
		{
			if (target != null && !_targets.Contains(target))
				_targets.Add(target);
		}

		public static void UnregisterCommandTarget(ICommandTarget target)
		{
			_targets.Remove(target);
		}

		/// <summary>The registered targets that support the command.</summary>
		public static IEnumerable<ICommandTarget> GetTargets(ICommand command)
		{
			foreach (ICommandTarget target in _targets)
			{
				if (target.SupportsCommand(command))
					yield return target;
			}
		}

		internal static void RegisterCommand(CommandBase command)
		{
			if (command != null && !_commands.Contains(command))
				_commands.Add(command);
		}

		/// <summary>Raises CanExecuteChanged on the live commands of the given type (or a derived type).</summary>
		public static void NotifyCanExecuteChanged(Type commandType)
		{
			foreach (CommandBase command in new List<CommandBase>(_commands))
			{
				if (commandType == null || commandType.IsInstanceOfType(command))
					command.RaiseCanExecuteChanged();
			}
		}
	}
}
