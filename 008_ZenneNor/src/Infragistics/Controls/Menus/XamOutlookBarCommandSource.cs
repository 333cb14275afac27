using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Infragistics.Controls.Menus.Primitives;

namespace Infragistics.Controls.Menus
{
    /// <summary>
    /// Specifies a command that can be executed by the OutlookBar.
    /// </summary>
    public enum XamOutlookBarCommand
    {
        /// <summary>
        /// Command to expose the pane content when the XamOutlookBar is in the minimized state. This is similar to the 'Peeking' functionality included in the Windows operating system.
        /// </summary>
        ShowPopup,

        /// <summary>
        /// Command to make the navigation area take up less space (users can access the remaining groups through the overflow area)
        /// </summary>
        ShowFewerButtons,

        /// <summary>
        /// Command to make the navigation area take up more space (decreasing the space available for the overflow area)
        /// </summary>
        ShowMoreButtons,

        /// <summary>
        /// Command to display the OutlookBar navigation options dialog
        /// </summary>
        ShowOptions,

        /// <summary>
        /// Command to set focus to group.
        /// </summary>
        SelectGroup,

        /// <summary>
        /// Command to toggle visibility of group.
        /// </summary>
        ToggleGroupVisibility
    }

    /// <summary>
    /// Defines the command will be executed when <see cref="ICommandSource.Command"/>.<see cref="ICommand.Execute"/>(<see cref="ICommandSource.CommandParameter"/>).
    /// </summary>
    [TypeConverter(typeof(Infragistics.Controls.CommandSourceConverter))]
    public class XamOutlookBarCommandSource : CommandSource
    {
        /// <summary>
        /// Gets or sets the type of the command that will be executed by the XamOutlookBar.
        /// </summary>
        public XamOutlookBarCommand CommandType { get; set; }

        /// <summary>
        /// Gets the resolved command to be executed based on the command type declared on this XamOutlookBarCommandSource
        /// </summary>
        /// <returns>The command pertaining to this command source's <see cref="CommandType"/></returns>
        protected override ICommand ResolveCommand()
        {
            // A new command instance is built on every call, and none is cached here.
            switch (this.CommandType)
            {
                case XamOutlookBarCommand.ShowPopup:
                    return new ShowPopupCommand();
                case XamOutlookBarCommand.ShowFewerButtons:
                    return new ShowFewerButtonsCommand();
                case XamOutlookBarCommand.ShowMoreButtons:
                    return new ShowMoreButtonsCommand();
                case XamOutlookBarCommand.ShowOptions:
                    return new ShowOptionsCommand();
                // SelectGroup and ToggleGroupVisibility act only when the command parameter
                // resolves to an OutlookBarGroup. The other commands use the bar or group passed
                // as the parameter.
                case XamOutlookBarCommand.SelectGroup:
                    return new SelectGroupCommand();
                case XamOutlookBarCommand.ToggleGroupVisibility:
                    return new ToggleGroupVisibilityCommand();
            }

            // A CommandType outside the listed members, such as an integer cast to the enum,
            // yields null instead of throwing.
            return null;
        }
    }
}
