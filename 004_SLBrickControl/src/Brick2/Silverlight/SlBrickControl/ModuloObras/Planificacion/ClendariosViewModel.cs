#region using
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Controls.Layouts;
using Infragistics.Collections;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Silverlight.ModuloObras.AbstractClasses;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.Controles;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Zalvovex.BrickControl.Silverlight.ModuloObras.Security;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Controls;
using HoverListBox = Zalvovex.BrickControl.Silverlight.ControlesPersonalizados.HoverListBox;
using System.Data.Services.Client;
using ZalvovexContext = MetaService.Lib.MetaService;
using DataServices;
using System.Windows.Browser;
using MetaService.Lib;
using MetaService.Lib.MetaService.Authentication;
using MetaService.Lib.MetaService.ConstantesGenerales;
using MetaService.Lib.MetaService.ConstantesGenerales.Screens;
using MetaService.Lib.MetaService.Objetos;
using MetaService.Lib.MetaService.Querys;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Zalvovex.Microservice.MasterDataProxy.DataContractWcf;
using Zalvovex.BrickControl.Silverlight.ModuloObras.Planificacion;
using Zalvovex.BrickControl.Silverlight.CustomControls;
#endregion

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Planificacion {
    public class CalendariosViewModel : ViewModelBase 
    {
        public CalendariosViewModel() {
        }
    }
}
