// Stand-in for Infragistics' XamDockManager (outside code): what closing a pane does with it.
namespace Infragistics.Controls.Layouts
{
    public enum PaneCloseAction
    {
        HidePane,
        RemovePane
    }
}
