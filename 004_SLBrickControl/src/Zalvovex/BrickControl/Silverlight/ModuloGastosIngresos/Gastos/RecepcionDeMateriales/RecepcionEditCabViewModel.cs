/*
 * Holds the editable header of a materials reception, stored as a FacturaDeCompra record, as
 * bindable properties: company, supplier, number, date, currency, exchange rate, linked invoice
 * and free-text references. objectToScreen fills the properties from a record and screenToObject
 * writes them back. existenCambiosEnCabezal compares the current values against the starting
 * record, or against the constructor defaults for a new reception. getTipoDeCambio starts an
 * asynchronous service request; its callback runs on the UI thread, stores the rate and reports to
 * a handler that getTipoDeCambio keeps in a field. isValidRecepcionDeMaterialesCab checks the
 * required fields and fills the error properties that the view shows.
 */
using System;
using System.Linq;
using System.Windows.Media;

using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
using System.Windows;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Utils;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;


namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.RecepcionDeMateriales
{
    /// <summary>
    /// Every property setter raises a change notification, even when the value is unchanged. Fields
    /// that are locked once a reception exists also have an Enabled flag, which habilitarEdicion
    /// sets.
    /// </summary>
    public class RecepcionEditCabViewModel : BrickControl.ViewModel.ViewModelBase
    {
        

        /// <summary>
        /// Set by getTipoDeCambio and read by getTipoDeCambioCallback only when a response arrives.
        /// If getTipoDeCambio is called again before an earlier response returns, that earlier
        /// response is also reported to the newer handler.
        /// </summary>
        private EventHandler<EventArgs> OnGetTipoDeCambio;
        private bool isNuevaRecepcion;

        /// <summary>
        /// Setting an ErrorType property to ERROR_TYPE marks the field as in error, and setting it
        /// to string.Empty clears it. ERROR_REQUIRED and ERROR_TIPO_CAMBIO are translated once,
        /// when the view model is built.
        /// </summary>
        private string ERROR_TYPE = "Error";
        private string ERROR_REQUIRED = Utility.Translator.Translate("Campo Obligatorio");
        private string ERROR_TIPO_CAMBIO = Utility.Translator.Translate("No existe un tipo de cambio válido para la moneda legal de la empresa, moneda de la recepción y fecha ingresadas.");

        /// <summary>
        /// Backs TrabajadorNombre. setTrabajadorRecibeÌnfo writes this field directly, so that
        /// write raises no change notification.
        /// </summary>
        public string trabajadorNombre;
      
        private string empresaCodigo;
        private bool empresaCodigoEnabled;
        private string empresaNombre;
        private SolidColorBrush empresaColor;
        /// <summary>
        /// Filled from the company's delegation list, with one empty Delegacion appended by
        /// setEmpresaInfo and objectToScreen.
        /// </summary>
        private BusinessContainer<Delegacion> empresaDelegaciones;
        private Delegacion empresaDelegacion;
        private bool empresaDelegacionEnabled;

        private int proveedorCodigo;
        private bool proveedorCodigoEnabled;
        private string proveedorNombre;
        private string proveedorCif;
        private string proveedorDireccion;
        /// <summary>
        /// Zero means no postal code. objectToScreen leaves it at 0 when the record has no
        /// ProveedorFacCompra.
        /// </summary>
        private long proveedorCPostal;

        private string recepcionNumero;
        private bool recepcionNumeroEnabled;
        /// <summary>
        /// Each validated field (number, date, exchange rate) has a pair: an ErrorType flag and an
        /// Error message.
        /// </summary>
        private string errorTypeNroRecepcion;
        private string errorNroRecepcion;

        private DateTime recepcionFecha;
        private bool recepcionFechaEnabled;
        private string errorTypeFecha;
        private string errorFecha;

        private string monedaRecepcion;
        private string monedaRecepcionDesc;
        private string monedaLegal;
        private string monedaLegalDesc;
        private bool monedaRecepcionEnabled;

        private decimal importeTotal;

        private decimal tipoCambioValor;
        private bool tipoCambioEnabled;
        private string errorTypeTipoCambio;
        private string errorTipoCambio;
        /// <summary>
        /// DateUtil.NullValueGenexus is the value this class compares dates against to mean "no
        /// date".
        /// </summary>
        private DateTime tipoCambioFecha;

        private bool isRecepcionFacturada;
        private string facturaDeRecepcionNro;
        private DateTime facturaDeRecepcionFecha;
        private string facturaDeRecepcionFechaToStr;
        private string facturaRelacionada;

        private int idCompraTipo;
        private int trabajadorRecibe;
        private string referencia1;
        private string referencia2;
        private string claseMovimiento;
        private string bultos;
        private string comentarios;
        private DateTime  fechaCreacion;
        private string usuarioCreacion;
        /// <summary>
        /// Written directly by setCompraTipoInfo, so its changes raise no notification.
        /// </summary>
        public string compraTipoDesc;

        /// <summary>
        /// Starts every field at the value that existenCambiosEnCabezal treats as unchanged for a
        /// new reception.
        /// </summary>
        public RecepcionEditCabViewModel() : base()
        {
            empresaCodigo = string.Empty;
            empresaCodigoEnabled = true;
            empresaNombre = string.Empty;
            empresaColor = new SolidColorBrush(Colors.White);
            empresaDelegaciones = null;
            empresaDelegacion = null;
            empresaDelegacionEnabled = true;

            proveedorCodigo = 0;
            proveedorCodigoEnabled = true;
            proveedorNombre = string.Empty;
            proveedorCif = string.Empty;
            proveedorDireccion = string.Empty;
            proveedorCPostal = 0;

            recepcionNumero = string.Empty;
            recepcionNumeroEnabled = true;
            errorTypeNroRecepcion = string.Empty;
            errorNroRecepcion = string.Empty;

            // DateTime equality compares only ticks and ignores Kind. This UTC-kind copy of Today
            // therefore still equals DateTime.Today in existenCambiosEnCabezal, as long as it is
            // the same day.
            recepcionFecha = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Utc);
            recepcionFechaEnabled = true;
            errorTypeFecha = string.Empty;
            errorFecha = string.Empty;

            monedaRecepcion = string.Empty;
            monedaRecepcionDesc = string.Empty;
            monedaLegal = string.Empty;
            monedaLegalDesc = string.Empty;
            monedaRecepcionEnabled = true;

            tipoCambioValor = 0;
            errorTypeTipoCambio = string.Empty;
            errorTipoCambio = string.Empty;
            // With no rate date the header counts as untouched. Any other date counts as a change
            // for a new reception.
            tipoCambioFecha = DateUtil.NullValueGenexus;

            compraTipoDesc = string.Empty;
        }

        #region Empresa

        public string EmpresaCodigo
        {
            get { return empresaCodigo; }
            set
            {
                    empresaCodigo = value;
                    OnPropertyChanged("EmpresaCodigo");
            }
        }

        public bool EmpresaCodigoEnabled
        {
            get { return empresaCodigoEnabled; }
            set
            {
                    empresaCodigoEnabled = value;
                    OnPropertyChanged("EmpresaCodigoEnabled");
            }
        }

        public string EmpresaNombre
        {
            get { return empresaNombre; }
            set
            {
                    empresaNombre = value;
                    OnPropertyChanged("EmpresaNombre");
            }
        }

        public SolidColorBrush EmpresaColor
        {
            get { return empresaColor; }
            set
            {
                    empresaColor = value;
                    OnPropertyChanged("EmpresaColor");
            }
        }

        /// <summary>
        /// Rebinding this list replaces the options shown for EmpresaDelegacion. The selected
        /// delegation must be set afterwards, as setEmpresaInfo and objectToScreen do.
        /// </summary>
        public BusinessContainer<Delegacion> EmpresaDelegaciones
        {
            get { return empresaDelegaciones; }
            set
            {
                    empresaDelegaciones = value;
                    OnPropertyChanged("EmpresaDelegaciones");
            }
        }

        public Delegacion EmpresaDelegacion
        {
            get { return empresaDelegacion; }
            set
            {
                    empresaDelegacion = value;
                    OnPropertyChanged("EmpresaDelegacion");
            }
        }

        public bool EmpresaDelegacionEnabled
        {
            get { return empresaDelegacionEnabled; }
            set
            {
                    empresaDelegacionEnabled = value;
                    OnPropertyChanged("EmpresaDelegacionEnabled");
            }
        }

        #endregion

        #region  Proveedor

        public int ProveedorCodigo
        {
            get { return proveedorCodigo; }
            set
            {
                    proveedorCodigo = value;
                    OnPropertyChanged("ProveedorCodigo");
            }
        }

        public bool ProveedorCodigoEnabled
        {
            get { return proveedorCodigoEnabled; }
            set
            {
                    proveedorCodigoEnabled = value;
                    OnPropertyChanged("ProveedorCodigoEnabled");
            }
        }
        public string ProveedorNombre
        {
            get { return proveedorNombre; }
            set
            {
                    proveedorNombre = value;
                    OnPropertyChanged("ProveedorNombre");
            }
        }

        public string ProveedorCif
        {
            get { return proveedorCif; }
            set
            {
                    proveedorCif = value;
                    OnPropertyChanged("ProveedorCif");
            }
        }

        public string ProveedorDireccion
        {
            get { return proveedorDireccion; }
            set
            {
                    proveedorDireccion = value;
                    OnPropertyChanged("ProveedorDireccion");
            }
        }

        public long ProveedorCPostal
        {
            get { return proveedorCPostal; }
            set
            {
                    proveedorCPostal = value;
                    OnPropertyChanged("ProveedorCPostal");
            }
        }

        #endregion

        #region Recepcion
        /// <summary>
        /// A non-blank number clears the number error at once. A blank number does not raise an
        /// error here; only isValidRecepcionDeMaterialesCab does that.
        /// </summary>
        public string RecepcionNumero
        {
            get { return recepcionNumero; }
            set
            {
                    recepcionNumero = value;
                    OnPropertyChanged("RecepcionNumero");
                    if (!string.IsNullOrWhiteSpace(recepcionNumero))
                    {
                        this.ErrorTypeNroRecepcion = string.Empty;
                        this.ErrorNroRecepcion = string.Empty;
                    }
            }
        }

        public bool RecepcionNumeroEnabled
        {
            get { return recepcionNumeroEnabled; }
            set
            {
                    recepcionNumeroEnabled = value;
                    OnPropertyChanged("RecepcionNumeroEnabled");
            }
        }

        public string ErrorTypeNroRecepcion
        {
            get { return errorTypeNroRecepcion; }
            set
            {
                    errorTypeNroRecepcion = value;
                    OnPropertyChanged("ErrorTypeNroRecepcion");
            }
        }

        public string ErrorNroRecepcion
        {
            get { return errorNroRecepcion; }
            set
            {
                    errorNroRecepcion = value;
                    OnPropertyChanged("ErrorNroRecepcion");
            }
        }

        /// <summary>
        /// Any date other than NullValueGenexus clears the date error. Setting the null date leaves
        /// existing errors untouched.
        /// </summary>
        public DateTime RecepcionFecha
        {
            get { return recepcionFecha; }
            set
            {
                    recepcionFecha = value;
                    OnPropertyChanged("RecepcionFecha");
                    if (recepcionFecha != DateUtil.NullValueGenexus)
                    {
                        this.ErrorTypeFecha = string.Empty;
                        this.ErrorFecha = string.Empty;
                    }
            }
        }

        public bool RecepcionFechaEnabled
        {
            get { return recepcionFechaEnabled; }
            set
            {
                    recepcionFechaEnabled = value;
                    OnPropertyChanged("RecepcionFechaEnabled");
            }
        }

        public string ErrorTypeFecha
        {
            get { return errorTypeFecha; }
            set
            {
                    errorTypeFecha = value;
                    OnPropertyChanged("ErrorTypeFecha");
            }
        }

        public string ErrorFecha
        {
            get { return errorFecha; }
            set
            {
                    errorFecha = value;
                    OnPropertyChanged("ErrorFecha");
            }
        }

        #endregion Recepcion

        #region Moneda

        public string MonedaRecepcion
        {
            get { return monedaRecepcion; }
            set
            {
                    monedaRecepcion = value;
                    OnPropertyChanged("MonedaRecepcion");
            }
        }
        public string MonedaRecepcionDesc
        {
            get { return monedaRecepcionDesc; }
            set
            {
                    monedaRecepcionDesc = value;
                    OnPropertyChanged("MonedaRecepcionDesc");
            }
        }
        public string MonedaLegal
        {
            get { return monedaLegal; }
            set
            {
                    monedaLegal = value;
                    OnPropertyChanged("MonedaLegal");
            }
        }

        public string MonedaLegalDesc
        {
            get { return monedaLegalDesc; }
            set
            {
                    monedaLegalDesc = value;
                    OnPropertyChanged("MonedaLegalDesc");
            }
        }

        public bool MonedaRecepcionEnabled
        {
            get { return monedaRecepcionEnabled; }
            set
            {
                    monedaRecepcionEnabled = value;
                    OnPropertyChanged("MonedaRecepcionEnabled");
            }
        }

        #endregion

        public decimal ImporteTotal
        {
            get { return importeTotal; }
            set
            {
                    importeTotal = value;
                    OnPropertyChanged("ImporteTotal");
            }
        }

        #region Tipo de Cambio

        /// <summary>
        /// Only a positive rate clears the rate error. Storing 0 or a negative value keeps whatever
        /// error is already shown, which is how the callback can set its own message afterwards.
        /// </summary>
        public decimal TipoCambioValor
        {
            get { return tipoCambioValor; }
            set
            {
                    tipoCambioValor = value;
                    OnPropertyChanged("TipoCambioValor");
                    if (tipoCambioValor > 0)
                    {
                        this.ErrorTypeTipoCambio = string.Empty;
                        this.ErrorTipoCambio = string.Empty;

                    }
            }
        }

        public bool TipoCambioEnabled
        {
            get { return tipoCambioEnabled; }
            set
            {
                    tipoCambioEnabled = value;
                    OnPropertyChanged("TipoCambioEnabled");
            }
        }

        public string ErrorTypeTipoCambio
        {
            get { return errorTypeTipoCambio; }
            set
            {
                    errorTypeTipoCambio = value;
                    OnPropertyChanged("ErrorTypeTipoCambio");
            }
        }

        public string ErrorTipoCambio
        {
            get { return errorTipoCambio; }
            set
            {
                    errorTipoCambio = value;
                    OnPropertyChanged("ErrorTipoCambio");
            }
        }

        public DateTime TipoCambioFecha
        {
            get { return tipoCambioFecha; }
            set
            {
                    tipoCambioFecha = value;
                    OnPropertyChanged("TipoCambioFecha");
            }
        }

        #endregion

        #region Factura de Recepcion

        /// <summary>
        /// objectToScreen sets this to true only when the record has a non-blank
        /// FacturaDeRecepcionNro.
        /// </summary>
        public bool IsRecepcionFacturada
        {
            get { return isRecepcionFacturada; }
            set
            {
                    isRecepcionFacturada = value;
                    OnPropertyChanged("IsRecepcionFacturada");
            }
        }

        public string FacturaDeRecepcionNro
        {
            get { return facturaDeRecepcionNro; }
            set
            {
                    facturaDeRecepcionNro = value;
                    OnPropertyChanged("FacturaDeRecepcionNro");
            }
        }

        public DateTime FacturaDeRecepcionFecha
        {
            get { return facturaDeRecepcionFecha; }
            set
            {
                    facturaDeRecepcionFecha = value;
                    OnPropertyChanged("FacturaDeRecepcionFecha");
            }
        }

        /// <summary>
        /// Holds the invoice date already formatted by ToShortDateString, so it follows the current
        /// culture.
        /// </summary>
        public string FacturaDeRecepcionFechaToStr
        {
            get { return facturaDeRecepcionFechaToStr; }
            set
            {
                    facturaDeRecepcionFechaToStr = value;
                    OnPropertyChanged("FacturaDeRecepcionFechaToStr");
            }
        }

        public string FacturaRelacionada
        {
            get { return facturaRelacionada; }
            set
            {
                    facturaRelacionada = value;
                    OnPropertyChanged("FacturaRelacionada");
            }
        }

        #endregion

        /// <summary>
        /// Returns false and sends nothing if the chosen currency is blank, if MonedaLegal is
        /// blank, or if RecepcionFecha is the null date. MonedaLegal is set by setEmpresaInfo or
        /// objectToScreen. A true result only means the request was sent; the rate arrives later
        /// through the handler.
        /// </summary>
        public bool getTipoDeCambio(bool isNuevaRecepcion, string monedaSeleccionada, string monedaOriginal, EventHandler<EventArgs> OnGetTipoDeCambio)
        {
                if (!string.IsNullOrWhiteSpace(monedaSeleccionada) && !string.IsNullOrWhiteSpace(this.MonedaLegal) && this.RecepcionFecha != DateUtil.NullValueGenexus)
                {
                    // These are stored before sending so that the callback can find the handler
                    // when the response comes back.
                    this.isNuevaRecepcion = isNuevaRecepcion;
                    this.OnGetTipoDeCambio = OnGetTipoDeCambio;
                    // The service is asked for the rate from the chosen currency to the company's
                    // legal currency on the reception date.
                    BrickControlService.Begin("GetTipoDeCambio", getTipoDeCambioCallback, null, monedaSeleccionada, this.MonedaLegal, RecepcionFecha);
                    return true;
                }
            return false;
        }

        /// <summary>
        /// Sender and event arguments follow the service client's callback signature. The result or
        /// error is carried in clientEventArgs.ReturnValue.
        /// </summary>
        private void getTipoDeCambioCallback(Object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The setters below raise property-change notifications for bound controls, so the
            // work is queued onto the UI thread.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // A service failure comes back as an Exception in ReturnValue. It is rethrown
                    // below so that the single catch block reports it.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        TipoCambio tipoCambio = clientEventArgs.ReturnValue as TipoCambio;
                        // A non-TipoCambio result leaves every property unchanged. The handler
                        // then gets a new Exception with a translated message as its sender.
                        if (tipoCambio != null)
                        {
                            // The rate and its date are stored even when the rate is not positive.
                            // Example: Valor 0 stores 0, which does not clear the error, and the
                            // else branch then sets the rate error.
                            this.TipoCambioValor = tipoCambio.Valor;
                            this.TipoCambioFecha = tipoCambio.FechaCotizacion;

                            if (tipoCambio.Valor > 0)
                            {
                                // On success the handler receives the TipoCambio object as sender
                                // and null event args. Callers tell success from failure by the
                                // sender's type.
                                if (OnGetTipoDeCambio != null) OnGetTipoDeCambio(tipoCambio, null);
                            }
                            else
                            {
                                this.ErrorTypeTipoCambio = ERROR_TYPE;
                                this.ErrorTipoCambio = ERROR_TIPO_CAMBIO;
                                // A non-positive rate is reported as a plain Exception with no
                                // message, after the rate error is shown on the field.
                                if (OnGetTipoDeCambio != null) OnGetTipoDeCambio(new Exception(), null);
                            }
                        }
                        else if (OnGetTipoDeCambio != null) OnGetTipoDeCambio(new Exception(Utility.Translator.Translate("Error al obtener el tipo de cambio.")), null);
                    }
                    else
                    {
                        throw (clientEventArgs.ReturnValue as Exception);
                    }
                }
                catch (Exception e)
                {
                    // This also catches an exception thrown by the handler itself inside the try.
                    // In that case the handler is called a second time, with that exception.
                    if (OnGetTipoDeCambio != null) OnGetTipoDeCambio(e, null);
                }
            });
        }

        /// <summary>
        /// Fills MonedaRecepcion only while it is blank and the given code is not blank. It never
        /// overwrites a currency that is already chosen.
        /// </summary>
        public void asignarValoresPorDefecto(string monedaCodigo)
        {
            if (string.IsNullOrWhiteSpace(this.MonedaRecepcion) && !string.IsNullOrWhiteSpace(monedaCodigo))
            {
                this.MonedaRecepcion = monedaCodigo;
            }
        }


        /// <summary>
        /// Locks the company, supplier, number and date for an existing reception. The delegation,
        /// currency and rate Enabled flags are not changed here.
        /// </summary>
        public void habilitarEdicion(bool isNuevaRecepcion)
        {
            this.EmpresaCodigoEnabled = isNuevaRecepcion;
         	this.ProveedorCodigoEnabled = isNuevaRecepcion;
			this.RecepcionNumeroEnabled = isNuevaRecepcion;
			this.RecepcionFechaEnabled = isNuevaRecepcion;
        }

        /// <summary>
        /// A null company is ignored. EmpresaCodigo itself is not set here, and Delegaciones must
        /// be non-null for the Contains check.
        /// </summary>
        public void setEmpresaInfo(EmpresaBCtl empresaBCtl)
        {
            if (empresaBCtl != null)
            {
                this.EmpresaNombre = empresaBCtl.Denominacion;
                this.MonedaLegal = empresaBCtl.MonedaLegal;
                this.MonedaLegalDesc = empresaBCtl.MonedaDesc;
                this.EmpresaDelegaciones = empresaBCtl.Delegaciones;
                // One empty Delegacion is added unless Contains already finds an equal one. This
                // lets the user pick "no delegation", and repeated calls do not add duplicates.
                if (!EmpresaDelegaciones.Contains(new Delegacion()))
                    EmpresaDelegaciones.Add(new Delegacion());
                // The company's default delegation becomes the selection, replacing any previous
                // choice.
                this.EmpresaDelegacion = empresaBCtl.getDelegacionPredeterminada();
            }
        }

        /// <summary>
        /// A null supplier is ignored. NombreCompleto must be non-null, because its Length is read.
        /// </summary>
        public void setProveedorInfo(ProveedorBCtl proveedorBCtl)
        {
            if (proveedorBCtl != null)
            {
                this.ProveedorCodigo = proveedorBCtl.Codigo;
                // Names of up to 50 characters are kept as they are, untrimmed. Longer names are
                // trimmed first and then cut. Example: 52 characters with 3 leading spaces trim to
                // 49 and are kept whole. 60 characters with no spaces are cut to the first 50.
                if (proveedorBCtl.NombreCompleto.Length <= 50)
                    this.ProveedorNombre = proveedorBCtl.NombreCompleto;
                else
                {
                    string nombre = proveedorBCtl.NombreCompleto.Trim();
                    this.ProveedorNombre = nombre.Length <= 50 ? nombre : nombre.Substring(0, 50);
                }
                this.ProveedorCif = proveedorBCtl.Dni;
                this.ProveedorDireccion = proveedorBCtl.Direccion;
                this.ProveedorCPostal = proveedorBCtl.CodPostal;
            }
        }

        /// <summary>
        /// Only the description is copied. The currency code itself comes from MonedaRecepcion.
        /// </summary>
        public void setMonedaInfo(Moneda moneda)
        {
            if (moneda != null)
            {
                this.MonedaRecepcionDesc = moneda.Descripcion;
            }
        }


        #region IdCompraTipo
        public int IdCompraTipo
        {
            get { return idCompraTipo; }
            set
            {
                    idCompraTipo = value;
                    OnPropertyChanged("IdCompraTipo");
            }
        }
        #endregion IdCompraTipo

        #region TrabajadorRecibe
        public int TrabajadorRecibe
        {
            get { return trabajadorRecibe; }
            set
            {
                    trabajadorRecibe = value;
                    OnPropertyChanged("TrabajadorRecibe");
            }
        }
        public string TrabajadorNombre
        {
            get { return trabajadorNombre; }
            set
            {
                    trabajadorNombre = value;
                    OnPropertyChanged("TrabajadorNombre");
            }
        }
        #endregion TrabajadorRecibe

        #region Referencia1
        public string Referencia1
        {
            get { return referencia1; }
            set
            {
                    referencia1 = value;
                    OnPropertyChanged("Referencia1");
            }
        }
        #endregion Referencia1

        #region Referencia2
        public string Referencia2
        {
            get { return referencia2; }
            set
            {
                    referencia2 = value;
                    OnPropertyChanged("Referencia2");
            }
        }
        #endregion Referencia2

        #region ClaseMovimiento
        public string ClaseMovimiento
        {
            get { return claseMovimiento; }
            set
            {
                    claseMovimiento = value;
                    OnPropertyChanged("ClaseMovimiento");
            }
        }
        #endregion ClaseMovimiento

        #region Bultos
        public string Bultos
        {
            get { return bultos; }
            set
            {
                    bultos = value;
                    OnPropertyChanged("Bultos");
            }
        }
        #endregion Bultos

        #region Comentarios
        public string Comentarios
        {
            get { return comentarios; }
            set
            {
                    comentarios = value;
                    OnPropertyChanged("Comentarios");
            }
        }
        #endregion Comentarios

        public DateTime FechaCreacion
        {
            get { return fechaCreacion; }
            set
            {
                fechaCreacion = value;
                OnPropertyChanged("FechaCreacion");
            }
        }

        public string UsuarioCreacion
        {
            get { return usuarioCreacion; }
            set
            {
                    usuarioCreacion = value;
                    OnPropertyChanged("UsuarioCreacion");
            }
        }

        /// <summary>
        /// A null type resets the header to no purchase type: an Id of 0 and an empty description.
        /// </summary>
        public void setCompraTipoInfo(CompraTipo compraTipo)
        {
            if (compraTipo != null)
            {
                compraTipoDesc = compraTipo.Nombre;
                IdCompraTipo = compraTipo.Codigo;
            }
            else
            {
                compraTipoDesc = string.Empty;
                IdCompraTipo = 0;
            }
        }

        /// <summary>
        /// A null worker resets the receiver to 0 and the name to empty, the same values
        /// existenCambiosEnCabezal treats as untouched.
        /// </summary>
        public void setTrabajadorRecibeÌnfo(TrabajadorBCtl trabajador)
        {
            if (trabajador != null)
            {
                trabajadorNombre = trabajador.Nombre;
                TrabajadorRecibe = trabajador.Orden;
            }
            else
            {
                trabajadorNombre = string.Empty;
                TrabajadorRecibe = 0;
            }
        }

        /// <summary>
        /// Clears all errors first, so only the current problems are shown. A company, supplier or
        /// currency problem makes the result false without flagging any field. Example: with
        /// ProveedorCodigo at 0 and every other field valid, this returns false and no error is
        /// shown.
        /// </summary>
        public bool isValidRecepcionDeMaterialesCab()
        {
            clearErrors();

            bool valid = !string.IsNullOrWhiteSpace(this.EmpresaCodigo) && this.ProveedorCodigo > 0 && !string.IsNullOrWhiteSpace(this.RecepcionNumero) && this.RecepcionFecha != DateUtil.NullValueGenexus && !string.IsNullOrWhiteSpace(this.MonedaRecepcion) && this.TipoCambioValor > 0;
            if (!valid)
            {
                if (string.IsNullOrWhiteSpace(recepcionNumero))
                {
                    this.ErrorTypeNroRecepcion = ERROR_TYPE;
                    this.ErrorNroRecepcion = ERROR_REQUIRED;
                }

                if (this.RecepcionFecha == DateUtil.NullValueGenexus)
                {
                    this.ErrorTypeFecha = ERROR_TYPE;
                    this.ErrorFecha = ERROR_REQUIRED;
                }

                if (this.TipoCambioValor <= 0)
                {
                    this.ErrorTypeTipoCambio = ERROR_TYPE;
                    this.ErrorTipoCambio = Utility.Translator.Translate("El tipo de cambio debe ser mayor a cero");
                }
            }

            return valid;
        }

        /// <summary>
        /// Resets the three error pairs (number, date, rate) that this class manages.
        /// </summary>
        private void clearErrors()
        {
            this.ErrorTypeNroRecepcion = string.Empty;
            this.ErrorNroRecepcion = string.Empty;
            this.ErrorTypeFecha = string.Empty;
            this.ErrorFecha = string.Empty;
            this.ErrorTypeTipoCambio = string.Empty;
            this.ErrorTipoCambio = string.Empty;
        }

        /// <summary>
        /// For an existing reception, recepcionDeMaterialesIni must be non-null. Names,
        /// descriptions, ImporteTotal and the linked-invoice fields are not compared in either
        /// branch.
        /// </summary>
        public bool existenCambiosEnCabezal(FacturaDeCompra recepcionDeMaterialesIni, bool isNuevaRecepcion)
        {
            if (isNuevaRecepcion)
            {
                // Compares against the constructor defaults. MonedaRecepcion is compared with !=,
                // so a null currency counts as a change. The delegation is not checked for a new
                // reception.
                return !string.IsNullOrEmpty(this.EmpresaCodigo) || this.ProveedorCodigo != 0 || !string.IsNullOrEmpty(this.RecepcionNumero) || this.RecepcionFecha != DateTime.Today
                    || this.MonedaRecepcion != string.Empty || this.TipoCambioValor != 0 || this.TipoCambioFecha != DateUtil.NullValueGenexus || this.ProveedorCPostal != 0
                    || this.IdCompraTipo != 0 || this.TrabajadorRecibe != 0 || !string.IsNullOrEmpty(this.Referencia1) || !string.IsNullOrEmpty(this.Referencia2)
                    || !string.IsNullOrEmpty(this.ClaseMovimiento) || !string.IsNullOrEmpty(this.Bultos) || !string.IsNullOrEmpty(this.Comentarios);
            }
            else
            {
                // Strings are compared with ==, so a null in the record and an empty string on
                // screen count as a change. The delegation is skipped when none is selected.
                // CodPostal here comes from the record, while objectToScreen loads the postal code
                // from ProveedorFacCompra.
                if (recepcionDeMaterialesIni.Empresa == this.EmpresaCodigo
                    && (this.EmpresaDelegacion == null || recepcionDeMaterialesIni.Delegacion == this.EmpresaDelegacion.Codigo)
                    && recepcionDeMaterialesIni.CodProveedor == this.ProveedorCodigo
                    && recepcionDeMaterialesIni.NroFactura == this.RecepcionNumero
                    && recepcionDeMaterialesIni.FechaFactura == this.RecepcionFecha
                    && recepcionDeMaterialesIni.MonedaOrigen == this.MonedaRecepcion
                    && recepcionDeMaterialesIni.TipoCambio == this.TipoCambioValor
                    && recepcionDeMaterialesIni.FechaTipoCambio == this.TipoCambioFecha
                    && recepcionDeMaterialesIni.CodPostal == this.ProveedorCPostal
                    && recepcionDeMaterialesIni.IdCompraTipo == this.IdCompraTipo
                    && recepcionDeMaterialesIni.TrabajadorRecibe == this.TrabajadorRecibe
                    && recepcionDeMaterialesIni.Referencia1 == this.Referencia1
                    && recepcionDeMaterialesIni.Referencia2 == this.Referencia2
                    && recepcionDeMaterialesIni.ClaseMovimiento == this.ClaseMovimiento
                    && recepcionDeMaterialesIni.Bultos == this.Bultos
                    && recepcionDeMaterialesIni.Comentarios == this.Comentarios
                )
                    return false;
                else
                    return true;    
            }
        }




        /// <summary>
        /// Restores the currency and rate that the record started with. The record must be
        /// non-null.
        /// </summary>
        public void setMonedaYTipoCambioInicio(FacturaDeCompra recepcionDeMateriales)
        {
            this.MonedaRecepcion = recepcionDeMateriales.MonedaOrigen;
            this.TipoCambioValor = recepcionDeMateriales.TipoCambio;
            this.TipoCambioFecha = recepcionDeMateriales.FechaTipoCambio;                
        }

        /// <summary>
        /// Restores only the rate and its date, leaving the chosen currency as it is.
        /// </summary>
        public void setTipoCambioInicio(FacturaDeCompra recepcionDeMateriales)
        {
            this.TipoCambioValor = recepcionDeMateriales.TipoCambio;
            this.TipoCambioFecha = recepcionDeMateriales.FechaTipoCambio;
        }


        /// <summary>
        /// A null record changes nothing. Errors are cleared first, so values loaded from the
        /// record start with no errors shown.
        /// </summary>
        public void objectToScreen(FacturaDeCompra recepcionDeMateriales)
        {
            if (recepcionDeMateriales != null)
            {
                this.clearErrors();

                this.EmpresaCodigo = recepcionDeMateriales.Empresa;
                this.EmpresaNombre = recepcionDeMateriales.DescEmpresa;
                // Without EmpresaFacCompra, the legal currency and delegations keep their earlier
                // values. This can make getTipoDeCambio refuse to send its request.
                if (recepcionDeMateriales.EmpresaFacCompra != null)
                {
                    this.EmpresaNombre = recepcionDeMateriales.EmpresaFacCompra.Denominacion;
                    this.MonedaLegal = recepcionDeMateriales.EmpresaFacCompra.MonedaLegal;
                    this.MonedaLegalDesc = recepcionDeMateriales.EmpresaFacCompra.MonedaDesc;
                    this.EmpresaDelegaciones = recepcionDeMateriales.EmpresaFacCompra.Delegaciones;
                    if (!EmpresaDelegaciones.Contains(new Delegacion()))
                        EmpresaDelegaciones.Add(new Delegacion());
                    // The delegation is found by the code saved in the record, not by the
                    // company's default.
                    this.EmpresaDelegacion = recepcionDeMateriales.EmpresaFacCompra.getDelegacion(recepcionDeMateriales.Delegacion);
                }

                this.ProveedorCodigo = recepcionDeMateriales.CodProveedor;
                this.ProveedorNombre = recepcionDeMateriales.NomProveedor;
                this.ProveedorCif = (recepcionDeMateriales.ProveedorFacCompra != null) ? recepcionDeMateriales.ProveedorFacCompra.Dni : string.Empty;
                this.ProveedorDireccion = (recepcionDeMateriales.ProveedorFacCompra != null) ? recepcionDeMateriales.ProveedorFacCompra.Direccion : string.Empty;


                // Taken from ProveedorFacCompra rather than from the record's own CodPostal, and
                // set to 0 when the supplier object is missing.
                ProveedorCPostal = (recepcionDeMateriales.ProveedorFacCompra != null) ? recepcionDeMateriales.ProveedorFacCompra.CodPostal : 0;

                this.RecepcionNumero = recepcionDeMateriales.NroFactura;
                this.RecepcionFecha = recepcionDeMateriales.FechaFactura;
                this.MonedaRecepcion = recepcionDeMateriales.MonedaOrigen;
                this.TipoCambioValor = recepcionDeMateriales.TipoCambio;
                this.TipoCambioFecha = recepcionDeMateriales.FechaTipoCambio;
                this.ImporteTotal = recepcionDeMateriales.ImporteOrigen;

                // A reception counts as invoiced as soon as the record carries a non-blank invoice
                // number.
                this.IsRecepcionFacturada = !string.IsNullOrWhiteSpace(recepcionDeMateriales.FacturaDeRecepcionNro);

                this.FacturaDeRecepcionNro = recepcionDeMateriales.FacturaDeRecepcionNro;
                this.FacturaDeRecepcionFecha = recepcionDeMateriales.FacturaDeRecepcionFecha;
                this.FacturaDeRecepcionFechaToStr = recepcionDeMateriales.FacturaDeRecepcionFecha.ToShortDateString();

                this.IdCompraTipo = recepcionDeMateriales.IdCompraTipo;
                this.TrabajadorRecibe = recepcionDeMateriales.TrabajadorRecibe;
                this.Referencia1 = recepcionDeMateriales.Referencia1;
                this.Referencia2 = recepcionDeMateriales.Referencia2;
                this.FechaCreacion = recepcionDeMateriales.FechaCreacion;
                this.UsuarioCreacion = recepcionDeMateriales.UsuarioCreacion;
                ClaseMovimiento = recepcionDeMateriales.ClaseMovimiento;
                Bultos = recepcionDeMateriales.Bultos;
                Comentarios = recepcionDeMateriales.Comentarios;
                // When there is no invoice number, FacturaRelacionada keeps its previous value.
                if (!string.IsNullOrEmpty(FacturaDeRecepcionNro))
                {
                    // Numbers longer than 17 characters are shown as their first 15 characters
                    // plus "...". Example: a 20-character number becomes 18 characters, while a
                    // 17-character number is shown whole.
                    FacturaRelacionada = FacturaDeRecepcionNro.Length > 17 ? FacturaDeRecepcionNro.Substring(0, 15) + "..." : FacturaDeRecepcionNro;
                }

            }
        }

        /// <summary>
        /// Writes into the record passed in, which must be non-null. The parameter is never
        /// reassigned, so the caller keeps the same object. The linked-invoice fields and
        /// IsRecepcionFacturada are not written back.
        /// </summary>
        public void screenToObject(ref FacturaDeCompra recepcionDeMateriales)
        {
            recepcionDeMateriales.Empresa = this.EmpresaCodigo;
            recepcionDeMateriales.DescEmpresa = this.EmpresaNombre;
            // Saves 0 when no delegation is selected.
            recepcionDeMateriales.Delegacion = (EmpresaDelegacion != null) ? EmpresaDelegacion.Codigo : 0;
            recepcionDeMateriales.CodProveedor = this.ProveedorCodigo;
            recepcionDeMateriales.NomProveedor = this.ProveedorNombre;
            recepcionDeMateriales.NroFactura = this.RecepcionNumero;
            recepcionDeMateriales.FechaFactura = this.RecepcionFecha;
            recepcionDeMateriales.MonedaOrigen = this.MonedaRecepcion;

            recepcionDeMateriales.DescMonedaOri = this.MonedaRecepcionDesc;

            recepcionDeMateriales.MonedaLegal = this.MonedaLegal;
            recepcionDeMateriales.DescMonedaLegal = this.MonedaLegalDesc;

            recepcionDeMateriales.TipoCambio = this.TipoCambioValor;
            recepcionDeMateriales.FechaTipoCambio = this.TipoCambioFecha;
            recepcionDeMateriales.ImporteOrigen = this.ImporteTotal;

            recepcionDeMateriales.CodPostal = this.ProveedorCPostal;

            // Both codes are fixed values written on every save, whatever the record held before.
            recepcionDeMateriales.TipoDocumento = "A";
            recepcionDeMateriales.TipoFactura = "AO";

            recepcionDeMateriales.IdCompraTipo = this.IdCompraTipo;
            recepcionDeMateriales.TrabajadorRecibe = this.TrabajadorRecibe;
            recepcionDeMateriales.Referencia1 = this.Referencia1;
            recepcionDeMateriales.Referencia2 = this.Referencia2;
            recepcionDeMateriales.FechaCreacion = this.FechaCreacion;
            recepcionDeMateriales.UsuarioCreacion = this.UsuarioCreacion;
            recepcionDeMateriales.ClaseMovimiento = ClaseMovimiento;
            recepcionDeMateriales.Bultos = Bultos;
            recepcionDeMateriales.Comentarios = Comentarios;
        }

    }
}
