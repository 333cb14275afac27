// Stand-in for Infragistics' XamDockManager (outside code): a group of content panes docked at one side of the dock
// manager (XamDockManager.InitialLocation); the panes are shown as tabs of the group.
namespace Infragistics.Controls.Layouts
{
    public class SplitPane : ContainerPane<ContentPane>
    {
    }
}
