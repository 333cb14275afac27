// Stand-in for Infragistics' XamDockManager (outside code): holds the screens' panes in its document area
// (DocumentContentHost), finds them by name and asks before one closes (PaneClosing).
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Controls.Layouts
{
    public class XamDockManager : ContentControl
    {
        public event EventHandler<CancellablePaneEventArgs> PaneClosing;

        /// <summary>The document area (the content, when it is one).</summary>
        public DocumentContentHost DocumentContentHost
        {
            get { return Content as DocumentContentHost; }
        }

        /// <summary>The content pane of the document area with the given name, or null.</summary>
        public ContentPane FindPane(string name)
        {
            DocumentContentHost host = DocumentContentHost;
            if (host == null)
                return null;
            return host.Panes.SelectMany(g => g.Panes).FirstOrDefault(p => p.Name == name);
        }

        // true: go on closing
        internal bool RaisePaneClosing(PaneBase pane)
        {
            CancellablePaneEventArgs e = new CancellablePaneEventArgs(pane as ContentPane);
            EventHandler<CancellablePaneEventArgs> handler = PaneClosing;
            if (handler != null)
                handler(this, e);
            return !e.Cancel;
        }

        internal static XamDockManager FindManager(DependencyObject element)
        {
            DependencyObject current = element;
            while (current != null && !(current is XamDockManager))
            {
                DependencyObject parent = LogicalTreeHelper.GetParent(current);
                if (parent == null && current is Visual)
                    parent = VisualTreeHelper.GetParent(current);
                if (parent == null && current is FrameworkElement)
                    parent = ((FrameworkElement)current).TemplatedParent;
                if (parent == null)
                    parent = ItemsControl.ItemsControlFromItemContainer(current);
                current = parent;
            }
            return current as XamDockManager;
        }
    }
}
