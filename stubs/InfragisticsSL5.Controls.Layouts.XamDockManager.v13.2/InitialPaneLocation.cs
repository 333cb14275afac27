// Stand-in for Infragistics' XamDockManager (outside code): where a split pane is first placed.
namespace Infragistics.Controls.Layouts
{
    public enum InitialPaneLocation
    {
        DockedLeft,
        DockedTop,
        DockedRight,
        DockedBottom,
        DockableFloating,
        FloatingOnly
    }
}
