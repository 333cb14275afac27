/*
 * Holds the edit-screen state for the header of a purchase invoice as bindable properties with
 * change notification, covering company, supplier, number, date, payment method, amounts,
 * currencies, exchange rate and approval data. objectToScreen copies a FacturaDeCompra into these
 * properties and screenToObject copies them back. Exchange rates, the current user's roles, and
 * locking or unlocking the invoice are requested asynchronously through BrickControlService. Every
 * callback moves onto the UI thread before it touches state. The approval part turns saved
 * FacturaDeCompraAprobacion records into AprobacionTransaccionCompraTipoRangoRol grid rows and
 * back, and MensajeAprobacion rebuilds its text and panel visibility each time it is read. The
 * invoice type, the grid manager and the signature configuration must be set before the methods
 * that read them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Infragistics.Controls.Editors;
using Infragistics.Controls.Grids;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using WCFBrickControlServices;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core;
using Utility;
using Zalvovex.Renrerix.Utils;
using MidpointRounding = Zalvovex.Renrerix.Utils.MidpointRounding;
using Zalvovex.Renrerix.Utils.Enums;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
using Infragistics.Controls.Interactions;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Auxiliares;
using System.Text.RegularExpressions;

using IDataErrorInfo = System.ComponentModel.IDataErrorInfo;
namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.FacturasCompra
{
    public class FacturasCompraEditCabViewModel : ViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// Holds the handler passed to the latest getTipoDeCambio call. The callback invokes it
        /// with the TipoCambio as sender on success, or with an Exception as sender on failure, and
        /// always with null event args. Each call overwrites it, so a late response reaches
        /// whichever handler was registered last.
        /// </summary>
        private EventHandler<EventArgs> OnGetTipoDeCambio;
        /// <summary>
        /// getAprobaciones uses this pattern to accept the text extracted between brackets in a
        /// grid row's signature information as the signer's mail. Text that does not match is
        /// stored as null.
        /// </summary>
        public const string EMAIL_PATTERN = @"^(([^<>()[\]\\.,;:\s@\""]+(\.[^<>()[\]\\.,;:\s@\""]+)*)|(\"".+\""))@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\])|(([a-zA-Z\-0-9]+\.)+[a-zA-Z]{2,}))$";
        #region EVENTS

        /// <summary>
        /// loadFirmas raises this with null sender and args after the signature grid has been given
        /// its source and refreshed.
        /// </summary>
        public event EventHandler OnSetDataSource;

        #endregion

        #region MAIN PROPERTIES

        /// <summary>
        /// Reading MensajeAprobacion sets this as a side effect, and it raises no change
        /// notification. A view must therefore read it after the message to get the matching value.
        /// </summary>
        public bool isRojoMensajeAprobacion { get; set; }
        /// <summary>
        /// A public field, not a property. habilitarEdicion, getTipoDeCambio and
        /// existenCambiosEnCabezal overwrite it. It decides whether ImporteLegal raises change
        /// notifications and which approval message is built.
        /// </summary>
        public bool isNuevaFactura;
        /// <summary>
        /// Backing field for TrabajadorNombre. setTrabajadorRecibeÌnfo writes it directly, which
        /// skips the TrabajadorNombre notification.
        /// </summary>
        public string trabajadorNombre;
        /// <summary>
        /// Invoice type code set through setTipoFactura. The values "O" and "AO" change which
        /// fields habilitarEdicion unlocks, and "AO" adds an empty Delegacion to the branch list.
        /// </summary>
        private string tipoFactura;
        /// <summary>
        /// Limits of the applied approval value range. This class reads them only to print the
        /// range in MensajeAprobacion.
        /// </summary>
        public decimal rangoDesde, rangoHasta;
        /// <summary>
        /// Value placed in each ErrorType* property, together with its message, whenever a field is
        /// flagged as invalid.
        /// </summary>
        string ERROR_TYPE = "Error";
        /// <summary>
        /// The translated texts below are instance field initializers, so each instance translates
        /// them once, at construction, with whatever language Translator holds at that moment.
        /// </summary>
        string ERROR_REQUIRED = Translator.Translate("Campo Obligatorio");
        string ERROR_TIPO_CAMBIO = Translator.Translate("No existe un tipo de cambio válido para la moneda legal de la empresa, moneda de la factura y fecha ingresadas.");
        string MENSAJE_APROBACION_NUEVA = Translator.Translate("Para poder iniciar el proceso de aprobación de la Factura antes se debe guardar.");
        string MENSAJE_APROBACION_SINTIPOCOMPRA = Translator.Translate("Para poder iniciar el proceso de aprobación de la Factura debe tener un Tipo asociado.");
        string MENSAJE_APROBACION_NOTIENEROLCONFIGURADO = Translator.Translate("El rango de valores aplicado no tiene ningún Rol configurado para la aprobación.");
        string MENSAJE_APROBACION_NOEXISTECONFIGURACIONFIRMASAPROBACION = Translator.Translate("Factura NO necesita aprobación, no hay regla configurada para su Tipo e Importe Total (Moneda Base)");
        string MENSAJE_APROBACION_TIPOCAMBIO_NOVALIDO = Translator.Translate("Para aprobar la Factura debe configurar un Tipo de Cambio válido entre la Moneda de la Empresa y la Moneda de la Factura.");
        /// <summary>
        /// Public so the view can compare EstadoAprobacion against them. MensajeAprobacion assigns
        /// ESTADO_PENDIENTE and ESTADO_NOREQUIEREAPROBACION, and no code in this class assigns
        /// ESTADO_APROBADA.
        /// </summary>
        public string ESTADO_APROBADA = Translator.Translate("Aprobada");
        public string ESTADO_PENDIENTE = Translator.Translate("Pendiente de aprobar");
        public string ESTADO_NOREQUIEREAPROBACION = Translator.Translate("No requiere aprobación");

        #endregion

        /// <summary>
        /// All three start collapsed. MensajeAprobacion collapses RangoVisible and GridVisible on
        /// every read and then opens at most one of them.
        /// </summary>
        private Visibility estadoAprobacionVisible = Visibility.Collapsed;
        private Visibility rangoVisible = Visibility.Collapsed;
        private Visibility gridVisible = Visibility.Collapsed;

        /// <summary>
        /// Constructor
        /// </summary>
        public FacturasCompraEditCabViewModel()
        {
            // The constructor writes backing fields directly, so no change notifications fire.
            // facturaFechaChanged also stays false, which keeps the date from being reported as
            // missing until it is set through the property. These values are the baseline that
            // existenCambiosEnCabezal compares a new invoice against.
            empresaCodigo = string.Empty;
            empresaCodigoEnabled = true;
            empresaNombre = string.Empty;
            empresaColor = new SolidColorBrush(Colors.White);
            colorError = new SolidColorBrush(Colors.White);
            empresaDelegaciones = null;
            empresaDelegacion = null;
            empresaDelegacionEnabled = true;
            proveedorCodigo = 0;
            proveedorCodigoEnabled = true;
            proveedorNombre = string.Empty;
            proveedorCif = string.Empty;
            proveedorDireccion = string.Empty;
            proveedorCPostal = 0;
            facturaNumero = string.Empty;
            facturaNumeroEnabled = true;
            errorTypeNroFactura = string.Empty;
            errorNroFactura = string.Empty;
            // Today's date with Kind set to Utc. DateTime equality ignores Kind, so the comparison
            // with DateTime.Today in existenCambiosEnCabezal still matches on the same day.
            facturaFecha = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Utc);
            facturaFechaEnabled = true;
            errorTypeFecha = string.Empty;
            errorFecha = string.Empty;
            formaPagoCodigo = string.Empty;
            formaPagoNombre = string.Empty;
            formaDePagoEnabled = true;
            importeTotal = 0;
            errorTypeImporte = string.Empty;
            errorImporte = string.Empty;
            importeLegal = 0;
            monedaFactura = string.Empty;
            monedaFacturaDesc = string.Empty;
            monedaLegal = string.Empty;
            monedaLegalDesc = string.Empty;
            monedaFacturaEnabled = true;
            tipoCambioValor = 0m;
            errorTypeTipoCambio = string.Empty;
            errorTipoCambio = string.Empty;
            // DateUtil.NullValueGenexus marks an empty date here and for the accounting and lock
            // dates. objectToScreen treats any lock date other than this value as a locked
            // invoice.
            tipoCambioFecha = DateUtil.NullValueGenexus;
            compraTipoDesc = string.Empty;
            mensajeAprobacion = string.Empty;
            fechaContabilizacion = DateUtil.NullValueGenexus;
            FechaBloqueo = DateUtil.NullValueGenexus;
            aprobaciones = null;
        }

        /// <summary>
        /// Must be called before habilitarEdicion, setEmpresaInfo, objectToScreen and
        /// screenToObject, because all of them read the stored type.
        /// </summary>
        public void setTipoFactura(string tipoFactura)
        {
            this.tipoFactura = tipoFactura;
        }

        private string empresaCodigo;
        public string EmpresaCodigo
        {
            get { return empresaCodigo; }
            set
            {
                empresaCodigo = value;
                OnPropertyChanged("EmpresaCodigo");
            }
        }

        private bool empresaCodigoEnabled;
        public bool EmpresaCodigoEnabled
        {
            get { return empresaCodigoEnabled; }
            set
            {
                empresaCodigoEnabled = value;
                OnPropertyChanged("EmpresaCodigoEnabled");
            }
        }

        private string empresaNombre;
        public string EmpresaNombre
        {
            get { return empresaNombre; }
            set
            {
                empresaNombre = value;
                OnPropertyChanged("EmpresaNombre");
            }
        }

        private SolidColorBrush empresaColor;
        public SolidColorBrush EmpresaColor
        {
            get { return empresaColor; }
            set
            {
                empresaColor = value;
                OnPropertyChanged("EmpresaColor");
            }
        }

        private SolidColorBrush colorError;
        public SolidColorBrush ColorError
        {
            get { return colorError; }
            set
            {
                colorError = value;
                OnPropertyChanged("ColorError");
            }
        }

        /// <summary>
        /// Branch list for the selected company. setEmpresaInfo and objectToScreen may append an
        /// empty Delegacion to it for "AO" invoices.
        /// </summary>
        private BusinessContainer<Delegacion> empresaDelegaciones = null;
        public BusinessContainer<Delegacion> EmpresaDelegaciones {
            get { return empresaDelegaciones; }
            set { 
                empresaDelegaciones = value;
                OnPropertyChanged("EmpresaDelegaciones");
            }
        }

        private Delegacion empresaDelegacion = null;
        public Delegacion EmpresaDelegacion {
            get { return empresaDelegacion; }
            set { 
                empresaDelegacion = value;
                OnPropertyChanged("EmpresaDelegacion");
            }
        }

        private bool empresaDelegacionEnabled;
        public bool EmpresaDelegacionEnabled
        {
            get { return empresaDelegacionEnabled; }
            set
            {
                empresaDelegacionEnabled = value;
                OnPropertyChanged("EmpresaDelegacionEnabled");
            }
        }

        private int proveedorCodigo;
        public int ProveedorCodigo
        {
            get { return proveedorCodigo; }
            set
            {
                proveedorCodigo = value;
                OnPropertyChanged("ProveedorCodigo");
            }
        }

        private bool proveedorCodigoEnabled;
        public bool ProveedorCodigoEnabled
        {
            get { return proveedorCodigoEnabled; }
            set
            {
                proveedorCodigoEnabled = value;
                OnPropertyChanged("ProveedorCodigoEnabled");
            }
        }

        private string proveedorNombre;
        public string ProveedorNombre
        {
            get { return proveedorNombre; }
            set
            {
                proveedorNombre = value;
                OnPropertyChanged("ProveedorNombre");
            }
        }

        private string proveedorCif;
        public string ProveedorCif
        {
            get { return proveedorCif; }
            set
            {
                proveedorCif = value;
                OnPropertyChanged("ProveedorCif");
            }
        }

        private string proveedorDireccion;
        public string ProveedorDireccion
        {
            get { return proveedorDireccion; }
            set
            {
                proveedorDireccion = value;
                OnPropertyChanged("ProveedorDireccion");
            }
        }

        private long proveedorCPostal;
        public long ProveedorCPostal
        {
            get { return proveedorCPostal; }
            set
            {
                proveedorCPostal = value;
                OnPropertyChanged("ProveedorCPostal");
            }
        }

        private string facturaNumero;
        public string FacturaNumero
        {
            get { return facturaNumero; }
            set
            {
                facturaNumero = value;
                OnPropertyChanged("FacturaNumero");
                // A non-blank number clears the required-field error. A blank number does not
                // raise that error by itself; only isValidFacturaDeCompraCab does.
                if (!string.IsNullOrWhiteSpace(facturaNumero))
                {
                    ErrorTypeNroFactura = string.Empty;
                    ErrorNroFactura = string.Empty;
                }
            }
        }

        private bool facturaNumeroEnabled;
        public bool FacturaNumeroEnabled
        {
            get { return facturaNumeroEnabled; }
            set
            {
                facturaNumeroEnabled = value;
                OnPropertyChanged("FacturaNumeroEnabled");
            }
        }

        private string errorTypeNroFactura;
        public string ErrorTypeNroFactura
        {
            get { return errorTypeNroFactura; }
            set
            {
                errorTypeNroFactura = value;
                OnPropertyChanged("ErrorTypeNroFactura");
            }
        }

        private string errorNroFactura;
        public string ErrorNroFactura
        {
            get { return errorNroFactura; }
            set
            {
                errorNroFactura = value;
                OnPropertyChanged("ErrorNroFactura");
            }
        }

        /// <summary>
        /// Turns true on the first assignment through FacturaFecha, and no code here sets it back
        /// to false. ValidateFacturaFecha therefore only reports errors after the view or
        /// objectToScreen has touched the date.
        /// </summary>
        private bool facturaFechaChanged = false;
        private DateTime? facturaFecha;
        public DateTime? FacturaFecha
        {
            get { return facturaFecha; }
            set
            {
                // Assigning the same non-null date does nothing. Null is always stored and
                // announced again, so clearing the field keeps triggering validation.
                if(facturaFecha != value || !value.HasValue)
                {
                    facturaFecha = value;
                    facturaFechaChanged = true;
                    OnPropertyChanged("FacturaFecha");
                }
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
            }
        }

        private string errorTypeFecha;
        public string ErrorTypeFecha
        {
            get { return errorTypeFecha; }
            set
            {
                errorTypeFecha = value;
                OnPropertyChanged("ErrorTypeFecha");
            }
        }

        private string errorFecha;
        public string ErrorFecha
        {
            get { return errorFecha; }
            set
            {
                errorFecha = value;
                OnPropertyChanged("ErrorFecha");
            }
        }

        private string formaPagoCodigo;
        public string FormaPagoCodigo
        {
            get { return formaPagoCodigo; }
            set
            {
                formaPagoCodigo = value;
                OnPropertyChanged("FormaPagoCodigo");
            }
        }

        private string formaPagoNombre;
        public string FormaPagoNombre
        {
            get { return formaPagoNombre; }
            set
            {
                formaPagoNombre = value;
                OnPropertyChanged("FormaPagoNombre");
            }
        }

        private bool formaDePagoEnabled;
        public bool FormaDePagoEnabled
        {
            get { return formaDePagoEnabled; }
            set
            {
                formaDePagoEnabled = value;
                OnPropertyChanged("FormaDePagoEnabled");
            }
        }

        private decimal importeTotal;
        public decimal ImporteTotal
        {
            get { return importeTotal; }
            set
            {
                importeTotal = value;
                OnPropertyChanged ("ImporteTotal");
                // Every change of the total recalculates ImporteLegal with the current rate,
                // rounded to two decimals. For example, a total of 200 at a rate of 1.5 gives
                // 300.00, and with a rate of 0 the legal amount becomes 0.
                ImporteLegal = MathExt.Round(ImporteTotal * TipoCambioValor, 2, MidpointRounding.AwayFromZero);

                // Only a non-zero amount clears the error. Setting 0 leaves any existing error in
                // place without adding a new one.
                if (importeTotal != 0)
                {
                    ErrorTypeImporte = string.Empty;
                    ErrorImporte = string.Empty;
                }
            }
        }

        private string errorTypeImporte;
        public string ErrorTypeImporte
        {
            get { return errorTypeImporte; }
            set
            {
                errorTypeImporte = value;
                OnPropertyChanged("ErrorTypeImporte");
            }
        }

        private string errorImporte;
        public string ErrorImporte
        {
            get { return errorImporte; }
            set
            {
                errorImporte = value;
                OnPropertyChanged("ErrorImporte");
            }
        }

        private decimal importeLegal;
        public decimal ImporteLegal
        {
            get { return importeLegal; }
            set
            {
                importeLegal = value;
                // For a new invoice the value changes without notification, so bindings to
                // ImporteLegal are not told. Getters and screenToObject still see the new value.
                if (!isNuevaFactura)
                {
                    OnPropertyChanged("ImporteLegal");
                }
            }
        }

        private string monedaFactura;
        public string MonedaFactura
        {
            get { return monedaFactura; }
            set
            {
                monedaFactura = value;
                OnPropertyChanged("MonedaFactura");
            }
        }

        private string monedaFacturaDesc;
        public string MonedaFacturaDesc
        {
            get { return monedaFacturaDesc; }
            set
            {
                monedaFacturaDesc = value;
                OnPropertyChanged("MonedaFacturaDesc");
            }
        }

        private string monedaLegal;
        public string MonedaLegal
        {
            get { return monedaLegal; }
            set
            {
                monedaLegal = value;
                OnPropertyChanged("MonedaLegal");
            }
        }

        private string monedaLegalDesc;
        public string MonedaLegalDesc
        {
            get { return monedaLegalDesc; }
            set
            {
                monedaLegalDesc = value;
                OnPropertyChanged("MonedaLegalDesc");
            }
        }

        private bool monedaFacturaEnabled;
        public bool MonedaFacturaEnabled
        {
            get { return monedaFacturaEnabled; }
            set
            {
                monedaFacturaEnabled = value;
                OnPropertyChanged("MonedaFacturaEnabled");
            }
        }

        private bool facturaTipoEnabled;
        public bool FacturaTipoEnabled
        {
            get { return facturaTipoEnabled; }
            set
            {
                facturaTipoEnabled = value;
                OnPropertyChanged("FacturaTipoEnabled");
            }
        }

        private decimal tipoCambioValor;
        public decimal TipoCambioValor
        {
            get { return tipoCambioValor; }
            set {
                // Changing the rate does not recompute ImporteLegal. setTipoCambioInicio,
                // setTipoCambioPromedio and the exchange-rate callback each recompute it after
                // they set the rate.
                tipoCambioValor = value;
                OnPropertyChanged("TipoCambioValor");
                // Only a positive rate clears the rate error; zero or a negative rate leaves it as
                // it is.
                if(tipoCambioValor > 0)
                {
                    ErrorTypeTipoCambio = string.Empty;
                    ErrorTipoCambio = string.Empty;
                }
                // Announcing MensajeAprobacion makes bindings read the getter again, which
                // rebuilds the approval text for the new rate.
                OnPropertyChanged("MensajeAprobacion");               
            }
        }

        private bool tipoCambioEnabled;
        public bool TipoCambioEnabled
        {
            get { return tipoCambioEnabled; }
            set
            {
                tipoCambioEnabled = value;
                OnPropertyChanged("TipoCambioEnabled");
            }
        }

        private string errorTypeTipoCambio;
        public string ErrorTypeTipoCambio
        {
            get { return errorTypeTipoCambio; }
            set
            {
                errorTypeTipoCambio = value;
                OnPropertyChanged("ErrorTypeTipoCambio");
            }
        }

        private string errorTipoCambio;
        public string ErrorTipoCambio
        {
            get { return errorTipoCambio; }
            set
            {
                errorTipoCambio = value;
                OnPropertyChanged("ErrorTipoCambio");
            }
        }

        private DateTime tipoCambioFecha;
        public DateTime TipoCambioFecha
        {
            get { return tipoCambioFecha; }
            set
            {
                tipoCambioFecha = value;
                OnPropertyChanged("TipoCambioFecha");
            }
        }

        private int idCompraTipo;
        public int IdCompraTipo
        {
            get { return idCompraTipo; }
            set
            {
                idCompraTipo = value;
                OnPropertyChanged("IdCompraTipo");
                // The type decides most branches of MensajeAprobacion, so the message is announced
                // again as well.
                OnPropertyChanged("MensajeAprobacion");
            }
        }

        private int trabajadorRecibe;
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

        private string referencia1;
        public string Referencia1
        {
            get { return referencia1; }
            set
            {
                referencia1 = value;
                OnPropertyChanged("Referencia1");
            }
        }

        private string referencia2;
        public string Referencia2
        {
            get { return referencia2; }
            set
            {
                referencia2 = value;
                OnPropertyChanged("Referencia2");
            }
        }

        private string bultos;
        public string Bultos
        {
            get { return bultos; }
            set
            {
                bultos = value;
                OnPropertyChanged("Bultos");
            }
        }

        private string comentarios;
        public string Comentarios
        {
            get { return comentarios; }
            set
            {
                comentarios = value;
                OnPropertyChanged("Comentarios");
            }
        }

        private DateTime fechaCreacion;
        public DateTime FechaCreacion
        {
            get { return fechaCreacion; }
            set
            {
                fechaCreacion = value;
                OnPropertyChanged("FechaCreacion");
            }
        }

        private string usuarioCreacion;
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
        /// Type description used in the approval message. It is a public field set by
        /// setCompraTipoInfo.
        /// </summary>
        public string compraTipoDesc;
        public void setCompraTipoInfo(CompraTipo compraTipo)
        {
            // The description is written before IdCompraTipo because that setter announces
            // MensajeAprobacion, and the rebuilt message must already see the new description. A
            // null type resets both to empty and 0, which the approval message treats as no type.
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

        public void setTrabajadorRecibeÌnfo(TrabajadorBCtl trabajador)
        {
            // A null worker resets the name and number to empty and 0. The name goes to the field,
            // so only TrabajadorRecibe raises a change notification.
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

        #region Aprobación
        /// <summary>
        /// Caches the last text built by the getter. The setter is empty, so bindings cannot change
        /// the message.
        /// </summary>
        private string mensajeAprobacion;
        public string MensajeAprobacion {
            get
            {
                // Numbers are formatted with "N2" in a culture created from the current thread
                // culture's name. For example, 1234.5 becomes "1,234.50" under en-US.
                System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo(System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                // Every read starts from a clean state: empty message, not red, range and grid
                // hidden, and no status. The reset setters raise their own notifications.
                mensajeAprobacion = string.Empty;
                isRojoMensajeAprobacion = false;
                RangoVisible = Visibility.Collapsed;
                GridVisible = Visibility.Collapsed;
                EstadoAprobacion = string.Empty;
                // A new invoice always gets the save-first message followed by a blank line. If it
                // has no type as well, the missing-type text is appended, so a blank new invoice
                // shows both messages in red.
                if(this.isNuevaFactura)
                {
                    mensajeAprobacion = MENSAJE_APROBACION_NUEVA + Environment.NewLine + Environment.NewLine;
                    isRojoMensajeAprobacion = true;
                }
                // Without a type, the remaining checks are skipped for new and saved invoices
                // alike.
                if (IdCompraTipo == 0)
                {
                    mensajeAprobacion = mensajeAprobacion + MENSAJE_APROBACION_SINTIPOCOMPRA + Environment.NewLine;
                    isRojoMensajeAprobacion = true;
                }
                else if(!isNuevaFactura)
                {                    
                    // For a saved invoice that has a type, a zero rate replaces the whole text
                    // with the invalid-rate message and no further branch runs.
                    if (TipoCambioValor == 0)
                    {
                        mensajeAprobacion = MENSAJE_APROBACION_TIPOCAMBIO_NOVALIDO + Environment.NewLine + Environment.NewLine;
                        isRojoMensajeAprobacion = true;
                    }
                    else if (!ExistenconfiguracionFirmasAprobacion)
                    {
                        // No approval rule exists for this type and amount. The status says no
                        // approval is required, and the text lists the type with its code, the
                        // base-currency total and the original-currency total.
                        EstadoAprobacion = ESTADO_NOREQUIEREAPROBACION;
                        mensajeAprobacion = mensajeAprobacion + (string.IsNullOrEmpty(mensajeAprobacion) ? string.Empty : Environment.NewLine) +
                        MENSAJE_APROBACION_NOEXISTECONFIGURACIONFIRMASAPROBACION + Environment.NewLine +
                        (IdCompraTipo != 0 ? "Tipo: " + compraTipoDesc + " [" + IdCompraTipo + "]" : string.Empty) + " | " +
                        "Total Moneda Base:" + ImporteLegal.ToString("N2", culture) + " " + MonedaLegal + " / Total Moneda Origen: " + ImporteTotal.ToString("N2", culture) + " " + MonedaFactura;
                    }
                    else if (IdCompraTipo != 0)
                    {
                        // A rule exists but no roles are associated with the applied range. The
                        // invoice stays pending, the text shows the range limits, and only the
                        // range panel becomes visible.
                        if (!ExistenRolesAsociados)
                        {
                            EstadoAprobacion = ESTADO_PENDIENTE;
                            mensajeAprobacion = mensajeAprobacion + (string.IsNullOrEmpty(mensajeAprobacion) ? string.Empty : Environment.NewLine) +
                            (IdCompraTipo != 0 ? "Tipo: " + compraTipoDesc + " [" + IdCompraTipo + "]" : string.Empty) + Environment.NewLine +
                            "Total Moneda Base: " + ImporteLegal.ToString("N2", culture) + " " + MonedaLegal + " | " +
                            "Rango de valores aplicado: " + "Desde " + rangoDesde.ToString("N2", culture) + " --> Hasta " + rangoHasta.ToString("N2", culture) + Environment.NewLine +
                            Environment.NewLine;
                            isRojoMensajeAprobacion = false;
                            RangoVisible = Visibility.Visible;
                        }
                        else
                        {   
                            // Roles are configured. The text adds the range in the legal currency
                            // and the original total, and the grid becomes visible. This branch
                            // calls obtenerRolesDeUsuario, so each read of the property here sends
                            // a new role request whose callback reloads the signature grid.
                            mensajeAprobacion = mensajeAprobacion + (string.IsNullOrEmpty(mensajeAprobacion) ? string.Empty : mensajeAprobacion) +
                            (IdCompraTipo != 0 ? "Tipo: " + compraTipoDesc + " [" + IdCompraTipo + "]" : string.Empty) + Environment.NewLine +
                            "Total Moneda Base: " + ImporteLegal.ToString("N2", culture) + " " + MonedaLegal + " | " +
                            "Rango de valores aplicado: " + "Desde " + rangoDesde.ToString("N2", culture) + " " + MonedaLegal + " --> Hasta " + rangoHasta.ToString("N2", culture) + " " + MonedaLegal + Environment.NewLine +
                            "Total Moneda Origen: " + ImporteTotal.ToString("N2", culture) + " " + MonedaFactura;
                            isRojoMensajeAprobacion = false;
                            this.obtenerRolesDeUsuario();
                            GridVisible = Visibility.Visible;
                        }
                    }
                }

                // Callers that then read isRojoMensajeAprobacion, EstadoAprobacion, RangoVisible
                // or GridVisible get the values this read has just set.
                return mensajeAprobacion;
            }
            set 
            {
            }
        }

        public Visibility EstadoAprobacionVisible
        {
            get { return estadoAprobacionVisible; }
            set
            {
                estadoAprobacionVisible = value;
                OnPropertyChanged("EstadoAprobacionVisible");
            }
        }

        private string estadoAprobacion;
        public string EstadoAprobacion {
            get { return estadoAprobacion; }
            set
            {
                estadoAprobacion = value;
                OnPropertyChanged("EstadoAprobacion");
            }
        }

        private bool existenRolesAsociados;
        public bool ExistenRolesAsociados
        {
            get { return existenRolesAsociados; }
            set
            {
                existenRolesAsociados = value;
                OnPropertyChanged("ExistenRolesAsociados");
                // Announces MensajeAprobacion so the text and panels follow the new role state.
                // ExistenconfiguracionFirmasAprobacion does not announce it, so a change there
                // only shows once one of the announcing properties changes.
                OnPropertyChanged("MensajeAprobacion");
            }
        }

        private bool existenconfiguracionFirmasAprobacion;
        public bool ExistenconfiguracionFirmasAprobacion
        {
            get { return existenconfiguracionFirmasAprobacion; }
            set
            {
                existenconfiguracionFirmasAprobacion = value;
                OnPropertyChanged("ExistenconfiguracionFirmasAprobacion");
            }
        }

        private bool cambiadoMontoTotal = false;
        public bool CambiadoMontoTotal
        {
            get { return cambiadoMontoTotal; }
            set {
                cambiadoMontoTotal = value;
                OnPropertyChanged("CambiadoMontoTotal");
            }
        }

        public Visibility RangoVisible
        {
            get { return rangoVisible; }
            set
            {
                rangoVisible = value;
                OnPropertyChanged("RangoVisible");
            }
        }

        public Visibility GridVisible
        {
            get { return gridVisible; }
            set
            {
                gridVisible = value;
                OnPropertyChanged("GridVisible");
            }
        }

        /// <summary>
        /// Fixed translated text for the view. The setter ignores assignments.
        /// </summary>
        public string MensajeNoRolConfigurado
        {
            get{ return MENSAJE_APROBACION_NOTIENEROLCONFIGURADO; }
            set{ }
        }

        /// <summary>
        /// Saved approvals of the loaded invoice. objectToScreen fills it, getAprobaciones replaces
        /// it with what it rebuilt from the grid, and setAprobaciones turns it back into grid rows.
        /// </summary>
        private BusinessContainer<FacturaDeCompraAprobacion> aprobaciones = null;
        public BusinessContainer<FacturaDeCompraAprobacion> Aprobaciones
        {
            get { return aprobaciones; }
            set
            {
                aprobaciones = value;
                OnPropertyChanged("Aprobaciones");
            }
        }
        #endregion

        private DateTime fechaContabilizacion;
        public DateTime FechaContabilizacion
        {
            get { return fechaContabilizacion; }
            set { 
                fechaContabilizacion = value;
                OnPropertyChanged("FechaContabilizacion");
            }
        }

        private Visibility esVisibleFechaContabilizacion;
        public Visibility EsVisibleFechaContabilizacion
        {
            get { return esVisibleFechaContabilizacion; }
            set
            {
                esVisibleFechaContabilizacion = value;
                OnPropertyChanged("EsVisibleFechaContabilizacion");

            }
        }

        #region ESTADO INFORMACIÓN PROYECTO
        private string obraCodigoEditable;
        public string ObraCodigoEditable
        {
            get { return obraCodigoEditable; }
            set { 
                obraCodigoEditable = value;
                OnPropertyChanged("ObraCodigoEditable");
            }
        }

        private string obraTipoNombre;
        public string ObraTipoNombre 
        {
            get { return obraTipoNombre; }
            set { 
                obraTipoNombre = value;
                OnPropertyChanged("ObraTipoNombre");
            }
        }

        private string numeroLote;
        public string NumeroLote
        {
            get { return numeroLote; }
            set { 
                numeroLote = value;
                OnPropertyChanged("NumeroLote");
            }
        }
        
        private Visibility esVisibleInformacionProyectoCabecera;
        public Visibility EsVisibleInformacionProyectoCabecera 
        {
            get { return esVisibleInformacionProyectoCabecera; }
            set {
                esVisibleInformacionProyectoCabecera = value;
                OnPropertyChanged("EsVisibleInformacionProyectoCabecera");
            }
        }
	#endregion

        #region BLOQUEAR Y DESBLOQUEAR FACTURA DE COMPRA
        private bool estaHabilitadoBloqueo;
        public bool EstaHabilitadoBloqueo
        {
            get { return estaHabilitadoBloqueo; }
            set {
                estaHabilitadoBloqueo = value;
                OnPropertyChanged("EstaHabilitadoBloqueo");
            }
        }

        private DateTime fechaBloqueo;
        public DateTime FechaBloqueo {
            get { return fechaBloqueo; }
            set { 
                fechaBloqueo = value;
                OnPropertyChanged("FechaBloqueo");
            }
        }

        /// <summary>
        /// Set from FechaBloqueo in objectToScreen, and by the lock and unlock callbacks after a
        /// successful service call.
        /// </summary>
        private bool facturaEstaBloqueada;
        public bool FacturaEstaBloqueada
        {
            get { return facturaEstaBloqueada; }
            set {
                facturaEstaBloqueada = value;
                OnPropertyChanged("FacturaEstaBloqueada");
            }
        }

        /// <summary>
        /// objectToScreen sets this to true once an invoice has been copied in. No code here resets
        /// it.
        /// </summary>
        private bool facturaCargada;
        public bool FacturaCargada
        {
            get { return facturaCargada; }
            set {
                facturaCargada = value;
                OnPropertyChanged("FacturaCargada");
            }
        }

        #endregion

        #region NEGOCIO

        /// <summary>
        /// Starts the request only when the chosen currency, the company's legal currency and the
        /// invoice date are all present. Otherwise it returns false, and the handler is not called.
        /// The handler and the new-invoice flag are stored before the call so the callback can use
        /// them.
        /// </summary>
        public bool getTipoDeCambio(bool isNuevaFactura, string monedaSeleccionada, string monedaOriginal, EventHandler<EventArgs> OnGetTipoDeCambio)
        {
            if (!string.IsNullOrWhiteSpace(monedaSeleccionada) && !string.IsNullOrWhiteSpace(MonedaLegal) && this.FacturaFecha != DateUtil.NullValueGenexus)
            {
                this.isNuevaFactura = isNuevaFactura;
                this.OnGetTipoDeCambio = OnGetTipoDeCambio;
 
				// Arguments go in this order: selected currency, legal currency, invoice date. The
				// result arrives in getTipoDeCambioCallback.
				BrickControlService.Begin("GetTipoDeCambio", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(getTipoDeCambioCallback), null, monedaSeleccionada, MonedaLegal, FacturaFecha);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs its work through UiThread.BeginInvoke because it changes bound properties.
        /// </summary>
        private void getTipoDeCambioCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // A return value that is not a TipoCambio ends in the generic translated
                        // error below.
                        TipoCambio tipoCambio = clientEventArgs.ReturnValue as TipoCambio;

                        if (tipoCambio != null)
                        {
                            // The rate and quotation date are stored and the legal amount
                            // recomputed even when the rate is zero. For example, rate 0 sets
                            // ImporteLegal to 0 before the error is raised.
                            TipoCambioValor=tipoCambio.Valor;
                            TipoCambioFecha=tipoCambio.FechaCotizacion;
                            ImporteLegal = MathExt.Round(ImporteTotal * TipoCambioValor, 2, MidpointRounding.AwayFromZero);
                            if (tipoCambio.Valor > 0)
                            {
                                // Only this path passes the TipoCambio itself as sender, so a
                                // handler can tell success from failure by the sender's type.
                                if (this.OnGetTipoDeCambio != null)
                                    this.OnGetTipoDeCambio(tipoCambio, null);
                            }
                            else
                            {
                                // A zero or negative rate flags the rate field and reports a bare
                                // Exception with no message.
                                this.ErrorTypeTipoCambio = this.ERROR_TYPE;
                                this.ErrorTipoCambio = this.ERROR_TIPO_CAMBIO;

                                if (this.OnGetTipoDeCambio != null)
                                    this.OnGetTipoDeCambio(new Exception(), null);
                            }
                        }
                        else
                        {
                            if (this.OnGetTipoDeCambio != null)
                                this.OnGetTipoDeCambio(new Exception(Translator.Translate("Error al obtener el tipo de cambio. Operación: GetTipoDeCambio")), null);
                        }
                    }
                    else
                    {
                        // A service exception is rethrown so the catch below hands it to the same
                        // handler as the other failures.
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception x)
                {
                    if (this.OnGetTipoDeCambio != null)
                        this.OnGetTipoDeCambio(x, null);
                }
            });
        }

        /// <summary>
        /// Fills the payment method and currency only where the header is still blank and the
        /// default is not, so values already entered or loaded are kept.
        /// </summary>
        public void asignarValoresPorDefecto(string formaPagoCodigo, string monedaCodigo)
        {
            if (string.IsNullOrWhiteSpace(this.FormaPagoCodigo) && !string.IsNullOrWhiteSpace(formaPagoCodigo))
                this.FormaPagoCodigo = formaPagoCodigo;

            if (string.IsNullOrWhiteSpace(this.MonedaFactura) && !string.IsNullOrWhiteSpace(monedaCodigo))
                this.MonedaFactura = monedaCodigo;
        }

        /// <summary>
        /// Company, supplier, number and date are editable only on a new invoice. Once a payment
        /// due entry exists, the payment method and rate are locked.
        /// </summary>
        public void habilitarEdicion(bool isNuevaFactura, bool existeVencimientoPago)
        {
            this.EmpresaCodigoEnabled = isNuevaFactura;
            this.ProveedorCodigoEnabled = isNuevaFactura;
            this.FacturaNumeroEnabled = isNuevaFactura;
            this.FacturaFechaEnabled = isNuevaFactura;
            this.isNuevaFactura = isNuevaFactura;
            this.FormaDePagoEnabled = !existeVencimientoPago;
            // For types "O" and "AO" the currency follows only the due-entry rule, and the branch
            // setting is left as it was. Any other type also locks the branch when due entries
            // exist, and allows currency edits only on a new invoice. For example, a saved invoice
            // of another type without due entries gets the currency locked and the branch
            // editable.
            if (tipoFactura == "O" || tipoFactura == "AO")
                this.MonedaFacturaEnabled = !existeVencimientoPago;
            else
            {
                this.EmpresaDelegacionEnabled = !existeVencimientoPago;
                this.MonedaFacturaEnabled = !existeVencimientoPago && isNuevaFactura;
            }
            this.TipoCambioEnabled = !existeVencimientoPago;
        }

        /// <summary>
        /// Locks company, supplier and currency once receptions exist. It shares these three
        /// properties with the other overload, so whichever overload runs last decides them.
        /// </summary>
        public void habilitarEdicion(bool tieneRecepciones)
        {
            this.EmpresaCodigoEnabled = !tieneRecepciones;
            this.ProveedorCodigoEnabled = !tieneRecepciones;
            this.MonedaFacturaEnabled = !tieneRecepciones;
        }

        /// <summary>
        /// A null company changes nothing. Otherwise the name, legal currency, colour and branches
        /// are copied, and the company's default branch is selected after the list is prepared.
        /// </summary>
        public void setEmpresaInfo(EmpresaBCtl empresaBCtl)
        {                
            if (empresaBCtl != null)
            {
                EmpresaNombre = empresaBCtl.Denominacion;
                MonedaLegal = empresaBCtl.MonedaLegal;
                MonedaLegalDesc = empresaBCtl.MonedaDesc;
                EmpresaColor = new SolidColorBrush(empresaBCtl.ColorEmpresa);

                EmpresaDelegaciones = empresaBCtl.Delegaciones;
                // An "AO" invoice gets an empty Delegacion entry when Contains finds none, so the
                // branch can stay blank. Whether an existing entry counts depends on Delegacion's
                // equality.
                if (tipoFactura == "AO" && !EmpresaDelegaciones.Contains(new Delegacion()))
                    EmpresaDelegaciones.Add(new Delegacion());


                EmpresaDelegacion = empresaBCtl.getDelegacionPredeterminada();
            }
        }

        /// <summary>
        /// A null supplier changes nothing.
        /// </summary>
        public void setProveedorInfo(ProveedorBCtl proveedorBCtl)
        {
            if (proveedorBCtl != null)
            {
                ProveedorCodigo = proveedorBCtl.Codigo;
                // A name longer than 50 characters is trimmed and then cut to 50, so a
                // 60-character name keeps its first 50 characters after trimming. Names of 50
                // characters or fewer are kept exactly as given, untrimmed.
                if (proveedorBCtl.NombreCompleto.Length <= 50)
                    ProveedorNombre = proveedorBCtl.NombreCompleto;
                else
                    ProveedorNombre = proveedorBCtl.NombreCompleto.Trim().Substring(0, Math.Min(50, proveedorBCtl.NombreCompleto.Trim().Length));  
                ProveedorCif = proveedorBCtl.Dni;
                ProveedorDireccion = proveedorBCtl.Direccion;
                ProveedorCPostal = proveedorBCtl.CodPostal;
            }
        }

        /// <summary>
        /// A null currency leaves the current code and description in place.
        /// </summary>
        public void setMonedaInfo(Moneda moneda)
        {
            if (moneda != null)
            {
                MonedaFactura = moneda.Codigo;
                MonedaFacturaDesc = moneda.Descripcion;
            }
        }

        /// <summary>
        /// Errors are cleared first so only current problems remain. The header is valid when
        /// company, supplier above 0, number, date, payment method, a non-zero total, currency and
        /// a positive rate are all present.
        /// </summary>
        public bool isValidFacturaDeCompraCab()
        {
            this.clearErrors();
            bool result = !string.IsNullOrWhiteSpace(this.EmpresaCodigo) &&
                          this.ProveedorCodigo > 0 &&
                          !string.IsNullOrWhiteSpace(this.FacturaNumero) &&
                          this.FacturaFecha != DateUtil.NullValueGenexus &&
                          !string.IsNullOrWhiteSpace(this.FormaPagoCodigo) &&
                          this.ImporteTotal != 0 &&
                          !string.IsNullOrWhiteSpace(this.MonedaFactura) &&
                          this.TipoCambioValor>0;

            // Only number, date, total and rate get field messages. A missing company, supplier,
            // payment method or currency makes the method return false without a message for that
            // field.
            if (!result)
            {
                if (string.IsNullOrWhiteSpace(this.facturaNumero))
                {
                    this.ErrorTypeNroFactura = this.ERROR_TYPE;
                    this.ErrorNroFactura = this.ERROR_REQUIRED;
                }
                if (this.FacturaFecha == DateUtil.NullValueGenexus)
                {
                    this.ErrorTypeFecha = this.ERROR_TYPE;
                    this.ErrorFecha = this.ERROR_REQUIRED;
                }
                if (this.ImporteTotal == 0)
                {
                    this.ErrorTypeImporte = this.ERROR_TYPE;
                    this.ErrorImporte = Translator.Translate("El importe debe ser distinto a cero");
                }
                // A rate of 0 or less gets its own message here, separate from ERROR_TIPO_CAMBIO,
                // which the exchange-rate callback sets.
                if(this.TipoCambioValor <= 0)
                {
                    this.ErrorTypeTipoCambio = this.ERROR_TYPE;
                    this.ErrorTipoCambio = Translator.Translate("El tipo de cambio debe ser mayor a cero");
                }
            }

            return result;
        }

        /// <summary>
        /// Each assignment goes through its property, so the view is notified for all eight error
        /// fields.
        /// </summary>
        private void clearErrors()
        {
            this.ErrorTypeNroFactura = string.Empty;
            this.ErrorNroFactura = string.Empty;
            this.ErrorTypeFecha = string.Empty;
            this.ErrorFecha = string.Empty;
            this.ErrorTypeImporte = string.Empty;
            this.ErrorImporte = string.Empty;
            this.ErrorTypeTipoCambio = string.Empty;
            this.ErrorTipoCambio = string.Empty;
        }

        /// <summary>
        /// Also stores isNuevaFactura, which affects later ImporteLegal notifications and approval
        /// messages. A new invoice counts as unchanged only while every listed field still holds
        /// its constructor value. facturaDeCompraInicial is read only for a saved invoice.
        /// </summary>
        public bool existenCambiosEnCabezal(FacturaDeCompra facturaDeCompraInicial, bool isNuevaFactura)
        {
            this.isNuevaFactura = isNuevaFactura;
            if (isNuevaFactura)
            {
                // MonedaFactura is compared with string.Empty, so a null currency counts as a
                // change, unlike the IsNullOrEmpty checks on the other strings.
                if (string.IsNullOrEmpty(this.EmpresaCodigo) &&
                    this.ProveedorCodigo == 0 &&
                    string.IsNullOrEmpty(this.FacturaNumero) &&
                    this.FacturaFecha == DateTime.Today &&
                    string.IsNullOrEmpty(this.FormaPagoCodigo) &&
                    this.ImporteTotal == 0 &&
                    this.ImporteLegal == 0 &&
                    this.MonedaFactura == string.Empty &&
                    this.TipoCambioValor == 0 &&
                    this.TipoCambioFecha == DateUtil.NullValueGenexus &&
                    this.ProveedorCPostal == 0 &&
                    this.IdCompraTipo == 0 &&
                    this.TrabajadorRecibe == 0 &&
                    string.IsNullOrEmpty(this.Referencia1) &&
                    string.IsNullOrEmpty(this.Referencia2) &&
                    string.IsNullOrEmpty(this.Bultos) && 
                    string.IsNullOrEmpty(this.Comentarios))
                    return false;
                else
                    return true;
            }
            else
            {
                // A saved invoice is unchanged when every compared field equals the initial copy.
                // The branch is skipped when none is selected. Fields not listed here, such as the
                // accounting date or the approvals, never count as changes.
                if (facturaDeCompraInicial.Empresa == this.EmpresaCodigo && 
                    ((this.EmpresaDelegacion == null) ||(facturaDeCompraInicial.Delegacion == this.EmpresaDelegacion.Codigo)) &&
                    facturaDeCompraInicial.CodProveedor == this.ProveedorCodigo &&
                    facturaDeCompraInicial.NroFactura == this.FacturaNumero &&
                    facturaDeCompraInicial.FechaFactura == this.FacturaFecha &&
                    facturaDeCompraInicial.FormaPago == this.FormaPagoCodigo &&
                    facturaDeCompraInicial.ImporteOrigen == this.ImporteTotal &&
                    facturaDeCompraInicial.ImporteLegal == this.ImporteLegal &&
                    facturaDeCompraInicial.MonedaOrigen == this.MonedaFactura &&
                    facturaDeCompraInicial.TipoCambio == this.TipoCambioValor &&
                    facturaDeCompraInicial.FechaTipoCambio == this.TipoCambioFecha &&
                    facturaDeCompraInicial.CodPostal == this.ProveedorCPostal &&
                    facturaDeCompraInicial.IdCompraTipo == this.IdCompraTipo &&
                    facturaDeCompraInicial.TrabajadorRecibe == this.TrabajadorRecibe &&
                    facturaDeCompraInicial.Referencia1 == this.Referencia1 &&
                    facturaDeCompraInicial.Referencia2 == this.Referencia2 &&
                    facturaDeCompraInicial.Bultos == this.Bultos &&
                    facturaDeCompraInicial.Comentarios == this.Comentarios)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// Restores the rate and rate date from the given invoice and recomputes ImporteLegal from
        /// the current total. For example, a total of 200 with a stored rate of 1.5 gives 300.00.
        /// </summary>
        public void setTipoCambioInicio(FacturaDeCompra facturaDeCompra)
        {
            this.TipoCambioValor = facturaDeCompra.TipoCambio;
            this.TipoCambioFecha = facturaDeCompra.FechaTipoCambio;
            this.ImporteLegal = MathExt.Round(this.ImporteTotal * this.TipoCambioValor, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Clears the rate. The rate date falls back to the invoice date, or to NullValueGenexus
        /// when the date is empty, and the legal amount becomes 0.
        /// </summary>
        public void setTipoCambioVacio()
        {
            this.TipoCambioValor = 0;
            this.TipoCambioFecha = this.FacturaFecha.HasValue ? this.FacturaFecha.Value : DateUtil.NullValueGenexus;
            this.ImporteLegal = 0;
        }

        /// <summary>
        /// Applies an average rate dated on the invoice date. For example, a total of 80 with an
        /// average of 1.25 gives ImporteLegal 100.00.
        /// </summary>
        public void setTipoCambioPromedio(decimal tipoCambioProm)
        {
            this.TipoCambioValor = tipoCambioProm;
            this.TipoCambioFecha = this.FacturaFecha.HasValue ? this.FacturaFecha.Value : DateUtil.NullValueGenexus;
            this.ImporteLegal = MathExt.Round(this.ImporteTotal * tipoCambioProm, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// A null invoice leaves the screen unchanged. Errors are cleared first so messages from a
        /// previous invoice do not remain.
        /// </summary>
        public void objectToScreen(FacturaDeCompra facturaDeCompra)
        {
            if (facturaDeCompra != null)
            {
                this.clearErrors();

                this.EmpresaCodigo = facturaDeCompra.Empresa;
                // DescEmpresa is a fallback only. When EmpresaFacCompra is present, its
                // Denominacion replaces it, and the legal currency and branches come from it too.
                this.EmpresaNombre = facturaDeCompra.DescEmpresa;
                if (facturaDeCompra.EmpresaFacCompra != null)
                {
                    this.EmpresaNombre = facturaDeCompra.EmpresaFacCompra.Denominacion;
                    this.MonedaLegal = facturaDeCompra.EmpresaFacCompra.MonedaLegal;
                    this.MonedaLegalDesc = facturaDeCompra.EmpresaFacCompra.MonedaDesc;

                    this.EmpresaDelegaciones = facturaDeCompra.EmpresaFacCompra.Delegaciones;

                    // Applies the same empty-branch rule for "AO" as setEmpresaInfo.
                    if (tipoFactura == "AO" && !this.EmpresaDelegaciones.Contains(new Delegacion()))
                        this.EmpresaDelegaciones.Add(new Delegacion());

                    // The branch is looked up by the saved code after the list, including any
                    // empty "AO" entry, has been prepared.
                    this.EmpresaDelegacion = facturaDeCompra.EmpresaFacCompra.getDelegacion(facturaDeCompra.Delegacion);
                }

                this.ProveedorCodigo = facturaDeCompra.CodProveedor;
                this.ProveedorNombre = facturaDeCompra.NomProveedor;
                // Without ProveedorFacCompra, the CIF, address and postal code fall back to empty
                // and 0.
                this.ProveedorCif = facturaDeCompra.ProveedorFacCompra != null ? facturaDeCompra.ProveedorFacCompra.Dni : string.Empty;
                this.ProveedorDireccion = facturaDeCompra.ProveedorFacCompra != null ? facturaDeCompra.ProveedorFacCompra.Direccion : string.Empty;
                this.ProveedorCPostal = facturaDeCompra.ProveedorFacCompra != null ? facturaDeCompra.ProveedorFacCompra.CodPostal : 0;

                this.FacturaNumero = facturaDeCompra.NroFactura;
                // Goes through the property, so facturaFechaChanged is set whenever the loaded
                // date differs from the one on screen.
                this.FacturaFecha = facturaDeCompra.FechaFactura;

                this.FormaPagoCodigo = facturaDeCompra.FormaPago;
                this.FormaPagoNombre = facturaDeCompra.DescFormaPago;

                // ImporteTotal's setter computes ImporteLegal from the rate still on screen, and
                // the next line overwrites it with the saved ImporteLegal. The rate set later does
                // not recompute it, so the stored legal amount is what remains.
                this.ImporteTotal = facturaDeCompra.ImporteOrigen;
                this.ImporteLegal = facturaDeCompra.ImporteLegal;

                this.MonedaFactura = facturaDeCompra.MonedaOrigen;

                this.TipoCambioValor = facturaDeCompra.TipoCambio;
                this.TipoCambioFecha = facturaDeCompra.FechaTipoCambio;

                // Setting the type announces MensajeAprobacion again; by then the rate and amounts
                // are already loaded.
                this.IdCompraTipo = facturaDeCompra.IdCompraTipo;
                this.TrabajadorRecibe = facturaDeCompra.TrabajadorRecibe;

                this.Referencia1 = facturaDeCompra.Referencia1;
                this.Referencia2 = facturaDeCompra.Referencia2;

                this.FechaCreacion = facturaDeCompra.FechaCreacion;
                this.UsuarioCreacion = facturaDeCompra.UsuarioCreacion;
                this.Bultos = facturaDeCompra.Bultos;
                this.Comentarios = facturaDeCompra.Comentarios;

                // setAprobaciones runs only when saved approvals exist. It rebuilds the
                // configuration rows from them if a grid manager is present.
                this.Aprobaciones = facturaDeCompra.Aprobaciones;

                if(this.Aprobaciones.Count > 0)
                {
                    setAprobaciones();
                }

                // The accounting date and project data are loaded here, but screenToObject writes
                // back only the lock date among these fields.
                this.FechaContabilizacion = facturaDeCompra.FechaContabilizacion;

                this.ObraCodigoEditable = facturaDeCompra.ObraCodigoEditable;
                this.ObraTipoNombre = facturaDeCompra.ObraTipoNombre;
                this.NumeroLote = facturaDeCompra.NumeroLote;

                this.FechaBloqueo = facturaDeCompra.FechaBloqueo;
                // Any lock date other than NullValueGenexus marks the invoice as locked.
                if (this.FechaBloqueo != DateUtil.NullValueGenexus){
                    this.FacturaEstaBloqueada = true;
                }else{
                    this.FacturaEstaBloqueada = false;
                }

                this.FacturaCargada = true;
            }
        }

        /// <summary>
        /// Copies the header into the given invoice in place. TipoDocumento is always
        /// DocumentType.F, and TipoFactura is the value from setTipoFactura. The method ends by
        /// rebuilding the approvals from the signature grid.
        /// </summary>
        public void screenToObject(ref FacturaDeCompra facturaDeCompra)
        {
            facturaDeCompra.Empresa = this.EmpresaCodigo;
            facturaDeCompra.DescEmpresa = this.EmpresaNombre;
            // Writes code 0 when no branch is selected.
            facturaDeCompra.Delegacion = this.EmpresaDelegacion != null ? this.EmpresaDelegacion.Codigo : 0;
            facturaDeCompra.CodProveedor = this.ProveedorCodigo;
            facturaDeCompra.NomProveedor = this.ProveedorNombre;
            facturaDeCompra.NroFactura = this.FacturaNumero;
            // An empty date becomes NullValueGenexus.
            facturaDeCompra.FechaFactura = !this.FacturaFecha.HasValue ? DateUtil.NullValueGenexus : this.FacturaFecha.Value;
            facturaDeCompra.FormaPago = this.FormaPagoCodigo;
            facturaDeCompra.DescFormaPago = this.FormaPagoNombre;
            facturaDeCompra.ImporteOrigen = this.ImporteTotal;
            facturaDeCompra.ImporteLegal = this.ImporteLegal;
            facturaDeCompra.MonedaOrigen = this.MonedaFactura;
            facturaDeCompra.DescMonedaOri = this.MonedaFacturaDesc;
            facturaDeCompra.MonedaLegal = this.MonedaLegal;
            facturaDeCompra.DescMonedaLegal = this.MonedaLegalDesc;
            facturaDeCompra.TipoCambio = this.TipoCambioValor;
            facturaDeCompra.FechaTipoCambio = this.TipoCambioFecha;
            facturaDeCompra.CodPostal = this.ProveedorCPostal;
            facturaDeCompra.TipoDocumento = DocumentType.F.ToString();
            facturaDeCompra.TipoFactura = this.tipoFactura;
            facturaDeCompra.IdCompraTipo = this.IdCompraTipo;
            facturaDeCompra.TrabajadorRecibe = this.TrabajadorRecibe;
            facturaDeCompra.Referencia1 = this.Referencia1;
            facturaDeCompra.Referencia2 = this.Referencia2;
            facturaDeCompra.FechaCreacion = this.FechaCreacion;
            facturaDeCompra.UsuarioCreacion = this.UsuarioCreacion;
            facturaDeCompra.Bultos = this.Bultos;
            facturaDeCompra.Comentarios = this.Comentarios;
            facturaDeCompra.FechaBloqueo = this.FechaBloqueo;

            // Must run after TipoDocumento, Empresa, CodProveedor, NroFactura and FechaFactura are
            // set, because getAprobaciones copies them into each approval record.
            getAprobaciones(ref facturaDeCompra);
        }

        #endregion

        /// <summary>
        /// Reports nothing until the date has been set through its property. After that, null or
        /// NullValueGenexus returns ERROR_REQUIRED, and a valid date restores a white ColorError.
        /// </summary>
        private string ValidateFacturaFecha()
        {
            if (facturaFechaChanged)
            {
                if (FacturaFecha != null)
                {
                    if (FacturaFecha.Value == DateUtil.NullValueGenexus)
                    {
                        // The error colour goes to the backing field without a change
                        // notification, unlike the white reset, which uses the property.
                        colorError = GetColorFromHexa("#FFFDFAD6");
                        return ERROR_REQUIRED;
                    }
                    else
                    {
                        this.ColorError = new SolidColorBrush(Colors.White);
                    }
                }
                else
                {
                    colorError = GetColorFromHexa("#FFFDFAD6");
                    return ERROR_REQUIRED;
                }
            }
            return null;
        }

        /// <summary>
        /// Both IDataErrorInfo members expose only the date check. Every other column name returns
        /// null, meaning no error.
        /// </summary>
        string IDataErrorInfo.Error
        {
            get { return ValidateFacturaFecha(); }
        }

        public object HttpContext { get; private set; }

        string IDataErrorInfo.this[string columnName]
        {
            get {
                if (columnName == "FacturaFecha")
                    return ValidateFacturaFecha();
                return null;
            }
        }

        /// <summary>
        /// Expects "#AARRGGBB". Characters 1-2, 3-4, 5-6 and 7-8 are read as hex bytes for alpha,
        /// red, green and blue, so "#80FF0000" gives A=128, R=255, G=0, B=0. Shorter strings make
        /// Substring throw.
        /// </summary>
        public SolidColorBrush GetColorFromHexa(string hexaColor)
        {
            return new SolidColorBrush(Color.FromArgb(Convert.ToByte(hexaColor.Substring(1, 2), 16),
                                       Convert.ToByte(hexaColor.Substring(3, 2), 16),
                                       Convert.ToByte(hexaColor.Substring(5, 2), 16),
                                       Convert.ToByte(hexaColor.Substring(7, 2), 16)));
        }

        #region Aprobacion

        /// <summary>
        /// The view must assign this before initGrid. loadFirmas, setAprobaciones and
        /// getAprobaciones skip their grid work when it is null.
        /// </summary>
        public GridManager GrdMgr { get; set; }

        /// <summary>
        /// Configures a grid with summaries and sorting but no adding, deleting, filtering or
        /// grouping, and takes its page size from the user's setting. It adds the columns and only
        /// then calls Start.
        /// </summary>
        public void initGrid()
        {
            GrdMgr.UseAddRowFeature = false;
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = false;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = false;
            GrdMgr.AllowDelete = false;
            GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;
          
            // Column keys match property names of AprobacionTransaccionCompraTipoRangoRol, the row
            // type that loadFirmas passes to SetSource.
            GrdMgr.addDecimalColumn("FirmaOrden", string.Empty, string.Empty, Translator.Translate("Orden"),false, true, false, 10, 0, 0);
            GrdMgr.addColumn("Readonly_RoleDescriptionAndId", string.Empty, string.Empty, Translator.Translate("Rol"), false, true, 0, 0);
            GrdMgr.addColumn("FirmaDescripcion", string.Empty, string.Empty, Translator.Translate("Descripción"), false, true, 0, 0);
            GrdMgr.addCheckColumn("FirmaObligatoria", string.Empty, string.Empty, Translator.Translate("Obligatoria"), true, 0);
            GrdMgr.addButtonColumn("None", string.Empty, string.Empty, Translator.Translate("Acción"), Translator.Translate("Firmar"), true, 120);
            GrdMgr.addColumn("ApprovalInformation", string.Empty, string.Empty, Translator.Translate("Información de firmas"), false, true, 0, 0);
            GrdMgr.Start();
        }

        /// <summary>
        /// Signature configuration for the applied range. loadFirmas, setAprobaciones,
        /// existeOrdenMenor, existeFirmasOrdenPosterior and existeFirmaPendiente read its rows
        /// list, so it must be set before they run.
        /// </summary>
        public AprobacionTransaccionCompraTipoRango configuracionFirmasAprobacion { get; set; }

        /// <summary>
        /// When saved approvals exist, replaces the configured rows with rows rebuilt from them. It
        /// then binds the list between BeginPagination and Refresh and raises OnSetDataSource.
        /// Failures go to InformException instead of the caller.
        /// </summary>
        public void loadFirmas()
        {
            try
            {
                if (this.GrdMgr != null)
                {
                    this.GrdMgr.BeginPagination();
                    if (this.Aprobaciones != null && this.Aprobaciones.Count > 0) {
                        this.setAprobaciones();
                    }
                    // The configuration's rows list becomes the grid source even when it is empty.
                    this.GrdMgr.SetSource(typeof(AprobacionTransaccionCompraTipoRangoRol), configuracionFirmasAprobacion.AprobacionTransaccionesCompraTiposRangosRoles);
                    this.GrdMgr.Refresh();

                    if (this.OnSetDataSource != null)
                        this.OnSetDataSource(null, null);
                }
            }
            catch (Exception x)
            {
                this.InformException = x;
            }
        }

        /// <summary>
        /// Sets IsBusy after starting the request. The callback clears it and then reloads the
        /// signature grid.
        /// </summary>
        public void obtenerRolesDeUsuario()
        {
            BrickControlService.Begin("ReadRolesCurrentUser", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(obtenerRolesDeUsuarioCallback), null);
            this.IsBusy = true;
        }

        public BusinessContainer<RolBCtl> UserRoles { get; set; }
        /// <summary>
        /// Codes of the current user's roles; the order checks ignore rows whose role is in this
        /// list. The list is cleared only when a new, non-empty role list arrives.
        /// </summary>
        public List<string> UserRoleCodes = new List<string>();
        private void obtenerRolesDeUsuarioCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    this.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessReadResult<RolBCtl> firmaDeCompraRoleResult = new BusinessReadResult<RolBCtl>();

                        firmaDeCompraRoleResult = clientEventArgs.LoadResult<BusinessReadResult<RolBCtl>>();

                        // A failed or empty result keeps the previous roles and codes, but
                        // loadFirmas still runs.
                        if (firmaDeCompraRoleResult.IsSuccess && firmaDeCompraRoleResult.Objects.Count > 0)
                        {
                            this.UserRoles = firmaDeCompraRoleResult.Objects;
                            UserRoleCodes.Clear();
                            foreach(var item in this.UserRoles)
                            {
                                UserRoleCodes.Add(item.Codigo);
                            }
                        }
                        // The grid reloads after the role codes are updated, so later order checks
                        // use the current codes.
                        this.loadFirmas();
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception x)
                {
                    this.InformException = x;
                }
            });
        }

        /// <summary>
        /// Returns true when some mandatory, unsigned row with a lower order belongs to a role the
        /// user lacks. Order 0 always gives false. Example: with rows of order 1 (mandatory,
        /// unsigned, another role) and order 2, asking for 2 returns true and asking for 1 returns
        /// false.
        /// </summary>
        public bool existeOrdenMenor(int nroOrden) {

            bool existeMenorOrden = false;
            
            if(nroOrden != 0){  
                existeMenorOrden = 
                    configuracionFirmasAprobacion.AprobacionTransaccionesCompraTiposRangosRoles.Select(
                    delegate(AprobacionTransaccionCompraTipoRangoRol aprobaciones)
                        {
                            return aprobaciones.FirmaOrden < nroOrden && !this.UserRoleCodes.Contains(aprobaciones.IdRol) && string.IsNullOrEmpty(aprobaciones.ApprovalInformation) && aprobaciones.FirmaObligatoria;
                        }).Where(exists => exists).Count() > 0;
            }
            return existeMenorOrden;
        }

        /// <summary>
        /// Returns true when some row with a higher order, belonging to a role the user lacks,
        /// already carries signature information. Whether the row is mandatory does not matter.
        /// Order 0 gives false. Example: with rows 1 and 3, where row 3 is signed by another role,
        /// asking for 2 returns true.
        /// </summary>
        public bool existeFirmasOrdenPosterior(int nroOrden){

            bool existeFirmasMayorOrden = false;

            if (nroOrden != 0){
                existeFirmasMayorOrden =
                    configuracionFirmasAprobacion.AprobacionTransaccionesCompraTiposRangosRoles.Select(
                    delegate(AprobacionTransaccionCompraTipoRangoRol aprobaciones)
                        {
                            return aprobaciones.FirmaOrden > nroOrden && !this.UserRoleCodes.Contains(aprobaciones.IdRol) && !string.IsNullOrEmpty(aprobaciones.ApprovalInformation);
                        }).Where(exists => exists).Count() > 0;
            }
            return existeFirmasMayorOrden;
        }

        /// <summary>
        /// With no saved approvals, any mandatory configured row counts as pending. With saved
        /// approvals, a signed authorizing approval means nothing is pending; otherwise any
        /// mandatory approval without a signer mail is pending. Example: two mandatory approvals,
        /// neither authorizing and only one signed, gives true.
        /// </summary>
        public bool existeFirmaPendiente()
        {
            if (this.aprobaciones.Count == 0)
            {
                return configuracionFirmasAprobacion.AprobacionTransaccionesCompraTiposRangosRoles.Select(
                    delegate(AprobacionTransaccionCompraTipoRangoRol aprobaciones)
                    {
                        return aprobaciones.FirmaObligatoria;
                    }).Where(exists => exists).Count() > 0;
            }
            else 
            {
                bool existeFirmasPendiente = this.aprobaciones.Select(
                    delegate(FacturaDeCompraAprobacion aprobaciones)
                {
                    return aprobaciones.ConfiguracionAutoriza && !string.IsNullOrWhiteSpace(aprobaciones.FirmaUsuarioMail);
                }).Where(exists => exists).Count() > 0;

                return existeFirmasPendiente ? false : this.aprobaciones.Select(
                    delegate(FacturaDeCompraAprobacion aprobaciones)
                    {
                        return string.IsNullOrWhiteSpace(aprobaciones.FirmaUsuarioMail) && aprobaciones.ConfiguracionObligatoria;
                    }).Where(exists => exists).Count() > 0;               
            }
        }

        /// <summary>
        /// The invoice's approvals are reset to an empty container first, so they stay empty when
        /// there is no grid, no data source, or no signed row.
        /// </summary>
        public void getAprobaciones(ref FacturaDeCompra facturaDeCompra) {

            facturaDeCompra.Aprobaciones = new BusinessContainer<FacturaDeCompraAprobacion>();
            if (this.GrdMgr != null && this.GrdMgr.DataSource != null)
            {
                BusinessContainer<FacturaDeCompraAprobacion> aprobaciones = new BusinessContainer<FacturaDeCompraAprobacion>();
                foreach (object configRolFirma in this.GrdMgr.DataSource)
                { 
                    AprobacionTransaccionCompraTipoRangoRol item = configRolFirma as AprobacionTransaccionCompraTipoRangoRol;
                    // Reads the signer from text shaped "Name [mail] | stamp", which is how
                    // setAprobaciones writes it. The part before "|" is cut after the last "[" of
                    // the whole text, then "]" is removed and the result trimmed, so "N [m] | s"
                    // gives "m". Empty information gives an empty mail.
                    string emailUsuario = string.IsNullOrEmpty(item.ApprovalInformation) ? string.Empty :
                        item.ApprovalInformation.Split('|')[0].Substring(item.ApprovalInformation.LastIndexOf("[") + 1).Replace("]", "").Trim();

                    // Each grid row becomes one approval that copies the invoice keys and the
                    // row's configuration. The mail is kept only if it matches EMAIL_PATTERN, the
                    // signer name is the text before the last "[", and the row's persistence state
                    // is carried over.
                    FacturaDeCompraAprobacion facturaDeCompraAprobacionNew = new FacturaDeCompraAprobacion { 
                        EmpresaId = facturaDeCompra.Empresa,
                        EmpresaCodigo = this.EmpresaCodigo,
                        EmpresaDescripcion = this.EmpresaNombre,
                        TipoDocumento = facturaDeCompra.TipoDocumento == DocumentType.F.ToString() ? DocumentType.F : DocumentType.O,
                        ProveedorId = facturaDeCompra.CodProveedor,
                        ProveedorCodigo = facturaDeCompra.ProveedorCodigo,
                        ProveedorNombre = this.ProveedorNombre,
                        NroFactura = facturaDeCompra.NroFactura,
                        FechaFactura = facturaDeCompra.FechaFactura,
                        ConfiguracionRolId = item.IdRol,
                        ConfiguracionRolNombre = item.Readonly_RoleDescription,
                        ConfiguracionOrden = item.FirmaOrden,
                        ConfiguracionDescripcion = item.FirmaDescripcion,
                        ConfiguracionAutoriza = item.FirmaAutoriza,
                        ConfiguracionObligatoria = item.FirmaObligatoria,
                        FirmaUsuarioMail = (Regex.IsMatch(emailUsuario, EMAIL_PATTERN)) ? emailUsuario : null,
                        FirmaUsuarioNombre =  string.IsNullOrEmpty(item.ApprovalInformation) ? null : item.ApprovalInformation.Substring(0,item.ApprovalInformation.LastIndexOf("[")),
                        FirmaUsuarioRolId = item.IdRol,
                        FirmaUsuarioRolNombre = item.Readonly_RoleDescription,
                
                        PersistenceState = item.PersistenceState
                    };

                    aprobaciones.Add(facturaDeCompraAprobacionNew);
                }

                // The rebuilt list is kept only if at least one row has a signer mail, so a grid
                // with no signed rows stores no approvals.
                if (aprobaciones.Count > 0)
                {
                    bool existeFirmas = aprobaciones.Select(
                        delegate(FacturaDeCompraAprobacion aprobacionesExistente)
                        {
                            return !string.IsNullOrEmpty(aprobacionesExistente.FirmaUsuarioMail);
                        }).Where(exists => exists).Count() > 0;

                    if (existeFirmas){
                        facturaDeCompra.Aprobaciones = aprobaciones;
                    }
                }                       
            }
            // The screen copy mirrors whatever was written to the invoice, even an empty
            // container.
            this.Aprobaciones = facturaDeCompra.Aprobaciones;
        }

        /// <summary>
        /// Rebuilds the configuration rows from the saved approvals, replacing any list already
        /// there. Information text is "Name [mail] | yyyy-MM-dd HH:mm:ss" in the invariant culture,
        /// set only when a mail is present, and getAprobaciones parses it back. Requires
        /// configuracionFirmasAprobacion; nothing happens when GrdMgr is null.
        /// </summary>
        public void setAprobaciones() 
        {
            if (this.GrdMgr != null)
            {
                this.configuracionFirmasAprobacion.AprobacionTransaccionesCompraTiposRangosRoles = new BusinessContainer<AprobacionTransaccionCompraTipoRangoRol>();
                foreach (FacturaDeCompraAprobacion item in this.Aprobaciones)
                {
                    AprobacionTransaccionCompraTipoRangoRol fila = new AprobacionTransaccionCompraTipoRangoRol
                    {
                        IdRol = item.ConfiguracionRolId,
                        Readonly_RoleDescription = item.ConfiguracionRolNombre,
                        Readonly_RoleDescriptionAndId = item.ConfiguracionRolNombreConId,
                        FirmaOrden = item.ConfiguracionOrden,
                        FirmaDescripcion = item.ConfiguracionDescripcion,
                        FirmaAutoriza = item.ConfiguracionAutoriza,
                        FirmaObligatoria = item.ConfiguracionObligatoria,
                        ApprovalInformation = (!string.IsNullOrEmpty(item.FirmaUsuarioMail) && !string.IsNullOrWhiteSpace(item.FirmaUsuarioMail)) ? 
                        (item.FirmaUsuarioNombre + " [" + item.FirmaUsuarioMail + "]" + " | " + item.FirmaFechaHora.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture)) : null,
                        IdEmpresa = item.EmpresaId,
                        TipoTransaccion = "FACCOM",
                        PersistenceState = item.PersistenceState
                    };
                    configuracionFirmasAprobacion.AprobacionTransaccionesCompraTiposRangosRoles.Add(fila);
                }
            }
        }
        #endregion

        #region BLOQUEAR Y DESBLOQUEAR FACTURA DE COMPRA
        /// <summary>
        /// Metodo que bloquea la factura de compra
        /// </summary>
        public void bloquearFacturaDeCompra()
        {
            // Sends company, document type F, supplier, number, invoice date and FechaBloqueo. The
            // catch covers only starting the request; failures of the call itself arrive in the
            // callback.
            try
            {
                BrickControlService.Begin("BloquearFacturaDeCompra", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(bloquearFacturaDeCompraCallback),
                                          null, this.EmpresaCodigo, DocumentType.F.ToString(), this.ProveedorCodigo, this.FacturaNumero, this.FacturaFecha, this.FechaBloqueo);
                this.IsBusy = true;
            }
            catch (Exception x)
            {
                this.InformException = x;
            }
        }

        private void bloquearFacturaDeCompraCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    this.IsBusy = false;
                    if (clientEventArgs.ReturnValue is Exception)
                        throw clientEventArgs.ReturnValue as Exception;
                    // FacturaEstaBloqueada changes only after the service succeeds, and
                    // FechaBloqueo is not updated from the reply.
                    this.FacturaEstaBloqueada = true;

                }
                catch (Exception x)
                {
                    this.IsBusy = false;
                    this.InformException = x;
                }
            });
        }


        /// <summary>
        /// Método que desbloquea una factura de compra
        /// </summary>
        public void desbloquearFacturaDeCompra()
        {
            // Sends the same keys as bloquearFacturaDeCompra, including the current FechaBloqueo.
            try
            {
                BrickControlService.Begin("DesbloquearFacturaDeCompra", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(desbloquearFacturaDeCompraCallback), 
                                          null, this.EmpresaCodigo, DocumentType.F.ToString(), this.ProveedorCodigo, this.FacturaNumero, this.FacturaFecha, this.FechaBloqueo);

                this.IsBusy = true;
            }
            catch (Exception x)
            {
                this.InformException = x;
            }
        }

        private void desbloquearFacturaDeCompraCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    this.IsBusy = false;
                    if (clientEventArgs.ReturnValue is Exception)
                        throw clientEventArgs.ReturnValue as Exception;
                    // Cleared only on success. An error leaves the invoice marked as locked and
                    // goes to InformException.
                    this.FacturaEstaBloqueada = false;

                }
                catch (Exception x)
                {
                    this.IsBusy = false;
                    this.InformException = x;
                }
            });
        }
        #endregion
    }
}
