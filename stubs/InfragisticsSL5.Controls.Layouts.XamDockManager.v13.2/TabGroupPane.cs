// Stand-in for Infragistics' XamDockManager (outside code): content panes shown as tabs.
namespace Infragistics.Controls.Layouts
{
    public class TabGroupPane : ContainerPane<ContentPane>
    {
    }
}
