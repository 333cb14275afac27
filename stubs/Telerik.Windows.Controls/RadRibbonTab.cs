// Stand-in for Telerik's RadRibbonTab (outside code): WPF's RibbonTab (Header, Items of groups).
using System.Windows.Controls.Ribbon;

namespace Telerik.Windows.Controls
{
    public class RadRibbonTab : RibbonTab
    {
    }
}
