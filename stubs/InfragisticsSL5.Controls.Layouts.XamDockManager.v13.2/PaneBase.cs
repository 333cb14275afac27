// Stand-in for Infragistics' XamDockManager (outside code): a pane shown as a tab of its group; closing it asks the
// dock manager (PaneClosing, which may cancel) and then removes or hides it.
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Layouts
{
    public abstract class PaneBase : TabItem
    {
        public PaneCloseAction CloseAction { get; set; }

        /// <summary>Whether the pane is the selected tab of its group.</summary>
        public bool IsActivePane
        {
            get { return IsSelected; }
            set { IsSelected = value; }
        }

        public void ClosePane()
        {
            XamDockManager manager = XamDockManager.FindManager(this);
            if (manager != null && !manager.RaisePaneClosing(this))
                return;
            if (CloseAction == PaneCloseAction.RemovePane)
            {
                TabGroupPane group = Parent as TabGroupPane ?? ItemsControl.ItemsControlFromItemContainer(this) as TabGroupPane;
                if (group != null)
                    group.Panes.Remove((ContentPane)this);
            }
            else
            {
                Visibility = Visibility.Collapsed;
            }
        }
    }
}
