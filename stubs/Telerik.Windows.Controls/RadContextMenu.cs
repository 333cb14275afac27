// Stand-in for Telerik's RadContextMenu (outside code): WPF's ContextMenu (Items of RadMenuItem).
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadContextMenu : ContextMenu
    {
    }
}
