// Stand-in for Telerik's RadExpander (outside code): WPF's Expander does its work (Header, IsExpanded, Content).
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadExpander : Expander
    {
    }
}
