// Stand-in for Infragistics' XamDockManager (outside code): a pane with a header and any content.
namespace Infragistics.Controls.Layouts
{
    public class ContentPane : PaneBase
    {
    }
}
