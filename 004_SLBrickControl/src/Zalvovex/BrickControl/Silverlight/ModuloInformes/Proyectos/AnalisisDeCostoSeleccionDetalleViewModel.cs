/*
 * Holds the choices made in the cost-analysis detail selector: whether the period option or the
 * since-origin option is checked, and the detail level picked from them. Each property raises a
 * change notification so that bound controls refresh. The two flag setters notify only on a real
 * change, while NivelDetalleActivo notifies on every assignment, even of the same value.
 */
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Informes;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Telerik.Windows.Controls;
using Controls = Telerik.Windows.Controls;

namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.Proyectos
{
    public class AnalisisDeCostoSeleccionDetalleViewModel : Zalvovex.BrickControl.ViewModel.ViewModelBase
    {
        private bool _PeriodoChecked;
        public bool PeriodoChecked
        {
            get
            {
                return _PeriodoChecked;
            }

            set
            {
                // Comparing first means bindings are not told about a change when the value is
                // unchanged.
                if (_PeriodoChecked != value)
                {
                    _PeriodoChecked = value;
                    OnPropertyChanged("PeriodoChecked");
                }
            }
        }

        private bool _OrigenChecked;
        public bool OrigenChecked
        {
            get
            {
                return _OrigenChecked;
            }
            set
            {
                if (_OrigenChecked != value)
                {
                    _OrigenChecked = value;
                    OnPropertyChanged("OrigenChecked");
                }
            }
        }

        private NivelDetalle nivelDetalleActivo;
        public NivelDetalle NivelDetalleActivo
        {
            get
            {
                return nivelDetalleActivo;
            }
            set
            {
                nivelDetalleActivo = value;
                OnPropertyChanged("NivelDetalleActivo");
            }
        }


    }

}
