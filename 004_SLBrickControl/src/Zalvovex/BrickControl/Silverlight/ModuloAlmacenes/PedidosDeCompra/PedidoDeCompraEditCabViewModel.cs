/*
 * Holds the editable header of a purchase order for a Silverlight screen: company, delegation,
 * supplier, dates, currency and exchange rate, delivery project and free-text fields, and most of
 * them raise a property change so bindings refresh. objectToScreen copies a PedidoDeCompra into
 * these properties and screenToObject copies them back. getTipoDeCambio and getDireccionDeEntrega
 * ask BrickControlService for the exchange rate and the delivery address, and the answers are
 * applied on the UI thread. isValidPedidoDeCompraCab checks required fields on demand, the
 * IDataErrorInfo members report missing dates once edited, and existenCambiosEnCabezal compares
 * the header with an initial snapshot.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Silverlight;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Utils;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.WCFClientCommons;

using IDataErrorInfo = System.ComponentModel.IDataErrorInfo;
namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.PedidosDeCompra
{
    /// <summary>
    /// Header view model for a purchase order; implements IDataErrorInfo so bound date controls can
    /// show validation messages from Error and the indexer.
    /// </summary>
    public class PedidoDeCompraEditCabViewModel : ViewModelBase, IDataErrorInfo
    {
        #region Campos

        /// <summary>
        /// Marker placed in the ErrorType* properties to flag a field as in error; an empty string
        /// in those properties means no error.
        /// </summary>
        public String ERROR_TYPE = "Error";

        /// <summary>
        /// Both messages are translated once, when the view model is constructed, so they use the
        /// language active at that moment.
        /// </summary>
        private String ERROR_REQUIRED = Utility.Translator.Translate("Campo Obligatorio");
        private String ERROR_TIPO_CAMBIO = Utility.Translator.Translate("No existe un tipo de cambio válido para la moneda legal de la empresa, moneda del pedido y fecha ingresadas.");

        /// <summary>
        /// Caller's handler for the pending exchange-rate request, kept here because
        /// getTipoDeCambioCallback receives no user state; a new getTipoDeCambio call replaces it.
        /// </summary>
        private EventHandler OnGetTipoDeCambio;

        private Boolean isNuevoPedido;

        private String codFormaPago;

        public String pedidoDeCompraTipoDesc;
        public String pedidoDeCompraEmbalajeTipoDesc;
        #endregion

        #region Campos con notificación

        private long nroCorrelativo;
        private String empresaCodigo;
        private Boolean empresaCodigoEnabled;
        private String empresaNombre;
        private SolidColorBrush empresaColor;
        private BusinessContainer<Delegacion> empresaDelegaciones;
        private Delegacion empresaDelegacion;
        private Boolean empresaDelegacionEnabled;
        private int proveedorCodigo;
        private Boolean proveedorCodigoEnabled;
        private String proveedorNombre;
        private String proveedorCif;
        private String proveedorDireccion;
        private long proveedorCPostal;
        private String pedidoNumero;
        private String errorTypeNroPedido;
        private String errorNroPedido;
        /// <summary>
        /// Set by the PedidoFecha setter whenever the value actually changes and never cleared in
        /// this class; ValidatePedidoFecha only reports errors once it is true.
        /// </summary>
        private Boolean pedidoFechaChanged;
        private DateTime? pedidoFecha;
        private String errorTypeFecha;
        private String errorFecha;
        private String monedaPedido;
        private String monedaPedidoDesc;
        private String monedaLegal;
        private String monedaLegalDesc;
        private Boolean monedaPedidoEnabled;
        private decimal importeTotal;
        /// <summary>
        /// Same role as pedidoFechaChanged, but for FechaEntrega and ValidateFechaEntrega.
        /// </summary>
        private Boolean fechaEntregaChanged;
        private DateTime? fechaEntrega;
        private String formaPagoDesc;
        private String errorTypeFechaEntrega;
        private String errorFechaEntrega;
        private String proyectoEntrega;
        private Boolean esAlmacenDeProyecto;
        /// <summary>
        /// Pair list for the storage-type choice: key "S" is stock in the warehouse, key "N" is
        /// cost to the project; ProyTipoAsigSel holds one of these pairs.
        /// </summary>
        private ObservableCollection<KeyValuePair<String, String>> proyTiposAsignaciones;
        private KeyValuePair<String, String> proyTipoAsigSel;
        private Boolean proyTiposAsigEnabled;
        private decimal tipoCambioValor;
        private Boolean tipoCambioEnabled;
        private String errorTypeTipoCambio;
        private String errorTipoCambio;
        /// <summary>
        /// Uses DateUtil.NullValueGenexus as the "no date" value instead of a nullable type;
        /// comparisons elsewhere test against that value.
        /// </summary>
        private DateTime tipoCambioFecha;
        private String direccionDeEntrega;
        private String comentarios;
        private int idPedidoTipo;
        private String direccionEntregaManual;
        private string costeTransporte;
        private int idPedidoTipoEmbalaje;
        private string entregaParcial;
        private string codigoTrabajo;
        private string equipo;
        private string formaPagoDescripcionManual;
        private string fechaVencimientoDescripcionManual;
        private DateTime fechaCreacion;
        private string usuarioCreacion;
        #endregion

        #region Constructor

        /// <summary>
        /// Sets every header field to its empty state; existenCambiosEnCabezal relies on these
        /// defaults to decide whether a new order has been touched.
        /// </summary>
        public PedidoDeCompraEditCabViewModel()
            : base()
        {
            empresaCodigo = String.Empty;
            empresaCodigoEnabled = true;
            empresaNombre = String.Empty;
            empresaColor = new SolidColorBrush(Colors.White);
            empresaDelegaciones = null;
            empresaDelegacion = null;
            empresaDelegacionEnabled = true;
            proveedorCodigo = 0;
            proveedorCodigoEnabled = true;
            proveedorNombre = String.Empty;
            proveedorCif = String.Empty;
            proveedorDireccion = String.Empty;
            proveedorCPostal = 0;
            pedidoNumero = String.Empty;
            errorTypeNroPedido = String.Empty;
            errorNroPedido = String.Empty;
            // Both dates start as today with UTC kind; DateTime equality compares ticks only, so
            // the later comparison with DateTime.Today still matches on the same day.
            pedidoFecha = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Utc);
            errorTypeFecha = String.Empty;
            errorFecha = String.Empty;
            monedaPedido = String.Empty;
            monedaPedidoDesc = String.Empty;
            monedaLegal = String.Empty;
            monedaLegalDesc = String.Empty;
            monedaPedidoEnabled = true;
            fechaEntrega = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Utc);
            errorTypeFechaEntrega = String.Empty;
            errorFechaEntrega = String.Empty;
            proyectoEntrega = String.Empty;
            tipoCambioValor = 0;
            errorTypeTipoCambio = String.Empty;
            errorTipoCambio = String.Empty;
            // No exchange rate has been fetched yet, so its date starts at the sentinel.
            tipoCambioFecha = DateUtil.NullValueGenexus;
            comentarios = String.Empty;
            proyTiposAsignaciones = new ObservableCollection<KeyValuePair<String, String>>();
            proyTiposAsignaciones.Add(new KeyValuePair<String, String>("S", Utility.Translator.Translate("Almacén (Stock)")));
            proyTiposAsignaciones.Add(new KeyValuePair<String, String>("N", Utility.Translator.Translate("Proyecto (Coste)")));
            // Fields are assigned directly, not through setters, so no cascade runs here: "N" is
            // selected while the almacén flag is false and the selector is disabled.
            proyTipoAsigSel = proyTiposAsignaciones[1];
            esAlmacenDeProyecto = false;
            proyTiposAsigEnabled = false;
            codFormaPago = String.Empty;
            formaPagoDesc = String.Empty;
            this.pedidoDeCompraTipoDesc = String.Empty;
            this.PedidoDeCompraEmbalajeTipoDesc = String.Empty;
        }

        #endregion

        #region Propiedades con notificación

        /// <summary>
        /// The only header property whose setter raises no change notification; it is carried
        /// between objectToScreen and screenToObject.
        /// </summary>
        public long NroCorrelativo
        {
            get { return nroCorrelativo; }
            set { nroCorrelativo = value; }
        }

        public String EmpresaCodigo
        {
            get { return empresaCodigo; }
            set
            {
                empresaCodigo = value;
                OnPropertyChanged("EmpresaCodigo");
            }
        }

        public Boolean EmpresaCodigoEnabled
        {
            get { return empresaCodigoEnabled; }
            set
            {
                empresaCodigoEnabled = value;
                OnPropertyChanged("EmpresaCodigoEnabled");
            }
        }

        public String EmpresaNombre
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

        public BusinessContainer<Delegacion> EmpresaDelegaciones
        {
            get { return empresaDelegaciones; }
            set
            {
                empresaDelegaciones = value;
                OnPropertyChanged("EmpresaDelegaciones");
            }
        }

        /// <summary>
        /// A null delegation is allowed; screenToObject then writes code 0 and
        /// existenCambiosEnCabezal skips the delegation comparison.
        /// </summary>
        public Delegacion EmpresaDelegacion
        {
            get { return empresaDelegacion; }
            set
            {
                empresaDelegacion = value;
                OnPropertyChanged("EmpresaDelegacion");
            }
        }

        public Boolean EmpresaDelegacionEnabled
        {
            get { return empresaDelegacionEnabled; }
            set
            {
                empresaDelegacionEnabled = value;
                OnPropertyChanged("EmpresaDelegacionEnabled");
            }
        }

        public int ProveedorCodigo
        {
            get { return proveedorCodigo; }
            set
            {
                proveedorCodigo = value;
                OnPropertyChanged("ProveedorCodigo");
            }
        }

        public Boolean ProveedorCodigoEnabled
        {
            get { return proveedorCodigoEnabled; }
            set
            {
                proveedorCodigoEnabled = value;
                OnPropertyChanged("ProveedorCodigoEnabled");
            }
        }

        public String ProveedorNombre
        {
            get { return proveedorNombre; }
            set
            {
                proveedorNombre = value;
                OnPropertyChanged("ProveedorNombre");
            }
        }

        public String ProveedorCif
        {
            get { return proveedorCif; }
            set
            {
                proveedorCif = value;
                OnPropertyChanged("ProveedorCif");
            }
        }

        public String ProveedorDireccion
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

        /// <summary>
        /// Entering a non-blank number clears any number error; a blank value leaves the error
        /// properties as they were.
        /// </summary>
        public String PedidoNumero
        {
            get { return pedidoNumero; }
            set
            {
                pedidoNumero = value;
                OnPropertyChanged("PedidoNumero");
                if (!String.IsNullOrWhiteSpace(pedidoNumero))
                {
                    ErrorTypeNroPedido = String.Empty;
                    ErrorNroPedido = String.Empty;
                }
            }
        }

        public String ErrorTypeNroPedido
        {
            get { return errorTypeNroPedido; }
            set
            {
                errorTypeNroPedido = value;
                OnPropertyChanged("ErrorTypeNroPedido");
            }
        }

        public String ErrorNroPedido
        {
            get { return errorNroPedido; }
            set
            {
                errorNroPedido = value;
                OnPropertyChanged("ErrorNroPedido");
            }
        }

        /// <summary>
        /// Change notification and the changed flag fire only when the new value differs, so
        /// setting the same date again does not turn on validation.
        /// </summary>
        public DateTime? PedidoFecha
        {
            get
            {
                return pedidoFecha;
            }
            set
            {
                if (pedidoFecha != value)
                {
                    pedidoFecha = value;
                    pedidoFechaChanged = true;
                    OnPropertyChanged("PedidoFecha");
                }
            }
        }

        public String ErrorTypeFecha
        {
            get { return errorTypeFecha; }
            set
            {
                errorTypeFecha = value;
                OnPropertyChanged("ErrorTypeFecha");
            }
        }

        public String ErrorFecha
        {
            get { return errorFecha; }
            set
            {
                errorFecha = value;
                OnPropertyChanged("ErrorFecha");
            }
        }

        public String MonedaPedido
        {
            get { return monedaPedido; }
            set
            {
                monedaPedido = value;
                OnPropertyChanged("MonedaPedido");
            }
        }

        public String MonedaPedidoDesc
        {
            get { return monedaPedidoDesc; }
            set
            {
                monedaPedidoDesc = value;
                OnPropertyChanged("MonedaPedidoDesc");
            }
        }

        public String MonedaLegal
        {
            get { return monedaLegal; }
            set
            {
                monedaLegal = value;
                OnPropertyChanged("MonedaLegal");
            }
        }

        public String MonedaLegalDesc
        {
            get { return monedaLegalDesc; }
            set
            {
                monedaLegalDesc = value;
                OnPropertyChanged("MonedaLegalDesc");
            }
        }

        public Boolean MonedaPedidoEnabled
        {
            get { return monedaPedidoEnabled; }
            set
            {
                monedaPedidoEnabled = value;
                this.OnPropertyChanged("MonedaPedidoEnabled");
            }
        }

        public decimal ImporteTotal
        {
            get { return importeTotal; }
            set
            {
                importeTotal = value;
                OnPropertyChanged("ImporteTotal");
            }
        }

        /// <summary>
        /// Same pattern as PedidoFecha: the flag turns on validation in ValidateFechaEntrega only
        /// after a real change.
        /// </summary>
        public DateTime? FechaEntrega
        {
            get
            {
                return fechaEntrega;
            }
            set
            {
                if (fechaEntrega != value)
                {
                    fechaEntrega = value;
                    fechaEntregaChanged = true;
                    OnPropertyChanged("FechaEntrega");
                }
            }
        }

        public String CodFormaPago
        {
            get { return codFormaPago; }
            set
            {
                codFormaPago = value;
                OnPropertyChanged("CodFormaPago");
            }
        }

        /// <summary>
        /// A null forma de pago leaves the current description untouched; only the description is
        /// filled, not CodFormaPago.
        /// </summary>
        public void setFormaPagoInfo(FormaDePago formaPago)
        {
            if (formaPago != null)
            {
                FormaPagoDesc = formaPago.NombreCompuesto;
            }
        }

        public String FormaPagoDesc
        {
            get { return formaPagoDesc; }
            set
            {
                formaPagoDesc = value;
                OnPropertyChanged("FormaPagoDesc");
            }
        }

        public String ErrorTypeFechaEntrega
        {
            get { return errorTypeFechaEntrega; }
            set
            {
                errorTypeFechaEntrega = value;
                OnPropertyChanged("ErrorTypeFechaEntrega");
            }
        }

        public String ErrorFechaEntrega
        {
            get { return errorFechaEntrega; }
            set
            {
                errorFechaEntrega = value;
                OnPropertyChanged("ErrorFechaEntrega");
            }
        }

        /// <summary>
        /// Setting a project also enables the storage-type selector, and clearing it forces the "S"
        /// entry. In every case a delivery-address request is started from the current screen
        /// values, so loading data through objectToScreen triggers one as well.
        /// </summary>
        public String ProyectoEntrega
        {
            get { return proyectoEntrega; }
            set
            {
                proyectoEntrega = value;
                OnPropertyChanged("ProyectoEntrega");
                ProyTiposAsigEnabled = !String.IsNullOrWhiteSpace(proyectoEntrega);
                if (String.IsNullOrWhiteSpace(proyectoEntrega))
                {
                    // Going through the ProyTipoAsigSel setter here also sets EsAlmacenDeProyecto
                    // to true when the key changes.
                    ProyTipoAsigSel = proyTiposAsignaciones[0];
                }
                // Passes no handler, so the result only updates DireccionDeEntrega and errors are
                // dropped.
                getDireccionDeEntrega(null);
            }
        }

        /// <summary>
        /// Keeps the selector consistent with the flag. With no project, or with the flag true, "S"
        /// is selected; otherwise "N". Example: with no project and the flag set to false, the
        /// selector still becomes "S", whose setter sets the flag back to true.
        /// </summary>
        public Boolean EsAlmacenDeProyecto
        {
            get { return esAlmacenDeProyecto; }
            set
            {
                esAlmacenDeProyecto = value;
                OnPropertyChanged("EsAlmacenDeProyecto");
                if (String.IsNullOrWhiteSpace(proyectoEntrega) || esAlmacenDeProyecto)
                {
                    ProyTipoAsigSel = proyTiposAsignaciones[0];
                }
                else
                {
                    ProyTipoAsigSel = proyTiposAsignaciones[1];
                }
            }
        }

        public ObservableCollection<KeyValuePair<String, String>> ProyTiposAsignaciones
        {
            get { return proyTiposAsignaciones; }
            set
            {
                proyTiposAsignaciones = value;
                OnPropertyChanged("ProyTiposAsignaciones");
            }
        }

        /// <summary>
        /// Ignores values with the same key, which stops the loop with EsAlmacenDeProyecto.
        /// Example: project "P1" set, user picks "N": key changes, flag becomes false,
        /// EsAlmacenDeProyecto selects entry 1, same key, so it stops there.
        /// </summary>
        public KeyValuePair<String, String> ProyTipoAsigSel
        {
            get { return proyTipoAsigSel; }
            set
            {
                if (proyTipoAsigSel.Key != value.Key)
                {
                    proyTipoAsigSel = value;
                    OnPropertyChanged("ProyTipoAsigSel");
                    EsAlmacenDeProyecto = (proyTipoAsigSel.Key == "S");
                }
            }
        }

        public Boolean ProyTiposAsigEnabled
        {
            get { return proyTiposAsigEnabled; }
            set
            {
                proyTiposAsigEnabled = value;
                OnPropertyChanged("ProyTiposAsigEnabled");
            }
        }

        /// <summary>
        /// A positive rate clears any exchange-rate error; zero or a negative rate leaves existing
        /// errors as they are and does not create new ones.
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
                    ErrorTypeTipoCambio = String.Empty;
                    ErrorTipoCambio = String.Empty;
                }
            }
        }

        public Boolean TipoCambioEnabled
        {
            get { return tipoCambioEnabled; }
            set
            {
                tipoCambioEnabled = value;
                OnPropertyChanged("TipoCambioEnabled");
            }
        }

        public String ErrorTypeTipoCambio
        {
            get { return errorTypeTipoCambio; }
            set
            {
                errorTypeTipoCambio = value;
                OnPropertyChanged("ErrorTypeTipoCambio");
            }
        }

        public String ErrorTipoCambio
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

        public String DireccionDeEntrega
        {
            get { return direccionDeEntrega; }
            set
            {
                direccionDeEntrega = value;
                OnPropertyChanged("DireccionDeEntrega");
            }
        }

        public String Comentarios
        {
            get { return comentarios; }
            set
            {
                comentarios = value;
                OnPropertyChanged("Comentarios");
            }
        }



        public int IdPedidoTipo
        {
            get
            {
                return idPedidoTipo;
            }
            set
            {
                idPedidoTipo = value;
                OnPropertyChanged("IdPedidoTipo");
            }
        }

        public string DireccionEntregaManual
        {
            get
            {
                return direccionEntregaManual;
            }

            set
            {
                direccionEntregaManual = value;
                OnPropertyChanged("DireccionEntregaManual");
            }
        }

        public string CosteTransporte
        {
            get
            {
                return costeTransporte;
            }

            set
            {
                costeTransporte = value;
                OnPropertyChanged("CosteTransporte");
            }
        }

        public int IdPedidoTipoEmbalaje
        {
            get { return idPedidoTipoEmbalaje; }
            set
            {
                idPedidoTipoEmbalaje = value;
                OnPropertyChanged("IdPedidoTipoEmbalaje");
            }
        }

        public string EntregaParcial
        {
            get { return entregaParcial; }
            set
            {
                entregaParcial = value;
                OnPropertyChanged("EntregaParcial");
            }
        }

        public string CodigoTrabajo
        {
            get { return codigoTrabajo; }
            set
            {
                codigoTrabajo = value;
                OnPropertyChanged("CodigoTrabajo");
            }
        }

        public string Equipo
        {
            get { return equipo; }
            set
            {
                equipo = value;
                OnPropertyChanged("Equipo");
            }
        }

        public string FormaPagoDescripcionManual
        {
            get { return formaPagoDescripcionManual; }
            set
            {
                formaPagoDescripcionManual = value;
                OnPropertyChanged("FormaPagoDescripcionManual");
            }
        }

        public string FechaVencimientoDescripcionManual
        {
            get { return fechaVencimientoDescripcionManual; }
            set
            {
                fechaVencimientoDescripcionManual = value;
                OnPropertyChanged("FechaVencimientoDescripcionManual");
            }
        }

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
        #endregion


        /// <summary>
        /// A null type resets both the description and the id to empty/0, unlike the forma de pago
        /// and moneda setters, which keep old values on null.
        /// </summary>
        public void setPedidoDeCompraTipoInfo(PedidoDeCompraTipo pedidoDeCompraTipo)
        {
            if (pedidoDeCompraTipo != null)
            {
                this.PedidoDeCompraTipoDesc = pedidoDeCompraTipo.Nombre;
                IdPedidoTipo = pedidoDeCompraTipo.Codigo;
            }
            else
            {
                this.PedidoDeCompraTipoDesc = string.Empty;
                IdPedidoTipo = 0;
            }
        }

        /// <summary>
        /// Mirrors setPedidoDeCompraTipoInfo for the packaging type: a null argument clears the
        /// description and sets the id to 0.
        /// </summary>
        public void setPedidoDeCompraEmbalajeTipoInfo(PedidoDeCompraEmbalajeTipo pedidoDeCompraEmbalajeTipo)
        {
            if(pedidoDeCompraEmbalajeTipo != null)
            {
                this.PedidoDeCompraEmbalajeTipoDesc = pedidoDeCompraEmbalajeTipo.Nombre;
                IdPedidoTipoEmbalaje = pedidoDeCompraEmbalajeTipo.Codigo;
            }
            else
            {
                this.PedidoDeCompraEmbalajeTipoDesc = string.Empty;
                IdPedidoTipoEmbalaje = 0;
            }
        }
            
        public String PedidoDeCompraTipoDesc
        {
            get { return this.pedidoDeCompraTipoDesc; }
            set
            {
                this.pedidoDeCompraTipoDesc = value;
                base.OnPropertyChanged("PedidoDeCompraTipoDesc");
            }
        }

        public String PedidoDeCompraEmbalajeTipoDesc
        {
            get { return this.pedidoDeCompraEmbalajeTipoDesc; }
            set
            {
                this.pedidoDeCompraEmbalajeTipoDesc = value;
                base.OnPropertyChanged("PedidoDeCompraEmbalajeTipoDesc");
            }
        }

        public int PedidoDeCompraEmbalajeTipoSeleccionado
        {
            get;
            set;
        }

        /// <summary>
        /// Starts an asynchronous rate lookup only when a currency is chosen, the company's legal
        /// currency is known and the order date is not the sentinel. It returns true if the request
        /// was sent and false otherwise, in which case the handler is never called. The rate is
        /// requested for the selected currency against MonedaLegal on PedidoFecha.
        /// </summary>
        public Boolean getTipoDeCambio(Boolean isNuevoPedido, String monedaSeleccionada, String monedaOriginal, EventHandler OnGetTipoDeCambio)
        {
            if (!String.IsNullOrWhiteSpace(monedaSeleccionada)
            && !String.IsNullOrWhiteSpace(MonedaLegal)
            && PedidoFecha != DateUtil.NullValueGenexus)
            {
                this.isNuevoPedido = isNuevoPedido;
                // The handler is stored in a field because the callback is registered without user
                // state.
                this.OnGetTipoDeCambio = OnGetTipoDeCambio;
                BrickControlService.Begin("GetTipoDeCambio", getTipoDeCambioCallback, null, monedaSeleccionada, MonedaLegal, PedidoFecha);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs the result on the UI thread so the bound properties can be set. The stored handler
        /// gets the TipoCambio as sender when the rate is positive. It gets an Exception otherwise:
        /// a plain one for a non-positive rate, a translated one for a missing result, or the
        /// service's own error.
        /// </summary>
        void getTipoDeCambioCallback(Object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        TipoCambio tipoCambio = clientEventArgs.ReturnValue as TipoCambio;
                        if (tipoCambio != null)
                        {
                            // The rate and its quote date are copied even when the value is zero,
                            // so the screen shows what the service returned.
                            TipoCambioValor = tipoCambio.Valor;
                            TipoCambioFecha = tipoCambio.FechaCotizacion;
                            if (tipoCambio.Valor > 0)
                            {
                                if (OnGetTipoDeCambio != null)
                                {
                                    OnGetTipoDeCambio(tipoCambio, null);
                                }
                            }
                            else
                            {
                                // A non-positive rate marks the field with ERROR_TIPO_CAMBIO
                                // before notifying the caller with an empty Exception.
                                ErrorTypeTipoCambio = ERROR_TYPE;
                                ErrorTipoCambio = ERROR_TIPO_CAMBIO;
                                if (OnGetTipoDeCambio != null)
                                {
                                    OnGetTipoDeCambio(new Exception(), null);
                                }
                            }
                        }
                        else if (OnGetTipoDeCambio != null)
                        {
                            OnGetTipoDeCambio(new Exception(Utility.Translator.Translate("Error al obtener el tipo de cambio.")), null);
                        }
                    }
                    else
                    {
                        // Rethrowing the service's exception sends it to the catch below, so every
                        // failure reaches the handler through one path.
                        throw (clientEventArgs.ReturnValue as Exception);
                    }
                }
                catch (Exception exception)
                {
                    if (OnGetTipoDeCambio != null)
                    {
                        OnGetTipoDeCambio(exception, null);
                    }
                }
            });
        }

        /// <summary>
        /// Builds a temporary PedidoDeCompra from the current screen values and sends it to the
        /// service. The handler travels as the request's user state, so concurrent calls each keep
        /// their own handler.
        /// </summary>
        public void getDireccionDeEntrega(EventHandler OnGetDireccionDeEntrega)
        {
            PedidoDeCompra pedidoDeCompra = new PedidoDeCompra();
            screenToObject(ref pedidoDeCompra);
            BrickControlService.Begin("GetDirEntregaDePedido", getDireccionDeEntregaCallback, OnGetDireccionDeEntrega, pedidoDeCompra);
        }

        /// <summary>
        /// On success DireccionDeEntrega takes the returned string and the handler is called with a
        /// null sender; on failure the handler receives the exception as sender. With a null
        /// handler, failures are swallowed.
        /// </summary>
        void getDireccionDeEntregaCallback(Object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
                {
                    EventHandler OnGetDireccionDeEntrega = clientEventArgs.UserState as EventHandler;
                    try
                    {
                        if (!(clientEventArgs.ReturnValue is Exception))
                        {
                            DireccionDeEntrega = clientEventArgs.LoadResult<String>();
                            if (OnGetDireccionDeEntrega != null)
                            {
                                OnGetDireccionDeEntrega(null, null);
                            }
                        }
                        else
                        {
                            throw (clientEventArgs.ReturnValue as Exception);
                        }
                    }
                    catch (Exception exception)
                    {
                        if (OnGetDireccionDeEntrega != null)
                        {
                            OnGetDireccionDeEntrega(exception, null);
                        }
                    }
                });
        }

        /// <summary>
        /// Fills the order currency only when none is set yet and a code was given, so an already
        /// chosen currency is never overwritten.
        /// </summary>
        public void asignarValoresPorDefecto(String monedaCodigo)
        {
            if (String.IsNullOrWhiteSpace(MonedaPedido) && !String.IsNullOrWhiteSpace(monedaCodigo))
            {
                MonedaPedido = monedaCodigo;
            }
        }

        /// <summary>
        /// The company code is editable only for a new order; existing orders keep their company.
        /// </summary>
        public void habilitarEdicion(Boolean isNuevoPedido)
        {
            EmpresaCodigoEnabled = isNuevoPedido;
        }

        /// <summary>
        /// Loads company name, legal currency and delegations. A default Delegacion is appended
        /// when the list holds none that compares equal, so the list also offers an empty choice. A
        /// null company clears all of these values.
        /// </summary>
        public void setEmpresaInfo(EmpresaBCtl empresaBCtl)
        {
            if (empresaBCtl != null)
            {
                EmpresaNombre = empresaBCtl.Denominacion;
                MonedaLegal = empresaBCtl.MonedaLegal;
                MonedaLegalDesc = empresaBCtl.MonedaToString;
                EmpresaDelegaciones = empresaBCtl.Delegaciones;
                // Dereferences EmpresaDelegaciones without a null check, so the company is
                // expected to supply a delegation list.
                if (!EmpresaDelegaciones.Contains(new Delegacion()))
                {
                    EmpresaDelegaciones.Add(new Delegacion());
                }
                EmpresaDelegacion = empresaBCtl.getDelegacionPredeterminada();
            }
            else
            {
                EmpresaNombre = String.Empty;
                MonedaLegal = String.Empty;
                MonedaLegalDesc = String.Empty;
                EmpresaDelegaciones = null;
                EmpresaDelegacion = null;
            }
        }

        /// <summary>
        /// Copies supplier data; the name is cut to at most 50 characters. Example: a 55-character
        /// name becomes its first 50 trimmed characters, while a 52-character name with 3 trailing
        /// spaces trims to 49 and is kept whole. A null supplier leaves the previous values.
        /// </summary>
        public void setProveedorInfo(Zalvovex.Renrerix.Core.Terceros.ProveedorBCtl proveedorBCtl)
        {
            if (proveedorBCtl != null)
            {
                ProveedorCodigo = proveedorBCtl.Codigo;
                if (proveedorBCtl.NombreCompleto.Length > 50)
                {
                    // Length is checked before trimming, so Math.Min covers names that drop to 50
                    // or fewer characters after trimming.
                    ProveedorNombre = proveedorBCtl.NombreCompleto.Trim().Substring(0, Math.Min(50, proveedorBCtl.NombreCompleto.Trim().Length));
                }
                else
                {
                    ProveedorNombre = proveedorBCtl.NombreCompleto;
                }
                ProveedorCif = proveedorBCtl.Dni;
                ProveedorDireccion = proveedorBCtl.Direccion;
                ProveedorCPostal = proveedorBCtl.CodPostal;
            }
        }

        /// <summary>
        /// Only the display text is set; MonedaPedido is assigned elsewhere, and a null moneda
        /// keeps the old description.
        /// </summary>
        public void setMonedaInfo(Moneda moneda)
        {
            if (moneda != null)
            {
                MonedaPedidoDesc = moneda.NombreCompuesto;
            }
        }

        #region Funciones de validación

        /// <summary>
        /// Clears all error markers and then returns true only when company, supplier, both dates,
        /// currency and a positive rate are present. On failure only the order date, rate and
        /// delivery date can be flagged. A missing company, supplier or currency, or a null date,
        /// returns false with no field marked.
        /// </summary>
        public Boolean isValidPedidoDeCompraCab()
        {
            clearErrors();

            if (!String.IsNullOrWhiteSpace(EmpresaCodigo)
            && ProveedorCodigo > 0
            && PedidoFecha != null && PedidoFecha != DateUtil.NullValueGenexus
            && !String.IsNullOrWhiteSpace(MonedaPedido)
            && TipoCambioValor > 0
            && FechaEntrega != null && FechaEntrega != DateUtil.NullValueGenexus)
            {
                return true;
            }
            else
            {
                if (PedidoFecha == DateUtil.NullValueGenexus)
                {
                    ErrorTypeFecha = ERROR_TYPE;
                    ErrorFecha = ERROR_REQUIRED;
                }
                    
                if (TipoCambioValor <= 0)
                {
                    ErrorTypeTipoCambio = ERROR_TYPE;
                    ErrorTipoCambio = Utility.Translator.Translate("El tipo de cambio debe ser mayor a cero");
                }

                if (FechaEntrega == DateUtil.NullValueGenexus)
                {
                    ErrorTypeFechaEntrega = ERROR_TYPE;
                    ErrorFechaEntrega = ERROR_REQUIRED;
                }
            }
            return false;
        }

        private void clearErrors()
        {
            ErrorTypeNroPedido = String.Empty;
            ErrorNroPedido = String.Empty;
            ErrorTypeFecha = String.Empty;
            ErrorFecha = String.Empty;
            ErrorTypeTipoCambio = String.Empty;
            ErrorTipoCambio = String.Empty;
            ErrorTypeFechaEntrega = String.Empty;
            ErrorFechaEntrega = String.Empty;
        }

        /// <summary>
        /// Returns true when the header differs from its starting state. For a new order the result
        /// is false only if the view-model fields still hold constructor defaults and the extra
        /// fields on the initial object are still empty or zero. For an existing order each header
        /// field is compared with the initial PedidoDeCompra.
        /// </summary>
        public bool existenCambiosEnCabezal(PedidoDeCompra pedidoDeCompraIni, Boolean isNuevoPedido)
        {
            if (isNuevoPedido)
            {
                if (String.IsNullOrEmpty(EmpresaCodigo)
                && ProveedorCodigo == 0                
                && String.IsNullOrEmpty(PedidoNumero)
                && PedidoFecha == DateTime.Today 
                && MonedaPedido == String.Empty
                && TipoCambioValor == 0 
                && TipoCambioFecha == DateUtil.NullValueGenexus
                && ImporteTotal == 0 
                && FechaEntrega == DateTime.Today 
                && ProyectoEntrega == String.Empty                
                && CodFormaPago == String.Empty                
                && IdPedidoTipo == 0                
                && pedidoDeCompraIni.CosteTransporte == String.Empty                
                && pedidoDeCompraIni.EntregaParcial == String.Empty 
                && pedidoDeCompraIni.IdPedidoTipoEmbalaje == 0                
                && pedidoDeCompraIni.DireccionEntregaManual == String.Empty                
                && pedidoDeCompraIni.CodigoTrabajo == String.Empty                
                && pedidoDeCompraIni.FormaPagoDescripcionManual == String.Empty                
                && pedidoDeCompraIni.FechaVencimientoDescripcionManual == String.Empty                
                && pedidoDeCompraIni.Equipo == String.Empty                
                && Comentarios == String.Empty)
                {
                    return false;
                }
            }
            else {
                if (pedidoDeCompraIni.CodEmpresa == EmpresaCodigo
                    && (EmpresaDelegacion == null || pedidoDeCompraIni.CodDelegacion == EmpresaDelegacion.Codigo)
                    && pedidoDeCompraIni.CodProveedor == ProveedorCodigo
                    && pedidoDeCompraIni.Numero == PedidoNumero
                    && pedidoDeCompraIni.FechaPedido == PedidoFecha
                    && pedidoDeCompraIni.CodMoneda == MonedaPedido
                    && pedidoDeCompraIni.TipoCambio == TipoCambioValor
                    && pedidoDeCompraIni.TipoCambioFecha == TipoCambioFecha
                    && pedidoDeCompraIni.ImporteMonedaOrigen == ImporteTotal
                    && pedidoDeCompraIni.FechaEntrega == FechaEntrega
                    && pedidoDeCompraIni.CodProyecto == ProyectoEntrega
                    && pedidoDeCompraIni.CodFormaPago == CodFormaPago 
                    && pedidoDeCompraIni.IdPedidoTipo == IdPedidoTipo
                    && pedidoDeCompraIni.CosteTransporte == CosteTransporte 
                    && pedidoDeCompraIni.EntregaParcial == EntregaParcial 
                    && pedidoDeCompraIni.IdPedidoTipoEmbalaje == IdPedidoTipoEmbalaje 
                    && pedidoDeCompraIni.DireccionEntregaManual == DireccionEntregaManual 
                    && pedidoDeCompraIni.CodigoTrabajo == CodigoTrabajo 
                    && pedidoDeCompraIni.FormaPagoDescripcionManual == FormaPagoDescripcionManual 
                    && pedidoDeCompraIni.FechaVencimientoDescripcionManual == FechaVencimientoDescripcionManual
                    && pedidoDeCompraIni.Equipo == Equipo 
                    && pedidoDeCompraIni.Comentarios == Comentarios)
                { 
                    return false; 
                }
            }
            return true;
        }

        /// <summary>
        /// Restores currency and rate from a stored order. Setting a positive rate also clears any
        /// rate error.
        /// </summary>
        public void setMonedaYTipoCambioInicio(PedidoDeCompra pedidoDeCompra)
        {
            MonedaPedido = pedidoDeCompra.CodMoneda;
            TipoCambioValor = pedidoDeCompra.TipoCambio;
            TipoCambioFecha = pedidoDeCompra.TipoCambioFecha;
        }

        /// <summary>
        /// Restores only the rate and its quote date, keeping the currently chosen currency.
        /// </summary>
        public void setTipoCambioInicio(PedidoDeCompra pedidoDeCompra)
        {
            TipoCambioValor = pedidoDeCompra.TipoCambio;
            TipoCambioFecha = pedidoDeCompra.TipoCambioFecha;
        }
        #endregion
        #region Funciones publicas

        /// <summary>
        /// Copies a stored order into the screen and clears error markers first; a null order
        /// changes nothing. Assignments go through the setters, so their cascades run:
        /// ProyectoEntrega starts an address request and resets the storage type, and
        /// EsAlmacenDeProyecto then picks the final selection.
        /// </summary>
        public void objectToScreen(PedidoDeCompra pedidoDeCompra)
        {
            if (pedidoDeCompra != null)
            {
                clearErrors();

                EmpresaCodigo = pedidoDeCompra.CodEmpresa;
                // This name is overwritten below when the company object is loaded, which also
                // supplies the legal currency and delegation list.
                EmpresaNombre = pedidoDeCompra.DescrEmpresa;
                NroCorrelativo = pedidoDeCompra.NroCorrelativo;
                if (pedidoDeCompra.EmpresaObj != null)
                {
                    EmpresaNombre = pedidoDeCompra.EmpresaObj.Denominacion;
                    MonedaLegal = pedidoDeCompra.EmpresaObj.MonedaLegal;
                    MonedaLegalDesc = pedidoDeCompra.EmpresaObj.MonedaDesc;
                    EmpresaDelegaciones = pedidoDeCompra.EmpresaObj.Delegaciones;
                    if (!EmpresaDelegaciones.Contains(new Delegacion()))
                    {
                        EmpresaDelegaciones.Add(new Delegacion());
                    }
                    EmpresaDelegacion = pedidoDeCompra.EmpresaObj.getDelegacion(pedidoDeCompra.CodDelegacion);
                }
                ProveedorCodigo = pedidoDeCompra.CodProveedor;
                ProveedorNombre = pedidoDeCompra.DescrProveedor;
                // Without a supplier object, CIF, address and postal code keep whatever values
                // they held before this call.
                if (pedidoDeCompra.ProveedorObj != null)
                {
                    ProveedorCif = pedidoDeCompra.ProveedorObj.Dni;
                    ProveedorDireccion = pedidoDeCompra.ProveedorObj.Direccion;
                    ProveedorCPostal = pedidoDeCompra.ProveedorObj.CodPostal;
                }
                PedidoNumero = pedidoDeCompra.Numero;
                // Loading dates through the setters sets the changed flags whenever the stored
                // value differs from the current one, which turns on IDataErrorInfo validation for
                // them.
                PedidoFecha = pedidoDeCompra.FechaPedido;
                MonedaPedido = pedidoDeCompra.CodMoneda;
                TipoCambioValor = pedidoDeCompra.TipoCambio;
                TipoCambioFecha = pedidoDeCompra.TipoCambioFecha;
                ImporteTotal = pedidoDeCompra.ImporteMonedaOrigen;
                FechaEntrega = pedidoDeCompra.FechaEntrega;
                ProyectoEntrega = pedidoDeCompra.CodProyecto;
                EsAlmacenDeProyecto = pedidoDeCompra.EsAlmacenDeProyecto;
                // The stored address is shown now, but the request started by ProyectoEntrega
                // above assigns DireccionDeEntrega again when its answer arrives on the UI thread.
                DireccionDeEntrega = pedidoDeCompra.DireccionDeEntrega;
                Comentarios = pedidoDeCompra.Comentarios;
                this.CodFormaPago = pedidoDeCompra.CodFormaPago;
                this.IdPedidoTipo = pedidoDeCompra.IdPedidoTipo;
                this.DireccionEntregaManual = pedidoDeCompra.DireccionEntregaManual;
                this.CosteTransporte = pedidoDeCompra.CosteTransporte;
                this.IdPedidoTipoEmbalaje = pedidoDeCompra.IdPedidoTipoEmbalaje;
                this.EntregaParcial = pedidoDeCompra.EntregaParcial;
                this.CodigoTrabajo = pedidoDeCompra.CodigoTrabajo;
                this.Equipo = pedidoDeCompra.Equipo;
                this.FormaPagoDescripcionManual = pedidoDeCompra.FormaPagoDescripcionManual;
                this.FechaVencimientoDescripcionManual = pedidoDeCompra.FechaVencimientoDescripcionManual;
                this.FechaCreacion = pedidoDeCompra.FechaCreacion;
                this.UsuarioCreacion = pedidoDeCompra.UsuarioCreacion;
            }
        }

        /// <summary>
        /// Writes the screen values into the given order, overwriting the header fields. Null dates
        /// become the NullValueGenexus sentinel, a missing delegation becomes code 0, and the
        /// last-update user is taken from the current session.
        /// </summary>
        public void screenToObject(ref PedidoDeCompra pedidoDeCompra)
        {
            pedidoDeCompra.CodEmpresa = EmpresaCodigo;
            pedidoDeCompra.NroCorrelativo = NroCorrelativo;

            pedidoDeCompra.TipoDocumento = PedidoDeCompra.TIPO_DOC_PEDIDO;

            pedidoDeCompra.CodDelegacion = EmpresaDelegacion != null ? EmpresaDelegacion.Codigo : 0;
            pedidoDeCompra.CodProveedor = ProveedorCodigo;
            pedidoDeCompra.Numero = PedidoNumero;
            pedidoDeCompra.FechaPedido = (PedidoFecha != null ? PedidoFecha.Value : DateUtil.NullValueGenexus);
            pedidoDeCompra.CodMoneda = MonedaPedido;
            pedidoDeCompra.DescrMoneda = MonedaPedidoDesc;
            pedidoDeCompra.DescrMonedaBase = MonedaLegalDesc;
            pedidoDeCompra.TipoCambio = TipoCambioValor;
            pedidoDeCompra.TipoCambioFecha = TipoCambioFecha;
            pedidoDeCompra.ImporteMonedaOrigen = ImporteTotal;
            // Base-currency amount is the order amount times the rate, rounded to 2 decimals with
            // halves away from zero. Example: 123.45 × 1.1 = 135.795, stored as 135.80.
            pedidoDeCompra.ImporteMonedaBase = MathExt.Round(ImporteTotal * TipoCambioValor, 2, Zalvovex.Renrerix.Utils.MidpointRounding.AwayFromZero);
            pedidoDeCompra.FechaEntrega = (FechaEntrega != null ? FechaEntrega.Value : DateUtil.NullValueGenexus);
            pedidoDeCompra.CodProyecto = ProyectoEntrega;
            // The almacén flag is saved as true only when a project is set, whatever the selector
            // shows.
            pedidoDeCompra.EsAlmacenDeProyecto = (!String.IsNullOrWhiteSpace(ProyectoEntrega) && EsAlmacenDeProyecto);
            pedidoDeCompra.UsuarionUltimaActualizacion = UserInfo.CurrentUser.Codigo;
            pedidoDeCompra.Comentarios = Comentarios;
            pedidoDeCompra.CodFormaPago = CodFormaPago;
            pedidoDeCompra.IdPedidoTipo = IdPedidoTipo;
            pedidoDeCompra.DireccionEntregaManual = DireccionEntregaManual;
            pedidoDeCompra.CosteTransporte = CosteTransporte; 
            pedidoDeCompra.IdPedidoTipoEmbalaje = IdPedidoTipoEmbalaje; 
            pedidoDeCompra.EntregaParcial = EntregaParcial;
            pedidoDeCompra.CodigoTrabajo = CodigoTrabajo;
            pedidoDeCompra.Equipo = Equipo;
            pedidoDeCompra.FormaPagoDescripcionManual = FormaPagoDescripcionManual;
            pedidoDeCompra.FechaVencimientoDescripcionManual = FechaVencimientoDescripcionManual;
            pedidoDeCompra.FechaCreacion = FechaCreacion;
            pedidoDeCompra.UsuarioCreacion = UsuarioCreacion;
        }

        /// <summary>
        /// Returns the first date error, with the order date checked before the delivery date, or
        /// null when both are fine.
        /// </summary>
        public string Error
        {
            get { return ValidatePedidoFecha() ?? ValidateFechaEntrega(); }
        }

        /// <summary>
        /// Only the two date properties are validated by binding; every other column reports no
        /// error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "PedidoFecha":
                        return ValidatePedidoFecha();
                    case ("FechaEntrega"):
                        return ValidateFechaEntrega();
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Reports "required" for a null date or the sentinel, but only after the date has been
        /// changed through its setter, so a fresh screen shows no error.
        /// </summary>
        private string ValidatePedidoFecha()
        {
            if (pedidoFechaChanged)
            {
                if (!PedidoFecha.HasValue)
                {
                    return ERROR_REQUIRED;
                }

                if (PedidoFecha.Value == DateUtil.NullValueGenexus)
                {
                    return ERROR_REQUIRED;
                }
            }
            return null;
        }

        /// <summary>
        /// Same rule as ValidatePedidoFecha, applied to the delivery date and its own changed flag.
        /// </summary>
        private string ValidateFechaEntrega()
        {
            if (fechaEntregaChanged)
            {
                if (!FechaEntrega.HasValue)
                {
                    return ERROR_REQUIRED;
                }

                if (FechaEntrega.Value == DateUtil.NullValueGenexus)
                {
                    return ERROR_REQUIRED;
                }
            }
            return null;
        }

        #endregion
    }
}
