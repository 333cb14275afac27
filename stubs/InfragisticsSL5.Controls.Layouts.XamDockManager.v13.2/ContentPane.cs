// Stand-in for Infragistics' XamDockManager (outside code): a pane with a header and any content.
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Layouts
{
    public class ContentPane : PaneBase
    {
        public static readonly DependencyProperty IsPinnedProperty =
            DependencyProperty.Register("IsPinned", typeof(bool), typeof(ContentPane), new PropertyMetadata(true));

        /// <summary>Whether the pane stays open (pinned) or would hide at the edge: the stand-in keeps every pane open.</summary>
        public bool IsPinned
        {
            get { return (bool)GetValue(IsPinnedProperty); }
            set { SetValue(IsPinnedProperty, value); }
        }

        /// <summary>Whether the pane is in the document area (DocumentContentHost) rather than in a split pane.</summary>
        public bool IsDocumentPane
        {
            get
            {
                DependencyObject current = ItemsControl.ItemsControlFromItemContainer(this) ?? LogicalTreeHelper.GetParent(this);
                while (current != null && !(current is XamDockManager))
                {
                    if (current is DocumentContentHost)
                        return true;
                    current = LogicalTreeHelper.GetParent(current);
                }
                return false;
            }
        }
    }
}
