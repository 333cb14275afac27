/*
 * Backs the header of a sales-invoice edit screen with bindable properties, each of which raises a
 * change notification on assignment. objectToScreen fills these properties from a FacturaDeVenta,
 * and screenToObject writes them back into one. existenCambiosEnCabezal compares the two, and
 * isValidFacturaDeVentaCab checks the required fields before a save. The exchange rate arrives
 * asynchronously: getTipoDeCambio stores a handler and sends a service request, and its callback
 * updates the rate and the legal-currency amount on the UI thread and then reports to that
 * handler. Locking and unlocking call the service in the same way and track progress through
 * IsBusy.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.Facturacion;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Utils;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Ingresos.FacturasVenta
{
    /// <summary>
    /// None of the setters compare old and new values, so every assignment raises PropertyChanged,
    /// even when the value is unchanged.
    /// </summary>
    public class FacturasVentaEditCabViewModel : ViewModelBase
    {
        #region Propiedades

        /// <summary>
        /// Handler supplied to getTipoDeCambio. The callback reads this field when it runs, so if a
        /// second request is sent before the first answer arrives, both answers go to the second
        /// handler. It is invoked with a TipoCambio or an Exception as sender and null event args.
        /// </summary>
        private EventHandler<EventArgs> OnGetTipoDeCambio;

        /// <summary>
        /// Client last loaded by setClienteInfo or objectToScreen. The ClienteDelegacion setter
        /// falls back to this client's main address when the selected delivery address has code 0
        /// or less.
        /// </summary>
        ClienteTercerosBCtl clienteSeleccionado;

        /// <summary>
        /// ERROR_TYPE goes into the ErrorType* properties, while the translated texts go into the
        /// matching message properties. The texts are translated once, when each instance is
        /// created.
        /// </summary>
        private string ERROR_TYPE = "Error";
        private string ERROR_REQUIRED = Translator.Translate("Campo Obligatorio");
        private string ERROR_TIPO_CAMBIO = Translator.Translate("No existe un tipo de cambio válido para la moneda legal de la empresa, moneda de la factura y fecha ingresadas.");

	    private string empresaCodigo;
		public string EmpresaCodigo 
	    { 
		    get { return empresaCodigo;} 
		    set 
		    { 
		  	  empresaCodigo = value;
		  	  OnPropertyChanged("EmpresaCodigo");
		    }
	    }

		/// <summary>
		/// Starts white. Nothing in this class changes it afterwards.
		/// </summary>
		private SolidColorBrush empresaColor = new SolidColorBrush(Colors.White);
		public SolidColorBrush EmpresaColor 
	    { 
		    get { return empresaColor;} 
		    set 
		    { 
		  	  empresaColor = value;
		  	  OnPropertyChanged("EmpresaColor");
		    }
	    }

	    private bool empresaCodigoEnabled;
		public bool EmpresaCodigoEnabled 
	    { 
		    get { return empresaCodigoEnabled;} 
		    set 
		    { 
		  	  empresaCodigoEnabled = value;
		  	  OnPropertyChanged("EmpresaCodigoEnabled");
		    }
	    }

	    private string empresaDescripcion;
	    public string EmpresaDescripcion
	    {
		    get { return empresaDescripcion;} 
		    set 
		    { 
		  	  empresaDescripcion = value;
		  	  OnPropertyChanged("EmpresaDescripcion");
		    }
	    }

	    private BusinessContainer<Delegacion> empresaDelegaciones;
		public BusinessContainer<Delegacion> EmpresaDelegaciones 
	    { 
		    get { return empresaDelegaciones;} 
		    set 
		    { 
		  	  empresaDelegaciones = value;
		  	  OnPropertyChanged("EmpresaDelegaciones");
		    }
	    }

	    private Delegacion empresaDelegacion;
		public Delegacion EmpresaDelegacion 
	    { 
		    get { return empresaDelegacion;} 
		    set 
		    {
                empresaDelegacion = value;
		  	    OnPropertyChanged("EmpresaDelegacion");
		    }
	    }
		
		private bool empresaDelegacionEnabled;
		public bool EmpresaDelegacionEnabled 
	    { 
		    get { return empresaDelegacionEnabled;} 
		    set 
		    { 
		  	  empresaDelegacionEnabled = value;
		  	  OnPropertyChanged("EmpresaDelegacionEnabled");
		    }
	    }

	    private int clienteCodigo;
		public int ClienteCodigo 
	    { 
		    get { return clienteCodigo;} 
		    set 
		    { 
		  	  clienteCodigo = value;
		  	  OnPropertyChanged("ClienteCodigo");
		    }
	    }

	    private bool clienteCodigoEnabled;
		public bool ClienteCodigoEnabled 
	    { 
		    get { return clienteCodigoEnabled;} 
		    set 
		    { 
		  	  clienteCodigoEnabled = value;
		  	  OnPropertyChanged("ClienteCodigoEnabled");
		    }
	    }

	    private string clienteNombre;
		public string ClienteNombre 
	    {
            get { return clienteNombre; } 
		    set 
		    { 
		  	  clienteNombre = value;
		  	  OnPropertyChanged("ClienteNombre");
		    }
	    }

	    private string clienteCif;
		public string ClienteCif 
	    { 
		    get { return clienteCif;} 
		    set 
		    { 
		  	    clienteCif = value;
		  	    OnPropertyChanged("ClienteCif");
		    }
	    }

	    private BusinessContainer<ClienteDireccionEntrega> clienteDelegaciones;
		public BusinessContainer<ClienteDireccionEntrega> ClienteDelegaciones 
	    { 
		    get { return clienteDelegaciones;} 
		    set 
		    { 
		  	    clienteDelegaciones = value;
                // A non-empty container gets a blank entry appended to it in place, with code 0
                // and a single-space text. That entry ends up last, and the ClienteDelegacion
                // setter selects it when given null. A null or empty container is stored without
                // changes.
                if (clienteDelegaciones != null && clienteDelegaciones.Count > 0)
                {
                    clienteDelegaciones.Add(new ClienteDireccionEntrega(0, string.Empty, " ", string.Empty, 0));
                }
		  	    OnPropertyChanged("ClienteDelegaciones");
		    }
	    }
		
	    private ClienteDireccionEntrega clienteDelegacion;
		public ClienteDireccionEntrega ClienteDelegacion 
	    { 
		    get { return clienteDelegacion;} 
		    set 
		    {
		  	    // Null picks the last delivery entry, which is the blank entry when the list came
		  	    // through the ClienteDelegaciones setter. For example, a client with two delivery
		  	    // addresses gets a third, blank entry, and assigning null selects it; its code 0
		  	    // then sends the address lookup below to clienteSeleccionado.
		  	    if (value != null)
		  	    {
					clienteDelegacion = value; 
				}
				else if (clienteDelegaciones != null && clienteDelegaciones.Count > 0)
				{
					clienteDelegacion = clienteDelegaciones[clienteDelegaciones.Count - 1];
				}
				else
				{
					clienteDelegacion = null;
				}

		  	    OnPropertyChanged("ClienteDelegacion");

				// An entry with a positive code supplies its own address and postcode. Any other
				// entry uses the stored client's main address. If no client is stored, or nothing
				// is selected, the address fields keep their previous values.
				if (clienteDelegacion != null)
				{
					if (clienteDelegacion.Codigo > 0)
					{
						ClienteDireccion = clienteDelegacion.Direccion;
						ClienteCPostal = clienteDelegacion.CodPostal;
					}
					else if (clienteSeleccionado != null)
					{
						ClienteDireccion = clienteSeleccionado.Direccion;
						ClienteCPostal   = clienteSeleccionado.CodPostal;
					}
				}
		    }
	    }

		private bool clienteDelegacionEnabled;
		public bool ClienteDelegacionEnabled 
	    { 
		    get { return clienteDelegacionEnabled;} 
		    set 
		    { 
		  	    clienteDelegacionEnabled = value;
		  	    OnPropertyChanged("ClienteDelegacionEnabled");
		    }
	    }

	    private string clienteDireccion;
		public string ClienteDireccion
	    { 
		    get { return clienteDireccion;} 
		    set 
		    { 
		  	    clienteDireccion = value;
		  	    OnPropertyChanged("ClienteDireccion");
		    }
	    }

	    private long clienteCPostal;
		public long ClienteCPostal
	    { 
		    get { return clienteCPostal;} 
		    set 
		    { 
		  	    clienteCPostal = value;
		  	    OnPropertyChanged("ClienteCPostal");
		    }
	    }

        private long facturaNumero;
        public long FacturaNumero
        {
            get { return facturaNumero; }
            set
            {
                facturaNumero = value;
                OnPropertyChanged("FacturaNumero");
            }
        }

        private DateTime facturaFecha;
		public DateTime FacturaFecha
	    {
		    get { return facturaFecha;} 
		    set 
		    {
		  	    facturaFecha = value;
                OnPropertyChanged("FacturaFecha");
            }
	    }

	    private bool facturaFechaEnabled;
		public bool FacturaFechaEnabled 
	    { 
            get { return facturaFechaEnabled; }
		    set 
		    { 
		  	  facturaFechaEnabled = value;
                OnPropertyChanged("FacturaFechaEnabled");
                // Date errors are cleared only when a real date is set, meaning not
                // DateUtil.NullValueGenexus. Enabling or disabling the date field therefore also
                // removes a stale "required" message.
                if (facturaFecha != DateUtil.NullValueGenexus)
                {
                    ErrorTypeFecha = string.Empty;
                    ErrorFecha     = string.Empty;
                }
		    }
	    }

	    private string errorTypeFecha;
	    public string ErrorTypeFecha
	    {
		    get { return errorTypeFecha;} 
		    set 
		    { 
		        errorTypeFecha = value;
		  	    OnPropertyChanged("ErrorTypeFecha");
		    }
	    }

        private string errorFecha;
		public string ErrorFecha 
	    { 
		    get { return errorFecha;} 
		    set 
		    { 
		  	    errorFecha = value;
		  	    OnPropertyChanged("ErrorFecha");
		    }
	    }

	    private string serieCodigo;
		public string SerieCodigo
	    { 
		    get { return serieCodigo;} 
		    set 
		    { 
		  	    serieCodigo = value;
		  	    OnPropertyChanged("SerieCodigo");
		    }
	    }

	    private bool serieCodigoEnabled;
		public bool SerieCodigoEnabled 
	    { 
		    get { return serieCodigoEnabled;} 
		    set 
		    { 
		  	    serieCodigoEnabled = value;
		  	    OnPropertyChanged("SerieCodigoEnabled");
		    }
	    }

	    private string formaPagoCodigo;
		public string FormaPagoCodigo 
	    { 
		    get { return formaPagoCodigo;} 
		    set 
		    { 
		  	    formaPagoCodigo = value;
		  	    OnPropertyChanged("FormaPagoCodigo");
		    }
	    }

        private string formaPagoNombre;
        public string FormaPagoNombre 
	    { 
		    get { return formaPagoNombre;} 
		    set 
		    { 
		  	    formaPagoNombre = value;
		  	    OnPropertyChanged("FormaPagoNombre");
		    }
	    }

		private bool formaPagoCodigoEnabled;
	    public bool FormaPagoCodigoEnabled
	    { 
		    get { return formaPagoCodigoEnabled;} 
		    set 
		    { 
		  	    formaPagoCodigoEnabled = value;
		  	    OnPropertyChanged("FormaPagoCodigoEnabled");
		    }
	    }

        private decimal importeTotal;
		public decimal ImporteTotal 
	    { 
		    get { return importeTotal;} 
		    set 
		    {
                importeTotal = value;
				OnPropertyChanged("ImporteTotal"); 
				// This recalculation does not round, unlike the rate callback and
				// setTipoCambioInicio, which round to 2 decimals away from zero. For example, a
				// total of 10.555 at rate 1 gives 10.555 here but 10.56 there. Changing
				// TipoCambioValor on its own does not recompute ImporteLegal.
				ImporteLegal = ImporteTotal * TipoCambioValor;
		    }
	    }

        private decimal importeLegal;
		public decimal ImporteLegal 
	    { 
		    get { return importeLegal;} 
		    set 
		    { 
		  	    importeLegal = value;
				OnPropertyChanged("ImporteLegal"); 
		    }
	    }

	    private string monedaCodigo;
		public string MonedaCodigo 
	    { 
		    get { return monedaCodigo;} 
		    set 
		    { 
		  	    monedaCodigo = value;
		  	    OnPropertyChanged("MonedaCodigo");
		    }
	    }

	    private string monedaFacturaDesc;
		public string MonedaFacturaDesc 
	    { 
		    get { return monedaFacturaDesc;} 
		    set 
		    { 
		  	    monedaFacturaDesc = value;
		  	    OnPropertyChanged("MonedaFacturaDesc");
		    }
	    }

	    private bool monedaCodigoEnabled;
		public bool MonedaCodigoEnabled 
	    { 
		    get { return monedaCodigoEnabled;} 
		    set 
		    { 
		  	    monedaCodigoEnabled = value;
		  	    OnPropertyChanged("MonedaCodigoEnabled");
		    }
	    }
	    
	    private string monedaLegal;
		public string MonedaLegal 
	    { 
		    get { return monedaLegal;} 
		    set 
		    { 
		  	    monedaLegal = value;
		  	    OnPropertyChanged("MonedaLegal");
		    }
	    }

	    private string monedaLegalDesc;
	    public string MonedaLegalDesc
	    {
		    get { return monedaLegalDesc;} 
		    set 
		    { 
		  	    monedaLegalDesc = value;
		  	    OnPropertyChanged("MonedaLegalDesc");
		    }
	    }

	    private decimal tipoCambioValor;
	    public decimal TipoCambioValor 
	    { 
		    get { return tipoCambioValor;} 
		    set 
		    { 
		  	    tipoCambioValor = value;
		  	    OnPropertyChanged("TipoCambioValor");

                // Only a positive rate clears the rate errors. A rate of zero or below leaves any
                // existing message in place.
                if (tipoCambioValor > 0)
                {
                    ErrorTypeTipoCambio = string.Empty;
                    ErrorTipoCambio     = string.Empty;
                }
		    }
	    }
	    
	    private string errorTypeTipoCambio;
	    public string ErrorTypeTipoCambio 
	    { 
		    get { return errorTypeTipoCambio;} 
		    set 
		    { 
                errorTypeTipoCambio = value;
		  	    OnPropertyChanged("ErrorTypeTipoCambio");
		    }
	    }

	    private string errorTipoCambio;
	    public string ErrorTipoCambio
		{ 
		    get { return errorTipoCambio;} 
		    set 
		    { 
		  	    errorTipoCambio = value;
		  	    OnPropertyChanged("ErrorTipoCambio");
		    }
	    }

	    private DateTime tipoCambioFecha;
	    public DateTime TipoCambioFecha
	    {
		    get { return tipoCambioFecha;} 
		    set 
		    { 
		  	    tipoCambioFecha = value;
		  	    OnPropertyChanged("TipoCambioFecha");
		    }
	    }

	    private string referencia;
	    public string Referencia
	    {
		    get { return referencia;} 
		    set 
		    { 
		  	    referencia = value;
		  	    OnPropertyChanged("Referencia");
		    }
	    }

	    private string referencia2;
	    public string Referencia2
	    {
		    get { return referencia2;} 
		    set 
		    { 
		  	    referencia2 = value;
		  	    OnPropertyChanged("Referencia2");
		    }
	    }

	    private string referencia3;
	    public string Referencia3
	    {
		    get { return referencia3;} 
		    set 
		    { 
		  	    referencia3 = value;
		  	    OnPropertyChanged("Referencia3");
		    }
	    }

	    private DateTime fechaContabilizacion;
	    public DateTime FechaContabilizacion
	    {
		    get { return fechaContabilizacion;} 
		    set 
		    { 
		  	      fechaContabilizacion = value;
		  	      OnPropertyChanged("FechaContabilizacion");
		    }
	    }
	    
	    private Visibility esVisibleFechaContabilizacion;
		public Visibility EsVisibleFechaContabilizacion 
	    { 
		    get { return esVisibleFechaContabilizacion;} 
		    set 
		    { 
		  	    esVisibleFechaContabilizacion = value;
		  	    OnPropertyChanged("EsVisibleFechaContabilizacion");
		    }
	    }

        private string obraCodigoEditable;
		public string ObraCodigoEditable 
	    { 
		    get { return obraCodigoEditable;} 
		    set 
		    { 
                obraCodigoEditable = value;
		  	    OnPropertyChanged("ObraCodigoEditable");
		    }
	    }

        private string obraTipoNombre;
		public string ObraTipoNombre 
	    { 
		    get { return obraTipoNombre;} 
		    set 
		    { 
                obraTipoNombre = value;
		  	    OnPropertyChanged("ObraTipoNombre");
		    }
	    }

        private bool estaHabilitadoBloqueo;
	    public bool EstaHabilitadoBloqueo
	    {
		    get { return estaHabilitadoBloqueo;} 
		    set 
		    { 
		  	    estaHabilitadoBloqueo = value;
		  	    OnPropertyChanged("EstaHabilitadoBloqueo");
		    }
	    }

        private DateTime fechaBloqueo;
	    public DateTime FechaBloqueo
	    {
		    get { return fechaBloqueo;} 
		    set 
		    { 
		  	    fechaBloqueo = value;
                OnPropertyChanged("FechaBloqueo");
		    }
	    }

        private bool facturaEstaBloqueada;
	    public bool FacturaEstaBloqueada
	    {
		    get { return facturaEstaBloqueada;} 
		    set 
		    { 
		  	    facturaEstaBloqueada = value;
		  	    OnPropertyChanged("FacturaEstaBloqueada");
		    }
	    }

        private bool facturaCargada;
	    public bool FacturaCargada
	    {
		    get { return facturaCargada;} 
		    set 
		    { 
		  	    facturaCargada = value;
		  	    OnPropertyChanged("FacturaCargada");
		    }
	    }

        private bool cambioEnBloqueoPersistir;
	    public bool CambioEnBloqueoPersistir
	    {
		    get { return cambioEnBloqueoPersistir;} 
		    set
		    {
		  	    cambioEnBloqueoPersistir = value;
		  	    OnPropertyChanged("CambioEnBloqueoPersistir");
		    }
	    }
	    #endregion

        /// <summary>
        /// Writes the backing fields directly, so construction raises no notifications. The date
        /// starts as today in local time. The exchange-rate, posting and lock dates start at the
        /// null-date sentinel, and the series field starts disabled.
        /// </summary>
        public FacturasVentaEditCabViewModel()
        {
            empresaCodigo             = string.Empty;
            empresaCodigoEnabled      = true;
            empresaDelegaciones       = null;
			empresaDelegacion         = null;
			empresaDelegacionEnabled  = true;
            clienteCodigo             = 0;
            clienteCodigoEnabled      = true;
            clienteNombre             = string.Empty;
            clienteCif                = string.Empty;
            clienteDireccion          = string.Empty;
            clienteCPostal            = 0;
            clienteDelegaciones       = null;
			clienteDelegacion         = null;
			clienteDelegacionEnabled  = true;
			facturaNumero             = 0;
            facturaFecha              = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Local);
            facturaFechaEnabled       = true;
            serieCodigo               = string.Empty;
            serieCodigoEnabled        = false;
            formaPagoCodigo           = string.Empty;
            formaPagoCodigoEnabled    = true;
            importeTotal              = 0;
            monedaCodigo              = string.Empty;
            monedaCodigoEnabled       = true;
            monedaFacturaDesc         = string.Empty;
            monedaLegal               = string.Empty;
            monedaLegalDesc           = string.Empty;
			tipoCambioValor           = 0;
            errorTypeFecha            = string.Empty;
            errorFecha                = string.Empty;
            errorTypeTipoCambio       = string.Empty;
            errorTipoCambio           = string.Empty;
            tipoCambioFecha           = DateUtil.NullValueGenexus;
            referencia                = string.Empty;
            referencia2               = string.Empty;
            referencia3               = string.Empty;
            fechaContabilizacion      = DateUtil.NullValueGenexus;
            clienteSeleccionado       = null;
            fechaBloqueo              = DateUtil.NullValueGenexus;
            cambioEnBloqueoPersistir  = false;
        }

        #region Métodos

        /// <summary>
        /// Needs both the invoice currency and the legal currency. It sends them with the invoice
        /// date and returns true once the request is sent. If either code is missing, it returns
        /// false without storing the handler, so an earlier handler stays in place.
        /// </summary>
        public bool getTipoDeCambio(EventHandler<EventArgs> OnGetTipoDeCambio)
        {
            if (!string.IsNullOrEmpty(MonedaCodigo) && !string.IsNullOrEmpty(MonedaLegal))
            {
                this.OnGetTipoDeCambio = OnGetTipoDeCambio;

                Zalvovex.BrickControl.WCFClient.ServiceAccess.BrickControlService.Begin("GetTipoDeCambio",
                                getTipoDeCambioCallback, null, new object[] { MonedaCodigo, MonedaLegal, FacturaFecha });
                
                return true;
            }

            return false;
        }

        private void getTipoDeCambioCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The result is applied on the UI thread because it sets bound properties. A returned
            // exception is rethrown, so the catch below passes it to the handler like any other
            // failure.
            UiThread.BeginInvoke(new System.Action(delegate()
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        TipoCambio tipoCambio = clientEventArgs.ReturnValue as TipoCambio;

                        // A rate is stored even when its value is not positive, and ImporteLegal
                        // is rounded to 2 decimals away from zero. For example, a total of 250 at
                        // rate 1.2345 gives 308.625, which becomes 308.63.
                        if (tipoCambio != null)
                        {
                            TipoCambioValor   = tipoCambio.Valor;
                            TipoCambioFecha   = tipoCambio.FechaCotizacion;
							ImporteLegal      = MathExt.Round((ImporteTotal * TipoCambioValor), 2, Zalvovex.Renrerix.Utils.MidpointRounding.AwayFromZero);

                            // Zero or a negative value sets the rate error on screen and reports a
                            // bare Exception to the handler. A positive value passes the
                            // TipoCambio itself.
                            if (tipoCambio.Valor > 0)
                            {
                                if (OnGetTipoDeCambio != null)
                                {
                                    OnGetTipoDeCambio(tipoCambio, null);
                                }
                            }
                            else
                            {
                                ErrorTypeTipoCambio = ERROR_TYPE;
                                ErrorTipoCambio     = ERROR_TIPO_CAMBIO;

                                if (OnGetTipoDeCambio != null)
                                {
                                    OnGetTipoDeCambio(new Exception(), null);
                                }
                            }
                        }
                        else
                        {
                            // The reply was neither an exception nor a TipoCambio, so the handler
                            // gets a translated error message and no property changes.
                            if (OnGetTipoDeCambio !=  null)
                            {
                                OnGetTipoDeCambio(new Exception(Translator.Translate("Error al obtener el tipo de cambio. Operación: GetTipoDeCambio")), null);
                            }
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    if (OnGetTipoDeCambio != null)
                    {
                        OnGetTipoDeCambio(ex, null);
                    }
                }
            }));
        }

        /// <summary>
        /// Clears the date and exchange-rate errors. These are the only error messages this view
        /// model sets.
        /// </summary>
        private void clearErrors()
        {
            ErrorTypeFecha      = string.Empty;
            ErrorFecha          = string.Empty;
            ErrorTypeTipoCambio = string.Empty;
            ErrorTipoCambio     = string.Empty;
        }

		/// <summary>
		/// Fills the payment method and the currency only when they are still blank and the
		/// supplied default is not blank. Values the user has already chosen are never overwritten.
		/// </summary>
		public void asignarValoresPorDefecto(string formaPagoCodigo, string monedaCodigo)
		{
			if (string.IsNullOrWhiteSpace(FormaPagoCodigo) && !string.IsNullOrWhiteSpace(formaPagoCodigo))
			{
				FormaPagoCodigo = formaPagoCodigo;
			}

			if (string.IsNullOrWhiteSpace(MonedaCodigo) && !string.IsNullOrWhiteSpace(monedaCodigo))
			{
				MonedaCodigo = monedaCodigo;
			}
		}

        /// <summary>
        /// Company and branch are editable only on a new invoice. Date, client, delivery address,
        /// payment method and currency become locked once a payment due date exists. The series
        /// field is disabled for existing invoices and left unchanged for new ones. Setting
        /// FacturaFechaEnabled also clears date errors when a date is present.
        /// </summary>
        public void habilitarEdicion(bool isNuevaFactura, bool existeVencimientoPago)
        {
			EmpresaCodigoEnabled      = isNuevaFactura;
			FacturaFechaEnabled       = !existeVencimientoPago;
			EmpresaDelegacionEnabled  = isNuevaFactura;
			if (!isNuevaFactura) 
			{
				SerieCodigoEnabled    = isNuevaFactura;
			}

			ClienteDelegacionEnabled  = !existeVencimientoPago;
			ClienteCodigoEnabled      = !existeVencimientoPago;
			FormaPagoCodigoEnabled    = !existeVencimientoPago;
			MonedaCodigoEnabled       = !existeVencimientoPago;
		}

		/// <summary>
		/// A null company is ignored. Descriptions are shown as "name [code]", and the company's
		/// default branch is selected. EmpresaCodigo itself is not set here.
		/// </summary>
		public void setEmpresaInfo(EmpresaBCtl empresaBCtl)
		{
            if (empresaBCtl != null)
            {
                EmpresaDescripcion = empresaBCtl.Denominacion + " [" + empresaBCtl.CodEmpresa + "]";
                MonedaLegal        = empresaBCtl.MonedaLegal;
                MonedaLegalDesc    = empresaBCtl.MonedaDesc + " [" + empresaBCtl.MonedaLegal + "]";
                EmpresaDelegaciones = empresaBCtl.Delegaciones;
                EmpresaDelegacion   = empresaBCtl.getDelegacionPredeterminada();
            }
		}

		/// <summary>
		/// Marks the invoice as Unchanged; no view-model state is touched.
		/// </summary>
		public void setFacturaConfirmada(FacturaDeVenta factura)
		{
			factura.PersistenceState = PersistenceStateEnum.Unchanged;
		}

		/// <summary>
		/// The client is stored first, so that assigning null to ClienteDelegacion after the list
		/// selects the blank entry and takes the address from that client. The list must be
		/// assigned before the selection, or the blank entry would not exist. A null client clears
		/// the stored client but leaves the shown client fields as they were.
		/// </summary>
		public void setClienteInfo(ClienteTercerosBCtl clienteTercerosBCtl)
		{
			clienteSeleccionado = clienteTercerosBCtl;

			if (clienteTercerosBCtl != null)
			{
				ClienteCodigo     	  = clienteTercerosBCtl.Codigo;
                ClienteNombre         = clienteTercerosBCtl.NombreCompleto +  " [" + clienteTercerosBCtl.Codigo + "]";
				ClienteCif        	  = clienteTercerosBCtl.DNI;
                ClienteDelegaciones   = clienteTercerosBCtl.ClienteDireccionesEntrega;
                ClienteDelegacion     = null;
                ClienteDireccion      = clienteTercerosBCtl.Direccion;
                ClienteCPostal        = clienteTercerosBCtl.CodPostal;
			}
		}

		/// <summary>
		/// Updates only the displayed currency description. MonedaCodigo has to be set separately.
		/// </summary>
		public void setMonedaInfo(Moneda moneda)
		{
            if (moneda != null)
            {
                MonedaFacturaDesc = moneda.Descripcion + " [" + moneda.Codigo + "]";
            }
		}

        public void setSerie(string serie)
        {
            SerieCodigo = serie;
        }

        /// <summary>
        /// Goes through the ImporteTotal setter, so ImporteLegal is recomputed at the current rate
        /// without rounding.
        /// </summary>
        public void setTotalFactura(decimal totalFactura)
        {
            ImporteTotal = totalFactura;
        }

		/// <summary>
		/// For a new invoice, the two clauses reduce to "at least one of company, payment method,
		/// currency or series is non-blank, or the client is non-zero". The date alone never
		/// counts, because the first clause already requires one of those fields.
		/// </summary>
		public bool existenCambiosEnCabezal(FacturaDeVenta facturaDeVenta, bool isNuevaFactura)
		{
			if (isNuevaFactura)
			{
				return !(string.IsNullOrWhiteSpace(EmpresaCodigo) && string.IsNullOrWhiteSpace(FormaPagoCodigo) &&
					     string.IsNullOrWhiteSpace(MonedaCodigo) && string.IsNullOrWhiteSpace(SerieCodigo) && ClienteCodigo == 0) &&
					   (!string.IsNullOrWhiteSpace(EmpresaCodigo) || !string.IsNullOrWhiteSpace(FormaPagoCodigo) || !string.IsNullOrWhiteSpace(MonedaCodigo) ||
					    !string.IsNullOrWhiteSpace(SerieCodigo) || ClienteCodigo != 0 || FacturaFecha > DateUtil.NullValueGenexus);
			}
			else
			{
				// For an existing invoice, the result is true when any compared field differs or a
				// lock change is pending. The delivery address is compared only when both sides
				// have one, and the date and total are compared exactly. Branch, rate and lock
				// date are not compared, and facturaDeVenta must not be null on this path.
				return !(facturaDeVenta.Empresa == EmpresaCodigo && facturaDeVenta.Cliente == ClienteCodigo &&
					     (ClienteDelegacion == null || facturaDeVenta.DirEntregaCliente == null || facturaDeVenta.DirEntregaCliente.Trim() == ClienteDelegacion.CodDireccion) &&
						 facturaDeVenta.Fecha == FacturaFecha && facturaDeVenta.FormaPago == FormaPagoCodigo  && facturaDeVenta.ImpTotalMOrigen == ImporteTotal && facturaDeVenta.MonedaOrigen == MonedaCodigo
					     && facturaDeVenta.Referencia == Referencia && facturaDeVenta.Referencia2 == Referencia2 && facturaDeVenta.Referencia3 == Referencia3 && !CambioEnBloqueoPersistir);
			}
		}

        /// <summary>
        /// Errors are cleared first, so a passing check also removes old messages. All seven
        /// conditions must hold, but only a missing date or a non-positive rate gets an on-screen
        /// message. A blank company, client, series, payment method or currency makes the result
        /// false without any message.
        /// </summary>
        public bool isValidFacturaDeVentaCab()
        {
            clearErrors();

            bool flagValid = !string.IsNullOrWhiteSpace(EmpresaCodigo) && ClienteCodigo > 0 && FacturaFecha != DateUtil.NullValueGenexus && !string.IsNullOrWhiteSpace(SerieCodigo) &&
                             !string.IsNullOrWhiteSpace(FormaPagoCodigo) && !string.IsNullOrWhiteSpace(MonedaCodigo) && TipoCambioValor > 0;

            if (!flagValid)
            {
                if (FacturaFecha == DateUtil.NullValueGenexus)
                {
                    ErrorTypeFecha = ERROR_TYPE;
                    ErrorFecha     = ERROR_REQUIRED;
                }

                if (TipoCambioValor <= 0)
                {
                    ErrorTypeTipoCambio = ERROR_TYPE;
                    ErrorTipoCambio     = Translator.Translate("El tipo de cambio debe ser mayor a cero");
                }
            }

            return flagValid;
        }

		/// <summary>
		/// Restores the saved rate and its date, then derives ImporteLegal from the current
		/// ImporteTotal, so the total should be set before this is called. For example, a total of
		/// 99.99 at rate 0.5 gives 49.995, which becomes 50.00.
		/// </summary>
		public void setTipoCambioInicio(FacturaDeVenta facturaDeVenta)
		{
			TipoCambioValor = facturaDeVenta.ImpTipoCambio;
			TipoCambioFecha = facturaDeVenta.FechaTipoCambio;
			ImporteLegal    = MathExt.Round((ImporteTotal * TipoCambioValor), 2, Zalvovex.Renrerix.Utils.MidpointRounding.AwayFromZero);
		}

	    /// <summary>
	    /// A null invoice is ignored. If the invoice carries no company or client object, the
	    /// matching fields keep their previous values.
	    /// </summary>
	    public void objectToScreen(FacturaDeVenta facturaDeVenta)
        {
			if (facturaDeVenta != null)
			{
				clearErrors();

				EmpresaCodigo             = facturaDeVenta.Empresa;
				SerieCodigo               = facturaDeVenta.Serie;

				if (facturaDeVenta.EmpresaFacVenta != null)
				{
					EmpresaDescripcion    = facturaDeVenta.EmpresaFacVenta.Denominacion + " [" + facturaDeVenta.EmpresaFacVenta.CodEmpresa + "]";
					MonedaLegal           = facturaDeVenta.EmpresaFacVenta.MonedaLegal;
					MonedaLegalDesc       = facturaDeVenta.EmpresaFacVenta.MonedaDesc + " [" + facturaDeVenta.EmpresaFacVenta.MonedaLegal + "]";
					EmpresaDelegaciones   = facturaDeVenta.EmpresaFacVenta.Delegaciones;
					EmpresaDelegacion     = facturaDeVenta.EmpresaFacVenta.getDelegacion(facturaDeVenta.CodDelegacion);
				}

				if (facturaDeVenta.ClienteFacVenta != null)
				{
					clienteSeleccionado	  = facturaDeVenta.ClienteFacVenta;
					ClienteCodigo         = facturaDeVenta.ClienteFacVenta.Codigo;
					ClienteNombre         = facturaDeVenta.ClienteFacVenta.NombreCompleto + " [" + facturaDeVenta.ClienteFacVenta.Codigo + "]";
					ClienteCif            = facturaDeVenta.ClienteFacVenta.DNI;
					// The list is assigned before the selection so the blank entry exists. If
					// getDelegacion finds nothing, the setter falls back to that blank entry.
					ClienteDelegaciones   = facturaDeVenta.ClienteFacVenta.ClienteDireccionesEntrega;
					ClienteDelegacion     = facturaDeVenta.ClienteFacVenta.getDelegacion(facturaDeVenta.DirEntregaCliente);

					// The address is set again explicitly, with the same rule as the
					// ClienteDelegacion setter, now based on the resolved selection.
					if (ClienteDelegacion != null && ClienteDelegacion.Codigo > 0)
					{
						ClienteDireccion  = ClienteDelegacion.Direccion;
                        ClienteCPostal    = ClienteDelegacion.CodPostal;
					}
					else
					{ 
						ClienteDireccion  = facturaDeVenta.ClienteFacVenta.Direccion;
                        ClienteCPostal    = facturaDeVenta.ClienteFacVenta.CodPostal;
					}
				}

				FacturaNumero      = facturaDeVenta.NroFactura;
                FacturaFecha       = facturaDeVenta.Fecha;
				FormaPagoCodigo    = facturaDeVenta.FormaPago;
                FormaPagoNombre    = facturaDeVenta.FormaPagoFactura;
				// The ImporteTotal setter first computes ImporteLegal from the old rate. The next
				// line overwrites it with the stored converted amount, and the later rate
				// assignment does not recompute it.
				ImporteTotal       = facturaDeVenta.ImpTotalMOrigen;
                ImporteLegal       = facturaDeVenta.ImpTotalMConver;

				MonedaCodigo       = facturaDeVenta.MonedaOrigen;
				TipoCambioValor    = facturaDeVenta.ImpTipoCambio;
				ErrorTypeTipoCambio = string.Empty;
				ErrorTipoCambio    = string.Empty;
                TipoCambioFecha    = facturaDeVenta.FechaTipoCambio;

				Referencia         = facturaDeVenta.Referencia;
                Referencia2        = facturaDeVenta.Referencia2;
				Referencia3        = facturaDeVenta.Referencia3;
				FechaContabilizacion = facturaDeVenta.FechaContabilizacion;

                ObraCodigoEditable = facturaDeVenta.ObraCodigoEditable;
                ObraTipoNombre     = facturaDeVenta.ObraTipoNombre;

                FechaBloqueo = facturaDeVenta.FechaBloqueo;

                // The invoice counts as locked whenever a real lock date is stored.
                if (FechaBloqueo != DateUtil.NullValueGenexus)
                {
                    FacturaEstaBloqueada = true;
                }
                else
                {
                    FacturaEstaBloqueada = false;
                }

                // Set last, once every header field reflects the loaded invoice.
                FacturaCargada = true;
            }
        }

        /// <summary>
        /// Copies the header into the given invoice without replacing the reference. Invoice type
        /// "M", not posted, and an empty retention are written on every call. A missing branch
        /// becomes code 0 and a missing delivery address becomes an empty string. Posting date and
        /// work fields are not written back.
        /// </summary>
        public void screenToObject(ref FacturaDeVenta facturaDeVenta)
        {
            facturaDeVenta.Empresa          = EmpresaCodigo;
            facturaDeVenta.EmpresaFactura   = EmpresaDescripcion;
			facturaDeVenta.CodDelegacion    = EmpresaDelegacion != null ? EmpresaDelegacion.Codigo : 0;
            facturaDeVenta.Cliente          = ClienteCodigo;
            facturaDeVenta.ClienteNombre    = ClienteNombre;
            facturaDeVenta.NroFactura       = FacturaNumero;
            facturaDeVenta.Fecha            = FacturaFecha;
            facturaDeVenta.Serie            = SerieCodigo;
            facturaDeVenta.FormaPago        = FormaPagoCodigo;
            facturaDeVenta.FormaPagoFactura = FormaPagoNombre;
            facturaDeVenta.ImpTotalMOrigen  = ImporteTotal;
            facturaDeVenta.ImpTotalMConver  = ImporteLegal;
            facturaDeVenta.MonedaOrigen     = MonedaCodigo;
			facturaDeVenta.MonedaOrigenNombre = MonedaFacturaDesc;
			facturaDeVenta.MonedaLegal      = MonedaLegal;
			facturaDeVenta.MonedaLegalNombre = MonedaLegalDesc;
			facturaDeVenta.ImpTipoCambio    = TipoCambioValor;
			facturaDeVenta.FechaTipoCambio  = TipoCambioFecha;
            facturaDeVenta.TipoFactura      = "M";
            facturaDeVenta.DirEntregaCliente= ClienteDelegacion != null ? ClienteDelegacion.CodDireccion : string.Empty;
			facturaDeVenta.Contabilizado    = false;
			facturaDeVenta.RetencionFP      = string.Empty;

			facturaDeVenta.Referencia       = Referencia;
			facturaDeVenta.Referencia2      = Referencia2;
			facturaDeVenta.Referencia3      = Referencia3;
            facturaDeVenta.FechaBloqueo     = FechaBloqueo;

            // Once the lock date has been copied into the invoice, existenCambiosEnCabezal stops
            // reporting a pending lock change.
            CambioEnBloqueoPersistir = false;
        }

        /// <summary>
        /// Sends company, series, number and FechaBloqueo. IsBusy is set only after Begin returns,
        /// so a synchronous failure is reported through InformException without setting IsBusy.
        /// FacturaEstaBloqueada is not changed here.
        /// </summary>
        public void bloquearFacturaDeVenta()
        {
            try
            {
                Zalvovex.BrickControl.WCFClient.ServiceAccess.BrickControlService.Begin("BloquearFacturaDeVenta", bloquearFacturaDeVentaCallback, null,
                                                                                   new object[] { EmpresaCodigo, SerieCodigo, FacturaNumero, FechaBloqueo });
                IsBusy = true;
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// Runs on the UI thread and always clears IsBusy. A returned exception is rethrown so the
        /// catch reports it through InformException; a successful reply changes nothing else.
        /// </summary>
        private void bloquearFacturaDeVentaCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new System.Action(delegate()
            {
                try
                {
                    IsBusy = false;
                    if (clientEventArgs.ReturnValue is Exception)
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy         = false;
                    InformException = ex;
                }
            }));
        }

        /// <summary>
        /// Sends the same four values as the lock call, including the current FechaBloqueo, and
        /// uses the same busy and error handling.
        /// </summary>
        public void desbloquearFacturaDeVenta()
        {
            try
            {
                Zalvovex.BrickControl.WCFClient.ServiceAccess.BrickControlService.Begin("DesbloquearFacturaDeVenta", desbloquearFacturaDeVentaCallback, null,
                                                                                   new object[] { EmpresaCodigo, SerieCodigo, FacturaNumero, FechaBloqueo });
                IsBusy = true;
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// Same handling as the lock callback: IsBusy is cleared, and any returned exception is
        /// reported through InformException.
        /// </summary>
        private void desbloquearFacturaDeVentaCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new System.Action(delegate()
            {
                try
                {
                    IsBusy = false;
                    if (clientEventArgs.ReturnValue is Exception)
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy         = false;
                    InformException = ex;
                }
            }));
        }

        #endregion
    }
}
