using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.ViewModel.General;
using Zalvovex.BrickControl.Presentation.TaskControl;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Presentation.TaskControl.Generico;
using Zalvovex.BrickControl.Silverlight.Mensajes;
using Infragistics.Controls.Menus;
using System.ServiceModel;
using SlBrickControlClient;
using Zalvovex.BrickControl.Silverlight.Client;
using Zalvovex.BrickControl.Silverlight.Controles;
using Zalvovex.BrickControl.Silverlight.TaskControl;
using Zalvovex.BrickControl.Silverlight.Controladores;
using Zalvovex.BrickControl.Silverlight.Charts;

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
