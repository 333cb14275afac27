// Stand-in for Telerik's RibbonView.ButtonSize (outside code): the size of a ribbon button.
namespace Telerik.Windows.Controls.RibbonView
{
    public enum ButtonSize
    {
        Small,
        Medium,
        Large
    }
}
