using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Planificacion
{
    /// <summary>
    /// Clase ViewModel para el funcionamiento de la pantalla General del Planificador
    /// </summary>
    public class PlanificacionViewModel : ViewModelBase
    {
        private string planificacionHeader;
        public string PlanificacionHeader
        {
            get { return planificacionHeader; }
            // Notifies on every set, even if unchanged; the literal must match the property name
            // for bindings to refresh.
            set { planificacionHeader = value; OnPropertyChanged("PlanificacionHeader"); }
        }
        /// <summary>
        /// Raises no change notification, so bindings are not told when it is replaced.
        /// </summary>
        public ObraBCtl Proyecto { get; set; }
        

        public PlanificacionViewModel()
        {
        }
    }
}
