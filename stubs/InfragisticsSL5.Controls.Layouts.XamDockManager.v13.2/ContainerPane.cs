// Stand-in for Infragistics' XamDockManager (outside code): a pane that holds other panes.
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Infragistics.Controls.Layouts
{
    [ContentProperty("Panes")]
    public class ContainerPane<T> : TabControl
    {
        private readonly ObservableCollection<T> panes = new ObservableCollection<T>();

        public ContainerPane()
        {
            // the panes are the tab control's own items (not an ItemsSource), so they are its logical children:
            // a pane finds the names of its screen (FindName) and the dock manager finds its panes
            panes.CollectionChanged += (s, e) =>
            {
                Items.Clear();
                foreach (T pane in panes)
                    Items.Add(pane);
            };
        }

        public ObservableCollection<T> Panes
        {
            get { return panes; }
        }
    }
}
