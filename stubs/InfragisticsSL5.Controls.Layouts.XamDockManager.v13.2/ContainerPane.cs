// Stand-in for Infragistics' XamDockManager (outside code): a pane that holds other panes.
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace Infragistics.Controls.Layouts
{
    public class ContainerPane<T> : TabControl
    {
        private readonly ObservableCollection<T> panes = new ObservableCollection<T>();

        public ContainerPane()
        {
            ItemsSource = panes;
        }

        public ObservableCollection<T> Panes
        {
            get { return panes; }
        }
    }
}
