// Stand-in for the Codeplex ToolTips library (outside code): a tool tip whose content is any element (the entity
// labels are one); it is WPF's tool tip.
namespace Codeplex.ToolTips
{
    public class ToolTip : System.Windows.Controls.ToolTip
    {
    }
}
