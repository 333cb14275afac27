// Stand-in for Telerik's CollapseThreshold (outside code): from which size of its ribbon group a ribbon button shrinks.
namespace Telerik.Windows.Controls
{
    public enum CollapseThreshold
    {
        Never,
        WhenGroupIsMedium,
        WhenGroupIsSmall
    }
}
