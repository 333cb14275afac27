/*
 * Opens a production measurement for a work (Obra) and budget (Presupuesto) by chaining
 * asynchronous service calls whose callbacks run on the UI dispatcher. Setting Obra reads the
 * work's budget. A new budget, or the same budget coming back, fetches the last production
 * measurement, which fills the date and the first-measurement flag. validarFecha checks the chosen
 * date, then whether a header exists for it, and then either processes at once or re-reads the
 * last measurement without overwriting the date. Processing loads the currency and raises
 * OnValidationComplete, and aceptar packs the state into a ResultadoAbrirAvanceDeObra for the
 * caller.
 */
using System;
using System.Windows.Threading;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;
using System.ServiceModel;
using Zalvovex.BrickControl.ViewModel;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.AvanceDeObra
{
    public class AbrirAvanceDeObraViewModel : ViewModelBase
    {
        #region propedades

        private string _id = string.Empty;
        private string _obra = string.Empty;
        private string _obraM = string.Empty;
        private string _descObra = string.Empty;
        private string _errorObra = string.Empty;

        private string _presupuesto = string.Empty;
        private string _descPresupuesto = string.Empty;
        private string _errorPresupuesto = string.Empty;

        private string _errorMedicionProduccion = string.Empty;
        private string _errorMedicionType = string.Empty;

        /// <summary>
        /// Holds the last existing measurement date as a short date string. It stays empty when the
        /// service reports none or DateTime.MinValue, and aceptar passes it into the result.
        /// </summary>
        private string _medicionAnterior = string.Empty;

        private string _moneda = string.Empty;
        private string _descMoneda = string.Empty;

        #endregion
        #region indicadores
        
        /// <summary>
        /// When true, the last-measurement callback overwrites MedicionProduccion with the fetched
        /// date or with today. Every budget change resets it to true; only the re-read in
        /// existsMedicionProduccionCabeceraCallback sets it false, so a date the user entered
        /// survives that re-read.
        /// </summary>
        private bool _buscaFechaxPres = true;
        /// <summary>
        /// Set from outside. When true, the validation chain goes on to processing: an existing
        /// header calls procesarDatos, and the last-measurement callback raises
        /// EjecutarProcesarDatos.
        /// </summary>
        public bool EstadoProcesarDatos = false;
        /// <summary>
        /// Set when Obra starts a load so that IsBusy stays on across the budget and
        /// last-measurement calls. The last-measurement callback clears it together with IsBusy,
        /// and so does the budget callback when no budget comes back.
        /// </summary>
        public bool BloqueoPantalla = false;

        #endregion 

        public event EventHandler Aceptar;
        public event EventHandler OnValidationComplete;
        public event EventHandler EjecutarProcesarDatos;

        public AbrirAvanceDeObraViewModel() 
        {
        }

        public override void init(Dispatcher uiThread)
        {
            base.init(uiThread);
        }

        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Obra
        {
            get { return _obra; }
            set
            {
                // Only a real change reaches the service. An empty value is stored and notified
                // but starts no request, which is how clean resets it.
                if (_obra != value)
                {
                    _obra = value;

                    if (value != string.Empty)
                    {
                        this.IsBusy = true;
                        this.BloqueoPantalla = true;
                        // The callback may set Presupuesto, and that setter chains the
                        // last-measurement read.
                        BrickControlService.Begin("ReadPresupuestoCosto", readPresupuestoCostoCallback, null, _obra);
                    }
                    OnPropertyChanged("Obra");
                }
            }
        }

        public string ObraM
        {
            get { return _obraM; }
            set {
                if (_obraM != value)
                {
                    _obraM = value;
                    OnPropertyChanged("ObraM");
                }
            }
        }

        public string ObraDescripcion
        {
            get { return _descObra; }
            set 
            {
                if (_descObra != value)
                {
                    _descObra = value;
                    OnPropertyChanged("ObraDescripcion");
                }
            }
        }

        public string Presupuesto
        {
            get { return _presupuesto; }
            set
            {
                if (_presupuesto != value)
                {
                    _presupuesto = value;
                    _buscaFechaxPres = true;
                    // While an Obra load holds the screen, IsBusy is left on for the
                    // last-measurement callback to clear; otherwise it is switched off here.
                    if (!this.BloqueoPantalla)
                    {
                        this.IsBusy = false;
                    }
                    // Runs on every change, an empty budget included, with the current _obra.
                    // Because _buscaFechaxPres was just set, the callback fills the date.
                    BrickControlService.Begin("GetUltimaMedicionProduccion", getUltimaMedicionProduccionCallback, null, _obra, _presupuesto);
                    
                    OnPropertyChanged("Presupuesto");
                }
            }
        }

        public string PresupuestoDescripcion
        {
            get { return _descPresupuesto; }
            set
            {
                if (_descPresupuesto != value)
                {
                    _descPresupuesto = value;
                    OnPropertyChanged("PresupuestoDescripcion");
                }
            }
        }

        public string Moneda 
        { 
            get { return _moneda; } 
            set { _moneda = value; } 
        }

        public string MonedaDescripcion 
        { 
            get { return _descMoneda; } 
            set { _descMoneda = value; } 
        }

        private DateTime? _medicionProduccion;
        public DateTime? MedicionProduccion
        {
            get { return _medicionProduccion; }
            set
            {
                if (_medicionProduccion != value)
                {
                    _medicionProduccion = value;
                    OnPropertyChanged("MedicionProduccion");
                }
            }
        }

        public string ErrorMedicionProduccion
        {
            get { return _errorMedicionProduccion; }
            set
            {
                _errorMedicionProduccion = value;
                OnPropertyChanged("ErrorMedicionProduccion");
            }
        }

        public string ErrorMedicionType
        {
            get { return _errorMedicionType; }
            set
            {
                _errorMedicionType = value;
                OnPropertyChanged("ErrorMedicionType");
            }
        }

        /// <summary>
        /// True when both keys are non-empty and the date check left no message; ErrorMedicionType
        /// is not consulted.
        /// </summary>
        public bool Ok
        {
            get { return Obra != "" && Presupuesto != "" && ErrorMedicionProduccion == ""; }
        }

        #region validaciones

        /// <summary>
        /// Both errors are cleared first so that a stale message does not keep Ok false. Without a
        /// work and a budget nothing is sent and the errors stay empty.
        /// </summary>
        public void validarFecha()
        {
            ErrorMedicionType = string.Empty;
            ErrorMedicionProduccion = string.Empty;

            if (_obra != "" && _presupuesto != "")
            {
                BrickControlService.Begin("EsValidaMedicionProduccion", esValidaMedicionProduccionCallback, null, _obra, _presupuesto, this._medicionProduccion);
            }

        }
        /// <summary>
        /// _esNueva comes from the header-existence check, _esValida from the date check, and
        /// _esPrimera from the last-measurement read (true when no earlier measurement exists).
        /// _esNueva and _esPrimera go into the result that aceptar builds.
        /// </summary>
        private bool _esNueva;
        private bool _esValida;
        private bool _esPrimera;

        #endregion

        #region callbacks
        private void readPresupuestoCostoCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(delegate
            {
                try
                {
                    // A returned exception is rethrown so that the catch shows the translated read
                    // error. The cast to FaultException sits inside the try, so any other
                    // exception type also ends there.
                    if (clientEventArgs.ReturnValue is Exception)
                        throw (FaultException)clientEventArgs.ReturnValue;

                    String pres = clientEventArgs.LoadResult<String>();

                    // If the budget differs, its setter starts the last-measurement read. If it
                    // matches, the setter would not fire, so the read starts here with the same
                    // flag. With no budget the busy lock is released, because no later callback
                    // would clear it.
                    if (pres != null && pres != this.Presupuesto)
                        this.Presupuesto = pres;
                    else if (pres != null)
                    {
                        _buscaFechaxPres = true;
                        BrickControlService.Begin("GetUltimaMedicionProduccion", getUltimaMedicionProduccionCallback, null, _obra, _presupuesto);
                    }
                    else
                    {
                        this.IsBusy = false;
                        this.BloqueoPantalla = false;
                    }

                }
                catch (Exception ex)
                {
                    this.MsgException = Utility.Translator.Translate("Error en la lectura de Tipo de Presupuesto");
                }
            });
        }

        private void getUltimaMedicionProduccionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(delegate
            {
                try
                {
                    if (clientEventArgs.ReturnValue is Exception)
                        throw (FaultException)clientEventArgs.ReturnValue;

                    MedicionProduccion medProduccion = clientEventArgs.LoadResult<MedicionProduccion>();

                    // A null result and a Fecha of DateTime.MinValue both count as no earlier
                    // measurement: the date defaults to today (when _buscaFechaxPres is set) and
                    // _esPrimera becomes true. Any other Fecha is taken as the last measurement
                    // and also clears both errors.
                    if (medProduccion != null)
                    {
                       if (medProduccion.Fecha != DateTime.MinValue)
                        {
                            if (_buscaFechaxPres)
                            {
                                MedicionProduccion = medProduccion.Fecha;
                            }
                            _medicionAnterior = medProduccion.Fecha.ToShortDateString();
                    
                            _esPrimera = false;
                            ErrorMedicionProduccion = string.Empty;
                            ErrorMedicionType = string.Empty;
                        }
                        else
                        {
                            if (_buscaFechaxPres)
                            {
                                // Today's date at midnight, rebuilt from its ticks with Local
                                // kind.
                                MedicionProduccion = new DateTime(DateTime.Today.Ticks, DateTimeKind.Local);    
                            }
                            _esPrimera = true;
                        }
                    }
                    else
                    {
                        if (_buscaFechaxPres)
                        {
                            MedicionProduccion = new DateTime(DateTime.Today.Ticks, DateTimeKind.Local);
                        }
                        _esPrimera = true;
                    }


                    // Raised only when a handler exists and EstadoProcesarDatos is set, so a plain
                    // budget change does not start processing.
                    if (EjecutarProcesarDatos != null && this.EstadoProcesarDatos)
                    {
                        EjecutarProcesarDatos(null, new EventArgs());
                    }

                    // Releases the lock taken by the Obra setter. A budget change made without
                    // that lock already cleared IsBusy in the setter.
                    if (this.BloqueoPantalla)
                    {
                        this.IsBusy = false;
                        this.BloqueoPantalla = false;
                    }

                }
                catch (Exception ex)
                {
                    this.MsgException = Utility.Translator.Translate("Error en la lectura de la fecha de la Medición de Producción");
                }
            });
        }

        private void esValidaMedicionProduccionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(delegate
            {
                try
                {
                    if (clientEventArgs.ReturnValue is Exception)
                        throw (FaultException)clientEventArgs.ReturnValue;
                    
                    // Keeps the server's answer; only a valid date goes on to the header-existence
                    // check.
                    _esValida = clientEventArgs.LoadResult<bool>();
                    
                    if (_esValida)
                    {
                        BrickControlService.Begin("ExistsMedicionProduccionCabecera", existsMedicionProduccionCabeceraCallback, null, _obra, _presupuesto, this._medicionProduccion);
                    }
                    else
                    {
                        // The non-empty ErrorMedicionProduccion makes Ok false until validarFecha
                        // clears it.
                        ErrorMedicionType = "Error";
                        ErrorMedicionProduccion = Utility.Translator.Translate("La Fecha del Avance de Proyecto debe ser mayor a la última existente");
                    }

                }
                catch (Exception ex)
                {
                    this.MsgException = Utility.Translator.Translate("Error en la lectura de la fecha de la Medición de Producción");
                }
            });
        }

        private void existsMedicionProduccionCabeceraCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(delegate
            {
                try
                {
                    if (clientEventArgs.ReturnValue is Exception)
                        throw (FaultException)clientEventArgs.ReturnValue;

                    // True means a header already exists for this date: the entry is not new, and
                    // when EstadoProcesarDatos is set the currency is loaded at once.
                    if (clientEventArgs.LoadResult<bool>())
                    {
                        _esNueva = false;

                        //se ejecuta el evento de procesarDatos
                        if (this.EstadoProcesarDatos)
                        {
                            this.procesarDatos();
                        }
                    }
                    else
                    {
                        // For a new entry the last measurement is re-read so that
                        // _medicionAnterior and _esPrimera refresh. That callback then raises
                        // EjecutarProcesarDatos when EstadoProcesarDatos is set.
                        _esNueva = true;

                        //se restaura el valor ya que la validacion de la nueva medicion produccion devuelve la fecha del sistema
                        _buscaFechaxPres = false;
                        BrickControlService.Begin("GetUltimaMedicionProduccion", getUltimaMedicionProduccionCallback, null, _obra, _presupuesto);

                    }

                }
                catch (Exception ex)
                {
                    this.MsgException = Utility.Translator.Translate("Error en la lectura de la fecha de la Medición de Producción");
                }
            });
        }

        private void monedaCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(delegate
            {
                try
                {
                    // Cleared before the error check, so IsBusy goes off whether the read succeeds
                    // or fails.
                    this.IsBusy = false;

                    if (clientEventArgs.ReturnValue is Exception)
                        throw (FaultException)clientEventArgs.ReturnValue;

                    Moneda moneda = clientEventArgs.LoadResult<Moneda>();

                    // A null currency leaves Moneda and MonedaDescripcion as they were, and
                    // OnValidationComplete is still raised.
                    if (moneda != null)
                    {
                        Moneda = moneda.Codigo;
                        MonedaDescripcion = moneda.Descripcion;
                    }

                    //evento de validacion completada
                    if (OnValidationComplete != null)
                        OnValidationComplete(null, new EventArgs());

                }
                catch (Exception ex)
                {
                    this.MsgException = Utility.Translator.Translate("Error en la lectura de moneda");
                }
            });
        }
        #endregion 
        /// <summary>
        /// If Presupuesto was non-empty, clearing it still goes through its setter and starts a
        /// last-measurement read with the current work and an empty budget. Clearing Obra
        /// afterwards starts no request, because its setter skips empty values. Moneda and
        /// MonedaDescripcion change without notification.
        /// </summary>
        public void clean()
        {
            Presupuesto = string.Empty;
            PresupuestoDescripcion = string.Empty;
            
            Obra = string.Empty;
            ObraM = string.Empty;
            ObraDescripcion = string.Empty;

            Moneda = string.Empty;
            MonedaDescripcion = string.Empty;

            ErrorMedicionProduccion = string.Empty;
            ErrorMedicionType = string.Empty;
        }
       
        /// <summary>
        /// The handler passed in, which hides the event of the same name, is the one invoked, and
        /// it receives the result as sender.
        /// </summary>
        public void aceptar(EventHandler Aceptar)
        {
            // The date travels as a short date string, or empty when none is set.
            // AjusteNivelAvanceDeObraViewModel parses it back with DateTime.Parse.
            ResultadoAbrirAvanceDeObra result = new ResultadoAbrirAvanceDeObra(
                this.Obra, this.ObraM, this.ObraDescripcion,
                this.Presupuesto, this.PresupuestoDescripcion,
                this.MedicionProduccion.HasValue? this.MedicionProduccion.Value.ToShortDateString() : string.Empty,
                this.Moneda, this.MonedaDescripcion,
                this._esNueva,_esPrimera,_medicionAnterior);
           
            if (Aceptar != null)
                Aceptar(result, new EventArgs());

        }

        /// <summary>
        /// Second step of processing: reads the currency for the current work and budget.
        /// monedaCallback then clears IsBusy and raises OnValidationComplete.
        /// </summary>
        public void procesarDatos()
        {
            this.IsBusy = true;
            BrickControlService.Begin("ReadMonedaByObraPres", monedaCallback, null, this.Obra, this.Presupuesto);

        }

    }
}
