// Stand-in for Telerik's RadComboBox (outside code): WPF's ComboBox does its work.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadComboBox : ComboBox
    {
    }
}
