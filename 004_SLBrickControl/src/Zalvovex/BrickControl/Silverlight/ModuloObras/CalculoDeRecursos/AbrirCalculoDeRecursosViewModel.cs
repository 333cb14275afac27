/*
 * Holds the choice of a work (Obra), its budget (Presupuesto) and a cost currency, each with a
 * description, and hands them on as a ResultadoCalculoDeRecursos. The view binds to the notifying
 * properties. CodigoPresupuestoCosto fills Presupuesto asynchronously from the BrickControl
 * service for a given work code, and its callback writes the answer back on the UI thread. Ok
 * tells whether enough has been chosen and clean resets the selection. aceptar copies the current
 * values into a new result object and passes it to the caller's handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Util;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Utils.WCF;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.BrickControl.Auxiliares;
using System.ServiceModel;
using System.Windows.Threading;
using Zalvovex.Renrerix.Core.PresupuestosObra;




namespace Zalvovex.BrickControl.Silverlight.ModuloObras.CalculoDeRecursos
{
    public class AbrirCalculoDeRecursosViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing fields start as empty strings, so Ok is false until both a work and a budget
        /// have been set.
        /// </summary>
        private string _id = string.Empty;
        private string _obra = string.Empty;
        private string _obraM = string.Empty;
        private string _obraDescripcion = string.Empty;
        private string userName = string.Empty;
        private string _presupuesto = string.Empty;
        private string _presupuestoDescripcion = string.Empty;
        private string _monedaCosto = string.Empty;
        private string _monedaCostoDescripcion = string.Empty;

        public AbrirCalculoDeRecursosViewModel()
        {

        }

        #region Propiedades
        /// <summary>
        /// Only forwards the dispatcher to the base class; the service callback below posts its
        /// work through UiThread.
        /// </summary>
        public override void init(Dispatcher uiThread)
        {
            base.init(uiThread);
        }

        /// <summary>
        /// Unlike the other properties, Id raises no change notification, so bindings do not see
        /// later changes to it.
        /// </summary>
        public string Id { get { return _id; } set { _id = value; } }

        /// <summary>
        /// Each notifying setter raises PropertyChanged only when the value really changes, so
        /// assigning the same string twice produces a single notification.
        /// </summary>
        public string Obra { get { return _obra; }
            set
            {
                if (_obra != value)
                {
                    _obra = value;
                    OnPropertyChanged("Obra");
                }
            }
        }

        public string ObraM
        {
            get { return _obraM; }
            set
            {
                if (_obraM != value)
                {
                    _obraM = value;
                    OnPropertyChanged("ObraM");
                }
            }
        }
        public string ObraDescripcion
        {
            get { return _obraDescripcion; }
            set
            {
                if (_obraDescripcion != value)
                {
                    _obraDescripcion = value;
                    OnPropertyChanged("ObraDescripcion");
                }
            }
        }

        public string Presupuesto { get { return _presupuesto; }
            set
            {
                if (_presupuesto != value)
                {
                    _presupuesto = value;
                    OnPropertyChanged("Presupuesto");
                }
            }
        }

        public string PresupuestoDescripcion
        {
            get { return _presupuestoDescripcion; }
            set
            {
                if (_presupuestoDescripcion != value)
                {
                    _presupuestoDescripcion = value;
                    OnPropertyChanged("PresupuestoDescripcion");
                }
            }
        }

        public string MonedaCosto
        {
            get { return _monedaCosto; }
            set
            {
                if (_monedaCosto != value)
                {
                    _monedaCosto = value;
                    OnPropertyChanged("MonedaCosto");
                }
            }
        }

        public string MonedaCostoDescripcion
        {
            get { return _monedaCostoDescripcion; }
            set
            {
                if (_monedaCostoDescripcion != value)
                {
                    _monedaCostoDescripcion = value;
                    OnPropertyChanged("MonedaCostoDescripcion");
                }
            }
        }
        #endregion Propiedades


        #region Métodos
        /// <summary>
        /// Compares with string.Empty only, so a null Obra or Presupuesto counts as set. For
        /// example, Obra "A" with Presupuesto "" gives false, while Obra "A" with Presupuesto null
        /// gives true.
        /// </summary>
        public bool Ok
        {
            get { return Obra != string.Empty && Presupuesto != string.Empty;  }
        }

        /// <summary>
        /// Clears only the work codes and the budget, which is enough to make Ok false; the
        /// descriptions and currency values keep their old contents.
        /// </summary>
        public void clean()
        {
            Presupuesto = string.Empty;
            Obra = string.Empty;
            ObraM  = string.Empty;
        }

        /// <summary>
        /// The result object goes in the handler's sender slot, so subscribers must cast sender to
        /// ResultadoCalculoDeRecursos; with a null handler the values are packaged but nobody is
        /// told.
        /// </summary>
        public void aceptar(EventHandler Aceptar)
        {
            // Strings are immutable, so later edits to this view model do not change a result that
            // has already been built.
            ResultadoCalculoDeRecursos resultadoCalculoDeRecursos = new ResultadoCalculoDeRecursos( Obra, ObraM, ObraDescripcion,
                Presupuesto, PresupuestoDescripcion, MonedaCosto, MonedaCostoDescripcion);
            if (Aceptar != null)
            {
                Aceptar(resultadoCalculoDeRecursos, new EventArgs());
            }
        }

        public void CodigoPresupuestoCosto(string ObrCod)
        {
            // Returns at once. Presupuesto changes only later, when
            // getCodigoPresupuestoCostoCallbak runs, so callers must not read it right after this
            // call.
            BrickControlService.Begin("GetCodigoPresupuestoCosto", getCodigoPresupuestoCostoCallbak, null, ObrCod);
        }
        #endregion Métodos

        #region Callback
        private void getCodigoPresupuestoCostoCallbak(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The assignment raises PropertyChanged for bound controls, so it is posted to the
            // dispatcher instead of running on the thread that delivers the service reply.
            UiThread.BeginInvoke(
                () =>
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        Presupuesto = clientEventArgs.LoadResult<string>();
                    }
                    else
                    {
                        // A failed call is rethrown on the UI thread, cast to FaultException,
                        // instead of being stored in a property; nothing in this class catches it.
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
            );
        }
        #endregion Callback
    }

    /// <summary>
    /// Plain snapshot of the selection handed out by aceptar; its setters raise no change
    /// notification.
    /// </summary>
    public class ResultadoCalculoDeRecursos
    {
        private string _obra = string.Empty;
        private string _obraM = string.Empty;
        private string _obraDescripcion = string.Empty;
        private string _presupuesto = string.Empty;
        private string _presupuestoDescripcion = string.Empty;
        private string _monedaCosto = string.Empty;
        private string _monedaCostoDescripcion = string.Empty;


        public ResultadoCalculoDeRecursos(string obra, string obraM, string obraDescripcion, string presupuesto, string presupuestoDescripcion, string monedaCosto,
            string monedaCostoDescripcion)
        {
            _obra = obra;
            _obraM = obraM;
            _obraDescripcion = obraDescripcion;
            _presupuesto = presupuesto;
            _presupuestoDescripcion = presupuestoDescripcion;
            _monedaCosto = monedaCosto;
            _monedaCostoDescripcion = monedaCostoDescripcion;
        }


        #region Propiedades
        public string Presupuesto
        {

            get { return _presupuesto; }
            set
            {
                _presupuesto = value;
            }
        }

        public string PresupuestoDescripcion
        {
            get { return _presupuestoDescripcion; }
            set
            {
                _presupuestoDescripcion = value;
            }
        }

        public string Obra { get { return _obra; } set { _obra = value; } }

        public string ObraM
        {
            get { return _obraM; }
            set
            {
                _obraM = value;
            }
        }

        public string ObraDescripcion
        {
            get { return _obraDescripcion; }
            set
            {
                _obraDescripcion = value;
            }
        }
        public string MonedaCosto
        {
            get { return _monedaCosto; }
            set
            {
                _monedaCosto = value;
            }
        }

        public string MonedaCostoDescripcion
        {
            get { return _monedaCostoDescripcion; }
            set
            {
                _monedaCostoDescripcion = value;
            }
        }
        #endregion Propiedades
    }
}
