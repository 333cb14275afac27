/*
 * Menu item type derived from XamMenuItem. It adds no members, and its constructor only calls the
 * base one.
 */
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.ViewModel;
using Infragistics.Controls.Menus;
using System.ServiceModel;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    public class ZalvovexMenuBotonItem : XamMenuItem
    {
        public ZalvovexMenuBotonItem()
            : base()
        {
        }
    }
}
