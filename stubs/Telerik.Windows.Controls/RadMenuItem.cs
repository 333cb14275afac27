// Stand-in for Telerik's RadMenuItem (outside code): a ribbon menu item (Header, Icon) whose Click is Telerik's
// RadRoutedEventHandler.
using System.Windows.Controls.Ribbon;

namespace Telerik.Windows.Controls
{
    public class RadMenuItem : RibbonMenuItem
    {
        public new event RadRoutedEventHandler Click;

        protected override void OnClick()
        {
            base.OnClick();
            RadRoutedEventHandler handler = Click;
            if (handler != null)
            {
                handler(this, new RadRoutedEventArgs(ClickEvent, this));
            }
        }
    }
}
