// Stand-in for Telerik's RadRibbonGroup (outside code): WPF's RibbonGroup (Header, Items of buttons).
using System.Windows.Controls.Ribbon;

namespace Telerik.Windows.Controls
{
    public class RadRibbonGroup : RibbonGroup
    {
    }
}
