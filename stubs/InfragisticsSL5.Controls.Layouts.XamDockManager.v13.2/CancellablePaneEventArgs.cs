// Stand-in for Infragistics' XamDockManager (outside code): a pane is about to close; the handler can cancel it.
namespace Infragistics.Controls.Layouts
{
    public class CancellablePaneEventArgs : CancellableEventArgs
    {
        public CancellablePaneEventArgs(ContentPane pane)
        {
            Pane = pane;
        }

        public ContentPane Pane { get; private set; }
    }
}
