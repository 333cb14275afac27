/*
 * Keeps the code and name of the worker chosen for a personal expense imputation and notifies
 * bound views on each change. On acceptance it wraps both in a ResultadoImputacion and passes that
 * as the sender to a handler the caller supplies.
 */
using System;
using System.Windows.Threading;
using Zalvovex.BrickControl.ViewModel;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos
{
    public class ImputacionGastoPersonalViewModel : ViewModelBase
    {       
        private string _codtrabajador;
        private string _nomtrabajador;

        #region Propiedades Públicas

        public string Trabajador
        {
            get { return _codtrabajador; }
            set
            {
                _codtrabajador = value;
                OnPropertyChanged("Trabajador");
            }
        }

        public string NombreTrabajador
        {
            get { return _nomtrabajador; }
            set
            {
                _nomtrabajador = value;
                OnPropertyChanged("NombreTrabajador");
            }
        }

        #endregion

        public ImputacionGastoPersonalViewModel()
        {            
        }      

        public event EventHandler Aceptar;

        public void aceptar(EventHandler Aceptar)
        {
            int trabID = 0;
            // A non-numeric or empty code leaves trabID at 0, while "0042" gives 42. The handler
            // invoked is the parameter, which hides the class's own Aceptar event.
            int.TryParse(Trabajador, out trabID);
            ResultadoImputacion resultado = new ResultadoImputacion(trabID, _nomtrabajador);
            if (resultado != null)
            {
                Aceptar(resultado, new EventArgs());
            }
        }
    }
}
