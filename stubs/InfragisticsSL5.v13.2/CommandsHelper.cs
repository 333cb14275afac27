// Stand-in for Infragistics' shared base library (outside code): the state requirements and key gestures of a control's commands.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Infragistics.Controls.Primitives
{
	/// <summary>
	/// Holds, for each command of a control, the states it needs and the states that forbid it, and the key
	/// gestures that execute it; finds the commands a key press executes in the control's current state.
	/// </summary>
	public class CommandsHelper<TCommandId>
	{
		private readonly CommandWrapper[] _wrappers;
		private readonly Dictionary<TCommandId, CommandDefinition> _definitions;

		public CommandsHelper(CommandWrapper[] commandWrappers, CommandDefinition[] minimumStates)
		{
			_wrappers = commandWrappers ?? new CommandWrapper[0];
			_definitions = (minimumStates ?? new CommandDefinition[0]).ToDictionary(d => d._commandId);
		}

		/// <summary>The state definition of the command, or null.</summary>
		public CommandDefinition GetDefinition(TCommandId command)
		{
			CommandDefinition definition;
			return _definitions.TryGetValue(command, out definition) ? definition : null;
		}

		/// <summary>Whether the state allows the command (null when the command has no definition).</summary>
		public bool? DoesMinimumStateMatch(TCommandId command, long currentState)
		{
			CommandDefinition definition = this.GetDefinition(command);

			if (definition == null)
				return null;

			return definition.Matches(currentState);
		}

		/// <summary>The commands whose gesture is the key with the pressed modifiers, allowed in the current state.</summary>
		public IEnumerable<TCommandId> GetMatchingCommands(Key key, ModifierKeys modifiers, long currentState)
		{
			List<TCommandId> result = new List<TCommandId>();

			foreach (CommandWrapper wrapper in _wrappers)
			{
				if (!wrapper.Matches(key, modifiers, currentState))
					continue;

				bool? allowed = this.DoesMinimumStateMatch(wrapper._commandId, currentState);

				if (allowed != false && !result.Contains(wrapper._commandId))
					result.Add(wrapper._commandId);
			}

			return result.Count > 0 ? result : null;
		}

		#region CommandDefinition

		/// <summary>The states a command needs and the states that forbid it.</summary>
		public class CommandDefinition
		{
			internal readonly TCommandId _commandId;
			internal readonly long _disallowedState;
			internal readonly long _requiredState;

			public CommandDefinition(TCommandId commandId, long disallowedState, long requiredState)
			{
				_commandId = commandId;
				_disallowedState = disallowedState;
				_requiredState = requiredState;
			}

			internal bool Matches(long currentState)
			{
				return (currentState & _requiredState) == _requiredState && (currentState & _disallowedState) == 0;
			}
		}

		#endregion //CommandDefinition

		#region CommandWrapper

		/// <summary>The key gestures of a command, with extra states they need/forbid and modifiers that must not be pressed.</summary>
		public class CommandWrapper
		{
			internal readonly TCommandId _commandId;
			internal readonly long _requiredState;
			internal readonly long _disallowedState;
			internal readonly KeyGesture[] _gestures;
			internal readonly ModifierKeys _disallowedModifiers;

			public CommandWrapper(TCommandId commandId, long requiredState, long disallowedState, KeyGesture[] gestures, ModifierKeys disallowedModifiers)
			{
				_commandId = commandId;
				_requiredState = requiredState;
				_disallowedState = disallowedState;
				_gestures = gestures ?? new KeyGesture[0];
				_disallowedModifiers = disallowedModifiers;
			}

			internal bool Matches(Key key, ModifierKeys modifiers, long currentState)
			{
				if ((currentState & _requiredState) != _requiredState || (currentState & _disallowedState) != 0)
					return false;

				if ((modifiers & _disallowedModifiers) != 0)
					return false;

				return _gestures.Any(g => g.Key == key && (modifiers & g.Modifiers) == g.Modifiers);
			}
		}

		#endregion //CommandWrapper

		#region KeyGesture

		/// <summary>A key with the modifiers that must be pressed with it.</summary>
		public class KeyGesture
		{
			public KeyGesture(Key key, ModifierKeys modifiers)
			{
				this.Key = key;
				this.Modifiers = modifiers;
			}

			public Key Key { get; private set; }

			public ModifierKeys Modifiers { get; private set; }
		}

		#endregion //KeyGesture
	}
}
