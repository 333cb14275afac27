/*
 * Orders group proxies by their groups' InitialOrder, ascending, by subtracting one order from the
 * other.
 */
using System.Collections.Generic;
using Infragistics.Controls.Menus.Primitives;

namespace Infragistics
{
    internal class GroupsOrderComparer : IComparer<OutlookBarGroupProxy>
    {
        public int Compare(OutlookBarGroupProxy x, OutlookBarGroupProxy y)
        {
            return x.Group.InitialOrder - y.Group.InitialOrder;
        }
    }
}
