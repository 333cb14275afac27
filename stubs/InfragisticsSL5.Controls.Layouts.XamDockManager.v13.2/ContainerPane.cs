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
            ItemsSource = panes;
        }

        public ObservableCollection<T> Panes
        {
            get { return panes; }
        }
    }
}
