/*
 * Declares an empty view model in the planning module; it derives from ViewModelBase, defines no
 * members of its own and relies entirely on its base class.
 */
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
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Controls;
using System.Windows.Browser;
using Telerik.Windows.Controls;
using Zalvovex.BrickControl.Silverlight.ModuloObras.Planificacion;
using Zalvovex.BrickControl.Silverlight.CustomControls;
#endregion

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Planificacion {
    public class CalendariosViewModel : ViewModelBase 
    {
        /// <summary>
        /// The constructor is empty, so creating this view model only runs the base setup.
        /// </summary>
        public CalendariosViewModel() {
        }
    }
}
