// Stand-in for Infragistics' XamDockManager (outside code): the document area of the dock manager; it shows its tab
// group panes one above the other.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Infragistics.Controls.Layouts
{
    [ContentProperty("Panes")]
    public class DocumentContentHost : ContentControl
    {
        private readonly ObservableCollection<TabGroupPane> panes = new ObservableCollection<TabGroupPane>();
        private readonly DockPanel panel = new DockPanel { LastChildFill = true };

        public DocumentContentHost()
        {
            Content = panel;
            panes.CollectionChanged += (s, e) =>
            {
                panel.Children.Clear();
                foreach (TabGroupPane pane in panes)
                    panel.Children.Add(pane);
            };
        }

        public ObservableCollection<TabGroupPane> Panes
        {
            get { return panes; }
        }
    }
}
