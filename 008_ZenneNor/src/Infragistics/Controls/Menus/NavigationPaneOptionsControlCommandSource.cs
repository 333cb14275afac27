using System.Windows;
using System.Windows.Input;
using Infragistics.Controls;
using Infragistics.Controls.Menus.Primitives;
using Infragistics.Controls.Menus;

namespace Infragistics.Controls.Menus
{
	/// <summary>
	/// Command source that exposes the built-in commands
	/// available for the NavigationPaneOptionsControl.
	/// </summary>
	/// <remarks>
	/// <para class="body">
	/// The <see cref="CommandSource.IsEnabled"/> property 
	/// of the <b>NavigationPaneOptionsControlCommandSource</b> instance will auto-update based
	/// on the results of the <see cref="ICommand.CanExecute(object)"/>
	/// method of the associated <see cref="ICommand"/> instance.
	/// </para>
	/// <para class="body">
	/// In order to execute the command the NavigationPaneOptionsControlCommandSource needs to
	/// be associated with either a <see cref="Button"/> or an
	/// <see cref="XamMenuItem"/> instance.
	/// </para>
	/// <para class="note"><b>Note:</b>
	/// Attempts to programmatically execute the NavigationPaneOptionsControlCommandSource
	/// command using its <see cref="CommandSource.Execute"/> method will perform a no-op if 
	/// the NavigationPaneOptionsControlCommandSource is currently disabled.
	/// </para>
	/// <para class="note">
	/// <b>Note:</b> equality semantics for command source instances is based on reference identity.
	/// Because of this the instance of NavigationPaneOptionsControlCommandSource returned from
	/// the call to GetCommandSource will only compare equal to the exact same
	/// instance that was previously associated with the respective element.
	/// </para>
	/// </remarks>
	/// <seealso cref="NavigationPaneOptionsControlCommand"/>
	public class NavigationPaneOptionsControlCommandSource : CommandSource
	{
		#region Base class overrides

		#region ResolveCommand
		/// <summary>
		/// Overridden. Returns the command associated with this instance.
		/// </summary>
		/// <returns>Command instance</returns>
		/// <seealso cref="NavigationPaneOptionsControlCommand"/>
		protected override ICommand ResolveCommand()
		{
			// A new command instance is created on every call, so no state carries over between
			// resolutions. Any CommandType value not listed below resolves to null.
			switch (this.CommandType)
			{
				case NavigationPaneOptionsControlCommand.MoveSelectedDown:
					return new MoveSelectedDownCommand();
				case NavigationPaneOptionsControlCommand.MoveSelectedUp:
					return new MoveSelectedUpCommand();
				case NavigationPaneOptionsControlCommand.CommitChangesAndClose:
					return new CommitChangesAndCloseCommand();
                case NavigationPaneOptionsControlCommand.ResetGroupSequenceAndVisibility:
                    return new ResetGroupSequenceAndVisibilityCommand();
				// Covers enum values that have no built-in command here. Adding a new
				// NavigationPaneOptionsControlCommand member requires a matching case, or that
				// member resolves to null.
				default:
					return null;
			}
		}
		#endregion //ResolveCommand

		#endregion //Base class overrides

		#region Properties

		/// <summary>
		/// Returns/sets an enum that indicates the built-in command that is exposed by this <see cref="NavigationPaneOptionsControlCommandSource"/>.
		/// </summary>
		/// <seealso cref="NavigationPaneOptionsControlCommandSource"/>
		/// <seealso cref="NavigationPaneOptionsControlCommand"/>
		public NavigationPaneOptionsControlCommand CommandType
		{
			// Plain auto-property with no change notification. The resolved command reflects
			// whatever value CommandType holds when ResolveCommand runs.
			get;
			set;
		}
		#endregion //Properties
	}
}
