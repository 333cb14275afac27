using System.Windows;
using System.Windows.Input;
using Infragistics.Controls;
using Infragistics.Controls.Menus;

namespace Infragistics.Controls.Menus.Primitives
{
	#region NavigationPaneOptionsControlCommandBase
	/// <summary>
	/// Base class for the commands supported by the NavigationPaneOptionsControl.
	/// The <see cref="CommandBase.CommandSource"/> property exposes the <see cref="CommandSource"/> 
	/// from which the command was executed. This allows you to differentiate commands
	/// that are based on the state of different commands sources (e.g.<i>is it the Save
	/// command on the File menu which was executed?</i>).
	/// </summary>
	/// <remarks>
	/// <para class="body">All of the commands supported by the NavigationPaneOptionsControl 
	/// check if the target is NavigationPaneOptionsControl during the CanExecute 
	/// and Execute methods. If the NavigationPaneOptionsControl's ICommandTarget 
	/// implementation didn’t call these methods then the commands wouldn’t execute on 
	/// the NavigationPaneOptionsControl.</para>
	/// </remarks>
	/// <seealso cref="Infragistics.CommandBase"/> 
	/// <seealso cref="ICommand"/>
	/// <seealso cref="NavigationPaneOptionsControlCommand"/>
	public abstract class NavigationPaneOptionsControlCommandBase : CommandBase
	{
		#region Base class overrides

		#region ExecuteCommand
		/// <summary>
		/// Invoked when the command is executed and the target is NavigationPaneOptionsControl.
		/// The <see cref="CommandBase.CommandSource"/> property exposes the <see cref="CommandSource"/> 
		/// from which the command was executed. This allows you to differentiate commands
		/// that are based on the state of different commands sources (e.g.<i>is it the Save
		/// command on the File menu which was executed?</i>).
		/// </summary>
		/// <param name="optionsControl">The command target.</param> 
		protected abstract void ExecuteCommand(NavigationPaneOptionsControl optionsControl);
		#endregion //ExecuteCommand

		#region CanExecuteCommand
		/// <summary>
		/// Invoked when the command's <see cref="ICommand.CanExecute" /> method is called and the target is NavigationPaneOptionsControl.
		/// </summary>
		/// <param name="optionsControl">The command target.</param> 
		/// <returns>True if the target can perform the command; false otherwise.</returns>
		protected abstract bool CanExecuteCommand(NavigationPaneOptionsControl optionsControl);
		#endregion //CanExecuteCommand

		#region CanExecute
		/// <summary>
		/// Overridden. Returns true if the command can be executed.
		/// </summary>
		/// <param name="parameter">The parameter associated with the command. When a command is initiated from a command source this will be the command source that passes it; user code when programmatically initiating a command can pass and custom object.</param>
		public override bool CanExecute(object parameter)
		{
			// The control is only recognised when it is passed directly as the parameter. A null
			// parameter, or any other object, yields null here and is handled by the base class.
			NavigationPaneOptionsControl optionsControl = parameter as NavigationPaneOptionsControl;
			
			// When the target is the control, the answer comes only from CanExecuteCommand and the
			// base class is not consulted.
			if (optionsControl != null)
				return this.CanExecuteCommand(optionsControl);

			// Fallback for parameters that are not a NavigationPaneOptionsControl, so those
			// commands are never enabled by this class's own rules.
			return base.CanExecute(parameter);
		}
		#endregion //CanExecute

		#region Execute
		/// <summary>
		/// Overridden. Executes the command.
		/// </summary>
		/// <param name="parameter">The parameter associated with the command. When a command is initiated from a command source this will be the command source that passes it; user code when programmatically initiating a command can pass and custom object.</param>
		public override void Execute(object parameter)
		{
			NavigationPaneOptionsControl optionsControl = parameter as NavigationPaneOptionsControl;
			
			// The subclass action runs and Handled is set only when the parameter is the control.
			// Other parameters go straight to the base implementation.
			if (optionsControl != null)
			{
				// The command runs before Handled is set, so the source is marked only after the
				// control's action returns without throwing.
				this.ExecuteCommand(optionsControl);

				// mark the triggering command source as being handled
				// so it won't trigger a dialog
				this.CommandSource.Handled = true;
			}

			// Runs for every parameter, including the control, and always after ExecuteCommand and
			// the Handled flag.
			base.Execute(parameter);
		}
		#endregion //Execute

		#endregion //Base class overrides
	}
	#endregion //NavigationPaneOptionsControlCommandBase

	#region MoveSelectedDownCommand
	/// <summary>
	/// Moves a selected group down in the list.
	/// </summary>
	/// <remarks>
	/// <para class="body">
	/// This command moves a selected group to the next index when the NavigationPaneOptionsControl's <see cref="CommandBase.CommandSource"/> 
	/// is executed.
	/// </para>
	/// </remarks>
	/// <seealso cref="NavigationPaneOptionsControlCommandBase"/> 
	/// <seealso cref="NavigationPaneOptionsControlCommandSource"/>
	/// <seealso cref="NavigationPaneOptionsControlCommand"/>
	public class MoveSelectedDownCommand : NavigationPaneOptionsControlCommandBase
	{
		#region Base class overrides

		#region ExecuteCommand
		/// <summary>
		/// Called when the command is executed.
		/// </summary>
		/// <param name="optionsControl">The parameter associated with the command.</param> 
		protected override void ExecuteCommand(NavigationPaneOptionsControl optionsControl)
		{
			// Called only through Execute, which has already checked that the control is non-null.
			optionsControl.MoveSelectedDown();
		}
		#endregion //ExecuteCommand

		#region CanExecuteCommand
		/// <summary>
		/// Called when the command's CanExecute method is invoked.
		/// </summary>
		/// <param name="optionsControl">The parameter associated with the command.</param> 
		/// <returns>True if the command can be executed.</returns>
		protected override bool CanExecuteCommand(NavigationPaneOptionsControl optionsControl)
		{
			// Through CanExecute the control is never null here, so the result comes entirely from
			// the control's own CanExecuteMoveSelectedDown check.
			return optionsControl != null && optionsControl.CanExecuteMoveSelectedDown();
		}
		#endregion //CanExecuteCommand 

		#endregion //Base class overrides
	}
	#endregion //MoveSelectedDownCommand

	#region MoveSelectedUpCommand
	/// <summary>
	/// Moves a selected group up in the list
	/// </summary>
	/// <remarks>
	/// <para class="body">
	/// This command moves a selected group to the previous index when the NavigationPaneOptionsControl's <see cref="CommandBase.CommandSource"/> 
	/// is executed.
	/// </para>
	/// </remarks>
	/// <seealso cref="NavigationPaneOptionsControlCommandBase"/> 
	/// <seealso cref="NavigationPaneOptionsControlCommandSource"/>
	/// <seealso cref="NavigationPaneOptionsControlCommand"/>
	public class MoveSelectedUpCommand : NavigationPaneOptionsControlCommandBase
	{
		#region Base class overrides

		#region ExecuteCommand
		/// <summary>
		/// Called when the command is executed.
		/// </summary>
		/// <param name="optionsControl">The parameter associated with the command.</param> 
		protected override void ExecuteCommand(NavigationPaneOptionsControl optionsControl)
		{
			// Called only through Execute, which has already checked that the control is non-null.
			optionsControl.MoveSelectedUp();
		}
		#endregion //ExecuteCommand

		#region CanExecuteCommand
		/// <summary>
		/// Called when the command's CanExecute method is invoked.
		/// </summary>
		/// <param name="optionsControl">The parameter associated with the command.</param> 
		/// <returns>True if the command can be executed.</returns>
		protected override bool CanExecuteCommand(NavigationPaneOptionsControl optionsControl)
		{
			// Through CanExecute the control is never null here, so the result comes entirely from
			// the control's own CanExecuteMoveSelectedUp check.
			return optionsControl != null && optionsControl.CanExecuteMoveSelectedUp();
		}
		#endregion //CanExecuteCommand 

		#endregion //Base class overrides
	}
	#endregion //MoveSelectedUpCommand

	#region CommitChangesAndCloseCommand
	/// <summary>
	///  Commits changes and closes the containing dialog.
	/// </summary>
	/// <remarks>
	/// <para class="body">
	/// This command commits changes and closes the containing dialog 
	/// when the NavigationPaneOptionsControl's <see cref="CommandBase.CommandSource"/> 
	/// is executed.
	/// </para>
	/// </remarks>
	/// <seealso cref="NavigationPaneOptionsControlCommandBase"/> 
	/// <seealso cref="NavigationPaneOptionsControlCommandSource"/>
	/// <seealso cref="NavigationPaneOptionsControlCommand"/>
	public class CommitChangesAndCloseCommand : NavigationPaneOptionsControlCommandBase
	{
		#region Base class overrides

		#region ExecuteCommand
		/// <summary>
		/// Called when the command is executed.
		/// </summary>
		/// <param name="optionsControl">The parameter associated with the command.</param> 
		protected override void ExecuteCommand(NavigationPaneOptionsControl optionsControl)
		{
			// Both the commit and the close are performed by the control. This command adds no
			// state of its own.
			optionsControl.CommitChangesAndClose();
		}
		#endregion //ExecuteCommand

		#region CanExecuteCommand
		/// <summary>
		/// Called when the command's CanExecute method is invoked.
		/// </summary>
		/// <param name="optionsControl">The parameter associated with the command.</param> 
		/// <returns>True if the command can be executed.</returns>
		protected override bool CanExecuteCommand(NavigationPaneOptionsControl optionsControl)
		{
			// Has no precondition beyond having a target, so the command is always enabled when
			// the control is the parameter.
			return optionsControl != null;
		}
		#endregion //CanExecuteCommand 

		#endregion //Base class overrides
	}
	#endregion //CommitChangesAndCloseCommand

	#region ResetGroupSequenceAndVisibilityCommand
	/// <summary>
	///  Resets group sequence and visibility. 
	/// </summary>
	/// <remarks>
	/// <para class="body">
	/// This command raises an event that lets the user know when the reset button
	/// has been pressed.
	/// </para>
	/// </remarks>
	/// <seealso cref="NavigationPaneOptionsControlCommandBase"/> 
	/// <seealso cref="NavigationPaneOptionsControlCommandSource"/>
	/// <seealso cref="NavigationPaneOptionsControlCommand"/>
	public class ResetGroupSequenceAndVisibilityCommand : NavigationPaneOptionsControlCommandBase
	{
		#region Base class overrides

		#region ExecuteCommand
		/// <summary>
		/// Called when the command is executed.
		/// </summary>
		/// <param name="optionsControl">The parameter associated with the command.</param> 
		protected override void ExecuteCommand(NavigationPaneOptionsControl optionsControl)
		{
			// The control performs the reset. This class passes no argument and checks no state
			// first.
			optionsControl.ResetGroupSequenceAndVisibility();
		}
		#endregion //ExecuteCommand

		#region CanExecuteCommand
		/// <summary>
		/// Called when the command's CanExecute method is invoked.
		/// </summary>
		/// <param name="optionsControl">The parameter associated with the command.</param> 
		/// <returns>True if the command can be executed.</returns>
		protected override bool CanExecuteCommand(NavigationPaneOptionsControl optionsControl)
		{
			// Always true for a non-null control, so reset stays available regardless of the
			// current group order or visibility.
			return optionsControl != null;
		}
		#endregion //CanExecuteCommand 

		#endregion //Base class overrides
	}
	#endregion //ResetGroupSequenceAndVisibilityCommand
}
