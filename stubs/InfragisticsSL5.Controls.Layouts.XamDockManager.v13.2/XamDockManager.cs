// Stand-in for Infragistics' XamDockManager (outside code): holds the screens' panes in its document area
// (DocumentContentHost) and its split panes (Panes) docked around it, finds them by name and asks before one closes (PaneClosing).
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Controls.Layouts
{
    public class XamDockManager : ContentControl
    {
        public event EventHandler<CancellablePaneEventArgs> PaneClosing;

        /// <summary>Raised before a pane floats: the stand-in keeps every pane docked, so it never floats one.</summary>
        public event EventHandler<CancellablePaneEventArgs> PaneFloating;

        public static readonly DependencyProperty InitialLocationProperty =
            DependencyProperty.RegisterAttached("InitialLocation", typeof(InitialPaneLocation), typeof(XamDockManager), new PropertyMetadata(InitialPaneLocation.DockedLeft));

        private readonly ObservableCollection<SplitPane> panes = new ObservableCollection<SplitPane>();
        private DocumentContentHost host;

        /// <summary>The split panes docked around the document area.</summary>
        public ObservableCollection<SplitPane> Panes
        {
            get { return panes; }
        }

        public static InitialPaneLocation GetInitialLocation(DependencyObject d)
        {
            return (InitialPaneLocation)d.GetValue(InitialLocationProperty);
        }

        public static void SetInitialLocation(DependencyObject d, InitialPaneLocation value)
        {
            d.SetValue(InitialLocationProperty, value);
        }

        /// <summary>The document area (the content, when it is one).</summary>
        public DocumentContentHost DocumentContentHost
        {
            get { return host ?? Content as DocumentContentHost; }
        }

        // with split panes, the content becomes a dock panel: the split panes at their sides, the document area filling the rest
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            if (panes.Count == 0)
                return;
            host = Content as DocumentContentHost;
            DockPanel layout = new DockPanel { LastChildFill = true };
            Content = layout;
            foreach (SplitPane pane in panes)
            {
                InitialPaneLocation location = GetInitialLocation(pane);
                DockPanel.SetDock(pane, location == InitialPaneLocation.DockedTop ? Dock.Top
                    : location == InitialPaneLocation.DockedRight ? Dock.Right
                    : location == InitialPaneLocation.DockedBottom ? Dock.Bottom : Dock.Left);
                layout.Children.Add(pane);
            }
            if (host != null)
                layout.Children.Add(host);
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
