using System.Windows;

namespace Infragistics.Controls.Menus.Primitives
{
	/// <summary>
	/// Base class for the built-in XamOutlookBar commands.
	/// </summary>
	public abstract class XamOutlookBarCommandBase : CommandBase
	{
        /// <summary>
        /// Method used to execute the command on the associated XamOutlookBar.
        /// </summary>
        /// <param name="outlookBar">The target XamOutlookBar</param>
        protected abstract void ExecuteCommand(XamOutlookBar outlookBar);

        /// <summary>
        /// Method used to determine whether the command can be executed on the associated XamOutlookBar.
        /// </summary>
        /// <param name="outlookBar">The target XamOutlookBar</param>
        /// <returns>true if the command can be executed on the target; otherwise false</returns>
        protected abstract bool CanExecuteCommand(XamOutlookBar outlookBar);

        /// <summary>
        /// Determines whether the command can execute in its current state
        /// </summary>
        /// <param name="parameter">Data used by the command</param>
        /// <returns>true if this command can be executed; otherwise, false.</returns>
        public override bool CanExecute(object parameter)
        {
            // The parameter may be the bar itself or one of its groups, and either way the command
            // is checked against a XamOutlookBar.
            XamOutlookBar outlookBar = parameter as XamOutlookBar;
            if (outlookBar == null)
            {
                OutlookBarGroup group = parameter as OutlookBarGroup;
                // A group whose OutlookBar is null leaves outlookBar null, so the CommandBase
                // fallback below decides instead.
                if (group != null && group.OutlookBar != null)
                {
                    outlookBar = group.OutlookBar;
                }
            }

            if (outlookBar != null)
            {
                return this.CanExecuteCommand(outlookBar);
            }
            else
            {
                // Any parameter that does not lead to a bar, including null, gets CommandBase's
                // answer rather than false.
                return base.CanExecute(parameter);
            }
            
        }

        /// <summary>
        /// Method called to execute the command.
        /// </summary>
        /// <param name="parameter">Data used by the command.</param>
        public override void Execute(object parameter)
        {
            // Get the XamOutlookBar that was passed along as the parameter
            XamOutlookBar outlookBar = parameter as XamOutlookBar;
            // This must resolve the bar exactly as CanExecute does, or a command could be enabled
            // for a parameter that Execute then ignores.
            if (outlookBar == null)
            {
                OutlookBarGroup group = parameter as OutlookBarGroup;
                if (group != null && group.OutlookBar != null)
                {
                    outlookBar = group.OutlookBar;
                }
            }

            // Handled is set only when a bar was found; otherwise the command source is left
            // untouched.
            if (outlookBar != null)
            {
                // Execute the XamOutlookBar-specific command
                this.ExecuteCommand(outlookBar);

                // Let the command source know that the actions related to the behavior of this command
                // have been handled
                this.CommandSource.Handled = true;
            }

            // This runs whether or not a bar was found, and after Handled has been set.
            base.Execute(parameter);
        }
    }

    /// <summary>
    /// <see cref="ICommand"/> class used to expose the content of the pane when an OutlookBar in the minimized state.
    /// </summary>
    public class ShowPopupCommand : XamOutlookBarCommandBase
    {
        /// <summary>
        /// Defines the command being executed on a XamOutlookBar.
        /// </summary>
        /// <param name="outlookBar">The XamOutlookBar where the command will be executed</param>
        protected override void ExecuteCommand(XamOutlookBar outlookBar)
        {
            // Execute only calls this with a non-null bar, so no null check is needed here.
            outlookBar.ShowPopup(true);
        }

        /// <summary>
        /// Determines whether the command can be executed on the XamOutlookBar
        /// </summary>
        /// <param name="outlookBar">The target XamOutlookBar</param>
        /// <returns>true if the command can execute on the XamOutlookBar; otherwise false</returns>
        protected override bool CanExecuteCommand(XamOutlookBar outlookBar)
        {
			// The popup is only offered while the bar is minimized.
			return outlookBar != null && outlookBar.IsMinimized;
        }
    }

	/// <summary>
	/// <see cref="ICommand"/> class used to decrease the amount of space/groups included within for the NavigationAreaGroups collection.
	/// </summary>
	public class ShowFewerButtonsCommand : XamOutlookBarCommandBase
	{
        /// <summary>
        /// Defines the command being executed on a XamOutlookBar.
        /// </summary>
        /// <param name="outlookBar">The XamOutlookBar where the command will be executed</param>
		protected override void ExecuteCommand(XamOutlookBar outlookBar)
		{
			if (outlookBar != null)
			{
				outlookBar.ShowFewerButtons();
			}
		}

        /// <summary>
        /// Determines whether the command can be executed on the XamOutlookBar
        /// </summary>
        /// <param name="outlookBar">The target XamOutlookBar</param>
        /// <returns>true if the command can execute on the XamOutlookBar; otherwise false</returns>
		protected override bool CanExecuteCommand(XamOutlookBar outlookBar)
		{
			// Disabled once the navigation area holds no groups, since there is nothing left to
			// remove from it.
			return outlookBar != null && outlookBar.NavigationAreaGroups.Count > 0;
		}
	}

	/// <summary>
	/// <see cref="ICommand"/> class used to increase the amount of space/groups included within for the NavigationAreaGroups collection.
	/// </summary>
	public class ShowMoreButtonsCommand : XamOutlookBarCommandBase
	{
        /// <summary>
        /// Defines the command being executed on a XamOutlookBar.
        /// </summary>
        /// <param name="outlookBar">The XamOutlookBar where the command will be executed</param>
        protected override void ExecuteCommand(XamOutlookBar outlookBar)
		{
			if (outlookBar != null)
			{
				outlookBar.ShowMoreButtons();
			}
		}

        /// <summary>
        /// Determines whether the command can be executed on the XamOutlookBar
        /// </summary>
        /// <param name="outlookBar">The target XamOutlookBar</param>
        /// <returns>true if the command can execute on the XamOutlookBar; otherwise false</returns>
		protected override bool CanExecuteCommand(XamOutlookBar outlookBar)
		{
			// For example, with 3 groups in the navigation area and VisibleGroupsCount 5 this is
			// enabled; at 5 of 5 it is not.
			return outlookBar != null && outlookBar.NavigationAreaGroups.Count < outlookBar.VisibleGroupsCount;
		}
	}

    /// <summary>
    /// <see cref="ICommand"/> class used to display the OutlookBar navigation options dialog.
    /// </summary>
    public class ShowOptionsCommand : XamOutlookBarCommandBase
    {
        /// <summary>
        /// Defines the command being executed on a XamOutlookBar.
        /// </summary>
        /// <param name="outlookBar">The XamOutlookBar where the command will be executed</param>
        protected override void ExecuteCommand(XamOutlookBar outlookBar)
        {
            outlookBar.ShowOptions();
        }

        /// <summary>
        /// Determines whether the command can be executed on the XamOutlookBar
        /// </summary>
        /// <param name="outlookBar">The target XamOutlookBar</param>
        /// <returns>true if the command can execute on the XamOutlookBar; otherwise false</returns>
        protected override bool CanExecuteCommand(XamOutlookBar outlookBar)
        {
            // Both CanShowOptions and a non-empty Groups collection are required, so the dialog is
            // never offered for a bar without groups.
            return outlookBar != null && outlookBar.CanShowOptions && outlookBar.Groups.Count > 0;
        }
    }

	/// <summary>
	/// <see cref="ICommand"/> class used to select the group specified by <see cref="ICommandSource.CommandParameter"/>.
	/// </summary>
    /// <remarks>
    /// The CommandParameter can either be the <see cref="OutlookBarGroup"/> instance itself or use a Source name as identification.
    /// </remarks>
	public class SelectGroupCommand : XamOutlookBarCommandBase
	{
        /// <summary>
        /// Defines the command being executed on a XamOutlookBar.
        /// </summary>
        /// <param name="outlookBar">The XamOutlookBar where the command will be executed</param>
		protected override void ExecuteCommand(XamOutlookBar outlookBar)
		{
			if (outlookBar != null)
			{
			    // The target group comes from the command source's resolved parameter, not from
			    // the bar. A parameter that is not an OutlookBarGroup makes this a no-op.
			    OutlookBarGroup group = this.CommandSource.ParameterResolved as OutlookBarGroup;
                if (group != null)
                {
					group.IsSelected = true;
                }
			}
		}

        /// <summary>
        /// Determines whether the command can be executed on the XamOutlookBar
        /// </summary>
        /// <param name="outlookBar">The target XamOutlookBar</param>
        /// <returns>true if the command can execute on the XamOutlookBar; otherwise false</returns>
		protected override bool CanExecuteCommand(XamOutlookBar outlookBar)
		{
			if (outlookBar != null)
			{
				OutlookBarGroup group = this.CommandSource.ParameterResolved as OutlookBarGroup;
				// Only a group in this bar's own Groups collection enables the command; a group
				// from another bar does not.
				return group != null && outlookBar.Groups.Contains(group);
			}

			return false;
		}
	}

	/// <summary>
	/// <see cref="ICommand"/> class used to toggle the group's <see cref="FrameworkElement.Visibility"/>.
	/// </summary>
    /// <remarks>
    /// The CommandParameter can either be the <see cref="OutlookBarGroup"/> instance itself or use a Source name as identification.
    /// </remarks>
	public class ToggleGroupVisibilityCommand : XamOutlookBarCommandBase
	{
        /// <summary>
        /// Defines the command being executed on a XamOutlookBar.
        /// </summary>
        /// <param name="outlookBar">The XamOutlookBar where the command will be executed</param>
		protected override void ExecuteCommand(XamOutlookBar outlookBar)
		{
			if (outlookBar != null)
			{
				OutlookBarGroup group = this.CommandSource.ParameterResolved as OutlookBarGroup;
                // Membership is checked again here because Execute can be called without a prior
                // CanExecute.
                if (group != null && outlookBar.Groups.Contains(group))
                {
                    // Every Visibility value other than Collapsed becomes Collapsed, and only
                    // Collapsed becomes Visible.
                    group.Visibility = group.Visibility == Visibility.Collapsed ? Visibility.Visible : Visibility.Collapsed;
                }
			}
		}

        /// <summary>
        /// Determines whether the command can be executed on the XamOutlookBar
        /// </summary>
        /// <param name="outlookBar">The target XamOutlookBar</param>
        /// <returns>true if the command can execute on the XamOutlookBar; otherwise false</returns>
    	protected override bool CanExecuteCommand(XamOutlookBar outlookBar)
    	{
    		if (outlookBar != null)
    		{
    			OutlookBarGroup group = this.CommandSource.ParameterResolved as OutlookBarGroup;
    			return group != null && outlookBar.Groups.Contains(group);
    		}

    		return false;
    	}
	}
}
