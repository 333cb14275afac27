// Stand-in for Telerik's RadRibbonView (outside code): WPF's Ribbon shows its tabs (Items).
using System.Windows.Controls.Ribbon;

namespace Telerik.Windows.Controls
{
    public class RadRibbonView : Ribbon
    {
    }
}
