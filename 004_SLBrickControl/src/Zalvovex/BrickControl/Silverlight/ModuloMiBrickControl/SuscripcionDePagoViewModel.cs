/*
 * Shows a customer's current paid subscription next to an editable copy of it, and sends the
 * edited copy to a service that returns a PayPal form payload. cargaDeDatos starts six service
 * reads. Their shared callback fills private lookup containers and counts down a semaphore. The
 * last response fills the pick lists and starts the subscription read, and objectToScreen copies
 * that subscription into the read-only "Actual" properties and seeds the editable "Nueva" ones.
 * Changing currency, edition, user count, annual billing or tax country reprices through
 * calcularResultados. On save, a changed e-mail is checked first, then the returned URL and
 * payload are posted from a hidden HTML form.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.WebVentas;
using System.Text.RegularExpressions;
using Translator = Utility.Translator;

namespace Zalvovex.BrickControl.Silverlight.ModuloMiBrickControl
{
	/// <summary>
	/// All four service callbacks in this class run their work through UiThread.BeginInvoke, so the
	/// property writes and lookups they trigger happen in the delegate that BeginInvoke runs rather
	/// than directly on the service callback.
	/// </summary>
	public class SuscripcionDePagoViewModel : ViewModelBase
	{
        /// <summary>
        /// Set only from the first element returned by ReadWebSuscripcionesByRegId. It stays null
        /// when that list is empty; objectToScreen then does nothing, and
        /// modificarSuscripcionDePagoInt fails reading SuscrKey, which is reported through
        /// InformException.
        /// </summary>
        private WebSuscripciones webSuscripcionActual = null; //La suscripcion actualmente tiene el cliente.
        /// <summary>
        /// The five private containers below are written only by readDatosGlobalesCallback and read
        /// by the lookup helpers at the end of the class; each helper treats a container that is
        /// still null as "nothing found" instead of throwing.
        /// </summary>
        private BusinessContainer<SusProductoEdicion> susProductoEdicionContainer; //Variable global a todo el Viewmodel con todos los productos/ediciones de la tabla SusProductoEdicion.
        private BusinessContainer<SusProductoEdicionPrecio> susProductoEdicionPrecioContainer; //Variable global a todo el Viewmodel con todos los precios de los productos/ediciones de la tabla SusProductoEdicionPrecio.
        private BusinessContainer<SusZonasImpuestos> susZonasImpuestosContainer; //Variable global a todo el Viewmodel con todos los porcentajes de impuesto de la tabla SusZonasImpuestos.
        private BusinessContainer<SusDistribuidor> susDistribuidorContainer; //Variable global a todo el Viewmodel con todos los distribuidores de la tabla SusDistribuidor.
        private BusinessContainer<SusPromocion> susPromocionContainer; //Variable global a todo el Viewmodel con todas los promociones activas de la tabla SusPromocion.
        /// <summary>
        /// Must equal the number of Begin calls in cargaDeDatos, which is 6. Each callback that
        /// completes without error decrements it, and reaching exactly 0 triggers
        /// datosGlobalesToScreen and cargarMiSuscripcion. A callback carrying an exception throws
        /// before the decrement, so the count never reaches 0 and the subscription is not loaded.
        /// </summary>
        private int sem = 0;  //Variable para la cantidad de semáforos a apagar
        private const string EMAIL_PATTERN = @"^(([^<>()[\]\\.,;:\s@\""]+(\.[^<>()[\]\\.,;:\s@\""]+)*)|(\"".+\""))@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\])|(([a-zA-Z\-0-9]+\.)+[a-zA-Z]{2,}))$";

        /// <summary>
        /// Raised by objectToScreen, with an empty string as sender and null event arguments, when
        /// the stored payment method, once lowercased, is not "paypal".
        /// </summary>
        public event EventHandler MostrarMensajeSuscripcionManual;

        #region Constantes

        /// <summary>
        /// These are instance fields rather than constants, so each text is translated once, when
        /// the view model is created. ERROR goes into the ErrorType* properties, and the other
        /// texts go into the matching Error* message properties.
        /// </summary>
        private string ERROR = Translator.Translate("Error");
        private string ERROR_OBLIGATORIO = Translator.Translate("Campo Obligatorio");
        private string ERROR_INVALID_EMAIL = Translator.Translate("El E-mail no tiene un formato válido");
        private string ERROR_EMAIL_CONF = Translator.Translate("La confirmación del E-mail es incorrecta");
        private string ERROR_CANTIDAD_CERO = Translator.Translate("La cantidad debe ser mayor a cero");
        private string ERROR_PROMOCION_NO_EXISTE = Translator.Translate("No existe una promoción con este código");
        private string ERROR_EDICION_SIN_DISTRIBUIDOR = Translator.Translate("La edición seleccionada no admite código de distribuidor");
        private string ERROR_DISTRIBUIDOR_NO_EXISTE = Translator.Translate("No existe un distribuidor activo con este código");
        /// <summary>
        /// Base text for both AhorroDescr properties. When annual billing is on, calcularResultados
        /// appends the computed saving in parentheses to the "Nueva" copy.
        /// </summary>
        private string AHORRO_DESCRIPCION = Translator.Translate("Ahorra un 15% con el Pago Anual");
        private string ERROR_EMAIL_EXISTS = Translator.Translate("El E-Mail pertenece a otra suscripción activa");

        #endregion

        #region Constructor

        /// <summary>
        /// Only seeds display strings. No data is requested until cargaDeDatos is called.
        /// </summary>
        public SuscripcionDePagoViewModel()
        {
            AhorroDescrActual = AHORRO_DESCRIPCION;
            AhorroDescrNueva = AHORRO_DESCRIPCION;
            // The user's country code is lowercased and placed in the URL path; for example, a
            // PaisUsuario of "ES" gives ".../es/cgi-bin/webscr?...". UserInfo.PaisUsuario must be
            // non-null here, or the constructor throws.
            LinkPaypal = "https://www.paypal.com/" + UserInfo.PaisUsuario.ToLower() + "/cgi-bin/webscr?cmd=xpt/Marketing/popup/OLCWhatIsPayPal-outside";
        }

        #endregion

        #region COMPONENTES DE LA VISTA

        #region Actuales

        /// <summary>
        /// The "...Actual" properties are display copies of the stored subscription. In this class
        /// only objectToScreen fills them, and none of them is sent back to the service.
        /// </summary>
        private string estadoActual;
        public string EstadoActual
        {
            get { return estadoActual; }
            set
            {
                estadoActual = value;
                OnPropertyChanged("EstadoActual");
            }
        }

        private string nombreActual;
        public string NombreActual
        {
            get { return nombreActual; }
            set
			{
                nombreActual = value;
                OnPropertyChanged("NombreActual");
            }
        }

        private string emailActual;
        public string EmailActual
        {
            get { return emailActual; }
            set
			{
                emailActual = value;
                OnPropertyChanged("EmailActual");
            }
        }

        private string emailConfActual;
        public string EmailConfActual
        {
            get { return emailConfActual; }
            set
            {
                emailConfActual = value;
                OnPropertyChanged("EmailConfActual");
            }
        }

        private string monedaActual;
        public string MonedaActual
        {
            get { return monedaActual; }
            set
            {
                monedaActual = value;
                OnPropertyChanged("MonedaActual");
            }
        }

        private string productoEdicionActual;
        public string ProductoEdicionActual
        {
            get { return productoEdicionActual; }
            set
            {
                productoEdicionActual = value;
                OnPropertyChanged("ProductoEdicionActual");
            }
        }

        private long cantUsuariosActual;
        public long CantUsuariosActual
        {
            get { return cantUsuariosActual; }
            set
            {
                cantUsuariosActual = value;
                OnPropertyChanged("CantUsuariosActual");
            }
        }

        /// <summary>
        /// Net amount. objectToScreen stores the historic importe minus its IVA importe, so
        /// ValorTotalSuscripcionActual equals this value plus IvaValorActual.
        /// </summary>
        private decimal valorSuscripcionActual;
        public decimal ValorSuscripcionActual
        {
            get { return valorSuscripcionActual; }
            set
            {
                valorSuscripcionActual = value;
                OnPropertyChanged("ValorSuscripcionActual");
            }
        }

        private string tipoSoporteActual;
        public string TipoSoporteActual
        {
            get { return tipoSoporteActual; }
            set
            {
                tipoSoporteActual = value;
                OnPropertyChanged("TipoSoporteActual");
            }
        }

        private decimal valorSoporteActual;
        public decimal ValorSoporteActual
        {
            get { return valorSoporteActual; }
            set
            {
                valorSoporteActual = value;
                OnPropertyChanged("ValorSoporteActual");
            }
        }

        private string promocionActual;
        public string PromocionActual
        {
            get { return promocionActual; }
            set
            {
                promocionActual = value;
                OnPropertyChanged("PromocionActual");
            }
        }

        private decimal valorPromocionActual;
        public decimal ValorPromocionActual
        {
            get { return valorPromocionActual; }
            set
			{
                valorPromocionActual = value;
                OnPropertyChanged("ValorPromocionActual");
            }
        }

        private decimal ivaPorcentajeActual;
        public decimal IvaPorcentajeActual
        {
            get { return ivaPorcentajeActual; }
            set
			{
                ivaPorcentajeActual = value;
                OnPropertyChanged("IvaPorcentajeActual");
            }
        }


        private decimal ivaValorActual;
        public decimal IvaValorActual
        {
            get { return ivaValorActual; }
            set
			{
                ivaValorActual = value;
                OnPropertyChanged("IvaValorActual");
            }
        }


        private decimal valorTotalSuscripcionActual;
        public decimal ValorTotalSuscripcionActual
        {
            get { return valorTotalSuscripcionActual; }
            set
			{
                valorTotalSuscripcionActual = value;
                OnPropertyChanged("ValorTotalSuscripcionActual");
            }
        }

        private string ahorroDescrActual;
        public string AhorroDescrActual
        {
            get { return ahorroDescrActual; }
            set
			{
                ahorroDescrActual = value;
                OnPropertyChanged("AhorroDescrActual");
            }
        }

        /// <summary>
        /// True only when the stored regular period is exactly "1 Y". It selects the annual price
        /// period "A" and a 365-day billing step; otherwise the code uses "M" and 30 days.
        /// </summary>
        private bool ahorroActual;
        public bool AhorroActual
        {
            get { return ahorroActual; }
            set
			{
                ahorroActual = value;
                OnPropertyChanged("AhorroActual");
            }
        }

        private string paisSeleccionadoActual;
        public string PaisSeleccionadoActual
        {
            get { return paisSeleccionadoActual; }
            set
            {
                paisSeleccionadoActual = value;
                OnPropertyChanged("PaisSeleccionadoActual");
            }
        }

        private SusPaises paisSeleccionadoObjActual;
        public SusPaises PaisSeleccionadoObjActual
        {
            get { return paisSeleccionadoObjActual; }
            set
            {
                paisSeleccionadoObjActual = value;
                OnPropertyChanged("PaisSeleccionadoObjActual");
            }
        }

        private string idFiscalActual;
        public string IdFiscalActual
        {
            get { return idFiscalActual; }
            set
            {
                idFiscalActual = value;
                OnPropertyChanged("IdFiscalActual");
            }
        }

        private string medioPagoActual;
        public string MedioPagoActual
        {
            get { return medioPagoActual; }
            set
			{
                medioPagoActual = value;
                OnPropertyChanged("MedioPagoActual");
            }
        }

        private string linkPaypal;
        public string LinkPaypal
        {
            get { return linkPaypal; }
            set
            {
                linkPaypal = value;
                OnPropertyChanged("LinkPaypal");
            }
        }

        private string fechaInicioActual;
        public string FechaInicioActual
        {
            get { return fechaInicioActual; }
            set
            {
                fechaInicioActual = value;
                OnPropertyChanged("FechaInicioActual");
            }
        }

        /// <summary>
        /// Holds the last payment date plus 365 or 30 days, as text. asignarFechasNuevas reuses it
        /// as the start date for changes applied at the next charge, and as the next charge date in
        /// both modes.
        /// </summary>
        private string fechaProxCobroActual;
        public string FechaProxCobroActual
        {
            get { return fechaProxCobroActual; }
            set
            {
                fechaProxCobroActual = value;
                OnPropertyChanged("FechaProxCobroActual");
            }
        }

        #endregion

        #region Para editar

        /// <summary>
        /// The "...Nueva" properties hold the edited subscription. Most are plain bound values. The
        /// setters of MonedaNueva, ProductoEdicionNueva, CantUsuariosNueva, AhorroNueva and
        /// PaisSeleccionadoObjNueva also recalculate the amounts, and TipoModificacion recalculates
        /// the dates.
        /// </summary>
        private string estadoNueva;
        public string EstadoNueva
        {
            get { return estadoNueva; }
            set
			{
                estadoNueva = value;
                OnPropertyChanged("EstadoNueva");
            }
        }

        private string nombreNueva;
        public string NombreNueva
        {
            get { return nombreNueva; }
            set
            {
                nombreNueva = value;
                OnPropertyChanged("NombreNueva");
            }
        }

        /// <summary>
        /// Each validated field has a pair of properties: ErrorType* receives the translated
        /// "Error" label and Error* the message. validarDatos sets them, and clearErrors empties
        /// the name, e-mail, confirmation, user-count and promotion pairs. An empty string means
        /// there is no error.
        /// </summary>
        private string errorTypeNombreNueva;
        public string ErrorTypeNombreNueva
        {
            get { return errorTypeNombreNueva; }
            set
            {
                errorTypeNombreNueva = value;
                OnPropertyChanged("ErrorTypeNombreNueva");
            }
        }

        private string errorNombreNueva;
        public string ErrorNombreNueva
        {
            get { return errorNombreNueva; }
            set
            {
                errorNombreNueva = value;
                OnPropertyChanged("ErrorNombreNueva");
            }
        }

        private string emailNueva;
        public string EmailNueva
        {
            get { return emailNueva; }
            set
            {
                emailNueva = value;
                OnPropertyChanged("EmailNueva");
            }
        }

        private string errorTypeEmailNueva;
        public string ErrorTypeEmailNueva
        {
            get { return errorTypeEmailNueva; }
            set
            {
                errorTypeEmailNueva = value;
                OnPropertyChanged("ErrorTypeEmailNueva");
            }
        }

        private string errorEmailNueva;
        public string ErrorEmailNueva
        {
            get { return errorEmailNueva; }
            set
            {
                errorEmailNueva = value;
                OnPropertyChanged("ErrorEmailNueva");
            }
        }

        private string emailConfNueva;
        public string EmailConfNueva
        {
            get { return emailConfNueva; }
            set
            {
                emailConfNueva = value;
                OnPropertyChanged("EmailConfNueva");
            }
        }

        private string errorTypeEmailConfNueva;
        public string ErrorTypeEmailConfNueva
        {
            get { return errorTypeEmailConfNueva; }
            set
            {
                errorTypeEmailConfNueva = value;
                OnPropertyChanged("ErrorTypeEmailConfNueva");
            }
        }

        private string errorEmailConfNueva;
        public string ErrorEmailConfNueva
        {
            get { return errorEmailConfNueva; }
            set
            {
                errorEmailConfNueva = value;
                OnPropertyChanged("ErrorEmailConfNueva");
            }
        }

        /// <summary>
        /// Filled directly from the ReadSusMonedasActivas response. getCurrencySelected searches it
        /// by Codigo.
        /// </summary>
        private BusinessContainer<SusMonedas> monedas;
        public BusinessContainer<SusMonedas> Monedas
        {
            get { return monedas; }
            set
            {
                monedas = value;
                OnPropertyChanged("Monedas");
            }
        }

        private SusMonedas monedaNueva;
        public SusMonedas MonedaNueva
        {
            get { return monedaNueva; }
            set
            {
                monedaNueva = value;
                OnPropertyChanged("MonedaNueva");
                // Triggers a recalculation. calcularResultados reads MonedaNueva.Codigo only when
                // an edition is selected, so setting the currency while ProductoEdicionNueva is
                // null just sets the amounts to zero.
                calcularResultados();
            }
        }

        private int monedaNuevaIndex;
        public int MonedaNuevaIndex
        {
            get { return monedaNuevaIndex; }
            set
            {
                monedaNuevaIndex = value;
                OnPropertyChanged("MonedaNuevaIndex");
            }
        }

        private string errorTypeMonedaNueva;
        public string ErrorTypeMonedaNueva
        {
            get { return errorTypeMonedaNueva; }
            set
            {
                errorTypeMonedaNueva = value;
                OnPropertyChanged("ErrorTypeMonedaNueva");
            }
        }

        private string errorMonedaNueva;
        public string ErrorMonedaNueva
        {
            get { return errorMonedaNueva; }
            set
            {
                errorMonedaNueva = value;
                OnPropertyChanged("ErrorMonedaNueva");
            }
        }

        /// <summary>
        /// Holds only editions flagged EdicionDePago, built by getSusProductosEdicionesDePago.
        /// ProductoEdicionNueva, by contrast, is looked up in the full edition container.
        /// </summary>
        private BusinessContainer<SusProductoEdicion> productosEdiciones;
        public BusinessContainer<SusProductoEdicion> ProductosEdiciones
        {
            get { return productosEdiciones; }
            set
            {
                productosEdiciones = value;
                OnPropertyChanged("ProductosEdiciones");
            }
        }

        private SusProductoEdicion productoEdicionNueva;
        public SusProductoEdicion ProductoEdicionNueva
        {
            get { return productoEdicionNueva; }
            set
            {
                productoEdicionNueva = value;
                OnPropertyChanged("ProductoEdicionNueva");
                // Reprices with the new edition. If no price row exists for it in the current
                // period and currency, all computed amounts drop to 0.
                calcularResultados();
            }
        }

        private string errorTypeProductoEdicionNueva;
        public string ErrorTypeProductoEdicionNueva
        {
            get { return errorTypeProductoEdicionNueva; }
            set
            {
                errorTypeProductoEdicionNueva = value;
                OnPropertyChanged("ErrorTypeProductoEdicionNueva");
            }
        }

        private string errorProductoEdicionNueva;
        public string ErrorProductoEdicionNueva
        {
            get { return errorProductoEdicionNueva; }
            set
            {
                errorProductoEdicionNueva = value;
                OnPropertyChanged("ErrorProductoEdicionNueva");
            }
        }

        private long cantUsuariosNueva;
        public long CantUsuariosNueva
        {
            get { return cantUsuariosNueva; }
            set
            {
                cantUsuariosNueva = value;
                OnPropertyChanged("CantUsuariosNueva");
                // Each change reprices: the first user costs Precio and each additional user costs
                // Precio2 (see calcularResultados).
                calcularResultados();
            }
        }

        private string errorTypeCantUsuariosNueva;
        public string ErrorTypeCantUsuariosNueva
        {
            get { return errorTypeCantUsuariosNueva; }
            set
            {
                errorTypeCantUsuariosNueva = value;
                OnPropertyChanged("ErrorTypeCantUsuariosNueva");
            }
        }

        private string errorCantUsuariosNueva;
        public string ErrorCantUsuariosNueva
        {
            get { return errorCantUsuariosNueva; }
            set
            {
                errorCantUsuariosNueva = value;
                OnPropertyChanged("ErrorCantUsuariosNueva");
            }
        }

        /// <summary>
        /// Net value before support, promotion and IVA. IVA is computed from this amount alone.
        /// </summary>
        private decimal valorSuscripcionNueva;
        public decimal ValorSuscripcionNueva
        {
            get { return valorSuscripcionNueva; }
            set
            {
                valorSuscripcionNueva = value;
                OnPropertyChanged("ValorSuscripcionNueva");
            }
        }

        private List<string> tiposSoporte;
        public List<string> TiposSoporte
        {
            get { return tiposSoporte; }
            set
            {
                tiposSoporte = value;
                OnPropertyChanged("TiposSoporte");
            }
        }

        private string tipoSoporteNueva;
        public string TipoSoporteNueva
        {
            get { return tipoSoporteNueva; }
            set
            {
                tipoSoporteNueva = value;
                OnPropertyChanged("TipoSoporteNueva");
            }
        }

        private decimal valorSoporteNueva;
        public decimal ValorSoporteNueva
        {
            get { return valorSoporteNueva; }
            set
            {
                valorSoporteNueva = value;
                OnPropertyChanged("ValorSoporteNueva");
            }
        }

        private string promocionNueva;
        public string PromocionNueva
        {
            get { return promocionNueva; }
            set
            {
                promocionNueva = value;
                OnPropertyChanged("PromocionNueva");
            }
        }

        private string errorTypePromocionNueva;
        public string ErrorTypePromocionNueva
        {
            get { return errorTypePromocionNueva; }
            set
            {
                errorTypePromocionNueva = value;
                OnPropertyChanged("ErrorTypePromocionNueva");
            }
        }

        private string errorPromocionNueva;
        public string ErrorPromocionNueva
        {
            get { return errorPromocionNueva; }
            set
            {
                errorPromocionNueva = value;
                OnPropertyChanged("ErrorPromocionNueva");
            }
        }

        /// <summary>
        /// Added unchanged into the total by calcularResultados, so only a negative value here
        /// lowers the total.
        /// </summary>
        private decimal valorPromocionNueva;
        public decimal ValorPromocionNueva
        {
            get { return valorPromocionNueva; }
            set
            {
                valorPromocionNueva = value;
                OnPropertyChanged("ValorPromocionNueva");
            }
        }

        private decimal ivaPorcentajeNueva;
        public decimal IvaPorcentajeNueva
        {
            get { return ivaPorcentajeNueva; }
            set
            {
                ivaPorcentajeNueva = value;
                OnPropertyChanged("IvaPorcentajeNueva");
            }
        }

        private decimal ivaValorNueva;
        public decimal IvaValorNueva
        {
            get { return ivaValorNueva; }
            set
            {
                ivaValorNueva = value;
                OnPropertyChanged("IvaValorNueva");
            }
        }

        private decimal valorTotalSuscripcionNueva;
        public decimal ValorTotalSuscripcionNueva
        {
            get { return valorTotalSuscripcionNueva; }
            set
            {
                valorTotalSuscripcionNueva = value;
                OnPropertyChanged("ValorTotalSuscripcionNueva");
            }
        }

        private string ahorroDescrNueva;
        public string AhorroDescrNueva
        {
            get { return ahorroDescrNueva; }
            set
            {
                ahorroDescrNueva = value;
                OnPropertyChanged("AhorroDescrNueva");
            }
        }

        private bool ahorroNueva;
        public bool AhorroNueva
        {
            get { return ahorroNueva; }
            set
            {
                ahorroNueva = value;
                OnPropertyChanged("AhorroNueva");
                // Resets the next charge date from today: 365 days ahead for annual billing, 30
                // days otherwise, formatted with DateTime.ToString in the current culture.
                // objectToScreen later sets FechaProxCobroNueva and TipoModificacion, which
                // overwrite this date.
                if (ahorroNueva)
                    FechaProxCobroNueva = DateTime.Today.AddDays(365).ToString();
                else
                    FechaProxCobroNueva = DateTime.Today.AddDays(30).ToString();
                // Reprices afterwards with period "A" or "M", according to the new flag.
                calcularResultados();
            }
        }

        private string paisSeleccionadoNueva;
        public string PaisSeleccionadoNueva
        {
            get { return paisSeleccionadoNueva; }
            set
            {
                paisSeleccionadoNueva = value;
                OnPropertyChanged("PaisSeleccionadoNueva");
            }
        }

        private SusPaises paisSeleccionadoObjNueva;
        public SusPaises PaisSeleccionadoObjNueva
        {
            get { return paisSeleccionadoObjNueva; }
            set
            {
                paisSeleccionadoObjNueva = value;
                OnPropertyChanged("PaisSeleccionadoObjNueva");
                // The IVA percentage must be refreshed before calcularResultados, which reads
                // IvaPorcentajeNueva to compute IvaValorNueva. Swapping these two calls would
                // price the subscription with the previous country's rate.
                obtenerPorcentajeIVA();
                calcularResultados();
            }
        }

        private string idFiscalNueva;
        public string IdFiscalNueva
        {
            get { return idFiscalNueva; }
            set
            {
                idFiscalNueva = value;
                OnPropertyChanged("IdFiscalNueva");
            }
        }

        private string errorTypeIdFiscalNueva;
        public string ErrorTypeIdFiscalNueva
        {
            get { return errorTypeIdFiscalNueva; }
            set
            {
                errorTypeIdFiscalNueva = value;
                OnPropertyChanged("ErrorTypeIdFiscalNueva");
            }
        }

        private string errorIdFiscalNueva;
        public string ErrorIdFiscalNueva
        {
            get { return errorIdFiscalNueva; }
            set
            {
                errorIdFiscalNueva = value;
                OnPropertyChanged("ErrorIdFiscalNueva");
            }
        }

        private List<string> mediosPago;
        public List<string> MediosPago
        {
            get { return mediosPago; }
            set
            {
                mediosPago = value;
                OnPropertyChanged("MediosPago");
            }
        }

        private string medioPagoNueva;
        public string MedioPagoNueva
        {
            get { return medioPagoNueva; }
            set
            {
                medioPagoNueva = value;
                OnPropertyChanged("MedioPagoNueva");
            }
        }

        private string fechaInicioNueva;
        public string FechaInicioNueva
        {
            get { return fechaInicioNueva; }
            set
            {
                fechaInicioNueva = value;
                OnPropertyChanged("FechaInicioNueva");
            }
        }

        private string fechaProxCobroNueva;
        public string FechaProxCobroNueva
        {
            get { return fechaProxCobroNueva; }
            set
            {
                fechaProxCobroNueva = value;
                OnPropertyChanged("FechaProxCobroNueva");
            }
        }

        /// <summary>
        /// The entries are translated texts. asignarFechasNuevas compares TipoModificacion against
        /// the same Translate call, so the list text and the comparison text have to stay
        /// identical.
        /// </summary>
        private List<string> tiposModificacion;
        public List<string> TiposModificacion
        {
            get { return tiposModificacion; }
            set
            {
                tiposModificacion = value;
                OnPropertyChanged("TiposModificacion");
            }
        }

        private string tipoModificacion;
        public string TipoModificacion
        {
            get { return tipoModificacion; }
            set
            {
                tipoModificacion = value;
                OnPropertyChanged("TipoModificacion");
                // Recomputes FechaInicioNueva and FechaProxCobroNueva every time the modification
                // type changes.
                asignarFechasNuevas();
            }
        }

        private string errorTypeTipoModificacionNueva;
        public string ErrorTypeTipoModificacionNueva
        {
            get { return errorTypeTipoModificacionNueva; }
            set
            {
                errorTypeTipoModificacionNueva = value;
                OnPropertyChanged("ErrorTypeTipoModificacionNueva");
            }
        }

        private string errorTipoModificacionNueva;
        public string ErrorTipoModificacionNueva
        {
            get { return errorTipoModificacionNueva; }
            set
            {
                errorTipoModificacionNueva = value;
                OnPropertyChanged("ErrorTipoModificacionNueva");
            }
        }

        /// <summary>
        /// objectToScreen sets this to false right after choosing "En el siguiente cobro" as the
        /// modification type.
        /// </summary>
        private bool tipoModificacionEnabled;
        public bool TipoModificacionEnabled
        {
            get { return tipoModificacionEnabled; }
            set
            {
                tipoModificacionEnabled = value;
                OnPropertyChanged("TipoModificacionEnabled");
            }
        }

        #endregion

        #endregion

        #region Carga de datos

        /// <summary>
        /// Starts the six lookup reads without waiting between them. IsBusy stays true until the
        /// subscription read finishes or an error is reported. The order of the Begin calls does
        /// not matter, because the callback sorts responses by result type, not by arrival order.
        /// The last three reads pass an empty string and 0 as extra arguments.
        /// </summary>
        public void cargaDeDatos()
        {
            try
            {
                IsBusy = true;
                // Set before any Begin call, so a callback that completes early cannot bring the
                // count to 0 too soon.
                sem = 6;
                BrickControlService.Begin("ReadSusProductoEdicionesActivas", readDatosGlobalesCallback, null);
                BrickControlService.Begin("ReadSusProductoEdicionesPreciosActivas", readDatosGlobalesCallback, null);
                BrickControlService.Begin("ReadSusMonedasActivas", readDatosGlobalesCallback, null);
                BrickControlService.Begin("ReadSusZonasImpuestos", readDatosGlobalesCallback, null, new object[] { string.Empty, 0 });
                BrickControlService.Begin("ReadSusDistribuidores", readDatosGlobalesCallback, null, new object[] { string.Empty, 0 });
                BrickControlService.Begin("ReadSusPromocionesActivas", readDatosGlobalesCallback, null, new object[] { string.Empty, 0 });
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = ex;
            }
        }

        /// <summary>
        /// Shared by all six reads. It tells responses apart by the runtime type of ReturnValue, so
        /// two reads returning the same container type would overwrite each other's field.
        /// </summary>
        void readDatosGlobalesCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(
                () =>
                {
                    try
                    {
                        // A failed read arrives as an Exception in ReturnValue. Rethrowing it
                        // sends it to the catch below, which clears IsBusy and reports it without
                        // decrementing sem.
                        if (clientEventArgs.ReturnValue is Exception)
                        {
                            throw (clientEventArgs.ReturnValue as Exception);
                        }

                        if (clientEventArgs.ReturnValue is BusinessContainer<SusProductoEdicion>)
                        {
                            susProductoEdicionContainer = clientEventArgs.LoadResult<BusinessContainer<SusProductoEdicion>>();
                        }
                        else if (clientEventArgs.ReturnValue is BusinessContainer<SusProductoEdicionPrecio>)
                        {
                            susProductoEdicionPrecioContainer = clientEventArgs.LoadResult<BusinessContainer<SusProductoEdicionPrecio>>();
                        }
                        else if (clientEventArgs.ReturnValue is BusinessContainer<SusMonedas>)
                        {
                            Monedas = clientEventArgs.LoadResult<BusinessContainer<SusMonedas>>();
                        }
                        else if (clientEventArgs.ReturnValue is BusinessContainer<SusZonasImpuestos>)
                        {
                            susZonasImpuestosContainer = clientEventArgs.LoadResult<BusinessContainer<SusZonasImpuestos>>();
                        }
                        else if (clientEventArgs.ReturnValue is BusinessContainer<SusDistribuidor>)
                        {
                            susDistribuidorContainer = clientEventArgs.LoadResult<BusinessContainer<SusDistribuidor>>();
                        }
                        else if (clientEventArgs.ReturnValue is BusinessContainer<SusPromocion>)
                        {
                            susPromocionContainer = clientEventArgs.LoadResult<BusinessContainer<SusPromocion>>();
                        }
                        // A response of an unlisted type still counts down here. The same object
                        // is locked in calcularResultados. When the sixth response arrives, the
                        // pick lists are filled first and only then is the subscription read
                        // started, because objectToScreen resolves currency, edition and price
                        // from these containers.
                        lock (this)
                        {
                            sem--;
                            if (sem == 0)
                            {
                                datosGlobalesToScreen();
                                cargarMiSuscripcion();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        IsBusy = false;
                        InformException = ex;
                    }
                });
        }

        /// <summary>
        /// Builds fixed lists: PayPal is the only payment method, free support is the only support
        /// type, and the two modification types are "at next charge" and "immediately", all
        /// translated except "Paypal".
        /// </summary>
        private void datosGlobalesToScreen()
        {
            ProductosEdiciones = getSusProductosEdicionesDePago();
            List<string> listaMedioPago = new List<string>();
            listaMedioPago.Add("Paypal");
            MediosPago = listaMedioPago;
            List<string> listaTipoSoporte = new List<string>();
            listaTipoSoporte.Add(Translator.Translate("Gratuito"));
            TiposSoporte = listaTipoSoporte;
            List<string> listaTipoModificacion = new List<string>();
            listaTipoModificacion.Add(Translator.Translate("En el siguiente cobro"));
            listaTipoModificacion.Add(Translator.Translate("De forma inmediata"));
            TiposModificacion = listaTipoModificacion;
        }

        #endregion

        #region Cargar mi suscripcion

        /// <summary>
        /// Reads subscriptions by the user's RegID, with an empty string and 0 as further
        /// arguments. It is called automatically once the lookups have loaded, and objectToScreen
        /// depends on those lookups being present.
        /// </summary>
        public void cargarMiSuscripcion()
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("ReadWebSuscripcionesByRegId", readWebSuscripcionesByRegIdCallback, null, new object[] { UserInfo.RegID, string.Empty, 0 });
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = ex;
            }
        }

        void readWebSuscripcionesByRegIdCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(
                () =>
                {
                    try
                    {
                        // IsBusy is cleared before anything else, so it goes off whether the read
                        // succeeds, returns nothing or fails.
                        IsBusy = false;
                        if (clientEventArgs.ReturnValue is Exception)
                        {
                            throw (clientEventArgs.ReturnValue as Exception);
                        }
                        BusinessContainer<WebSuscripciones> susCont = clientEventArgs.LoadResult<BusinessContainer<WebSuscripciones>>();
                        // Only the first subscription is used. A null or empty result leaves
                        // webSuscripcionActual unchanged and fills no properties.
                        if (susCont != null && susCont.Count > 0)
                        {
                            webSuscripcionActual = susCont[0];
                            objectToScreen();
                        }
                    }
                    catch (Exception ex)
                    {
                        InformException = ex;
                    }
                });
        }

        private void objectToScreen()
        {
            if (webSuscripcionActual != null)
            {
                // The historic entry at index SusHisActual supplies product, edition, quantity,
                // amounts and start date. The subscription header supplies name, e-mail, currency,
                // period, country, payment method and last payment date.
                WebSuscripcionesHistorico webSuscripcionIni = webSuscripcionActual.SusHistoricos[webSuscripcionActual.SusHisActual];
                SusMonedas monedaSeleccionada = getCurrencySelected(webSuscripcionActual.SusMontoMoneda);
                SusProductoEdicion susProductoEdicion = getSusProductoEdicion(webSuscripcionIni.SusProductoCodigo, webSuscripcionIni.SusEdicionCodigo);
                // Only the exact text "1 Y" counts as annual. Any other period, including null,
                // maps to monthly "M".
                string periodo = (webSuscripcionActual.SusPeriodoRegular == "1 Y") ? "A" : "M";
                SusProductoEdicionPrecio susProductoEdicionPrecio = getSusProductoEdicionPrecio(susProductoEdicion, periodo, monedaSeleccionada.Codigo);

                #region ACTUAL

                EstadoActual = Translator.Translate(webSuscripcionActual.SusEstado);
                NombreActual = webSuscripcionActual.SusNombre + " " + webSuscripcionActual.SusApellido;
                EmailActual = webSuscripcionActual.SusMail;
                EmailConfActual = webSuscripcionActual.SusMail;
                MonedaActual = monedaSeleccionada.Descripcion;
                ProductoEdicionActual = susProductoEdicion.EdicionText;
                CantUsuariosActual = webSuscripcionIni.SusProductoCantidad;
                // SusProductoImporte includes tax. For example, 121.00 with 21.00 of IVA shows
                // 100.00 as the net value.
                ValorSuscripcionActual = webSuscripcionIni.SusProductoImporte - webSuscripcionIni.SusProductoIvaImporte;

                TipoSoporteActual = Translator.Translate("Gratuito");
                PromocionActual = webSuscripcionActual.SusPromocion;
                IvaPorcentajeActual = webSuscripcionIni.SusProductoIvaPorcentaje;
                IvaValorActual = webSuscripcionIni.SusProductoIvaImporte;
                ValorTotalSuscripcionActual = webSuscripcionIni.SusProductoImporte;
                AhorroActual = (webSuscripcionActual.SusPeriodoRegular == "1 Y");
                PaisSeleccionadoActual = webSuscripcionActual.SusPaisCodigo;
                IdFiscalActual = webSuscripcionActual.SusIdFiscal;
                MedioPagoActual = webSuscripcionActual.SusMedioPago;
                FechaInicioActual = webSuscripcionIni.SusProductoFechaDesde.ToString();
                FechaProxCobroActual = webSuscripcionActual.SusFechaUltimoPago.AddDays(30).ToString();
                // The next charge is the last payment date plus 365 days for annual billing or 30
                // for monthly. For example, a monthly subscription last paid on the 1st of a
                // 31-day month gives the 31st.
                string fechaFin;
                if (AhorroActual)
                    fechaFin = webSuscripcionActual.SusFechaUltimoPago.AddDays(365).ToString();
                else
                    fechaFin = webSuscripcionActual.SusFechaUltimoPago.AddDays(30).ToString();
                FechaProxCobroActual = fechaFin;

                #endregion

                #region A EDITAR

                EstadoNueva = Translator.Translate("Activa");
                // Only the first name is copied here, whereas NombreActual shows first and last
                // name.
                NombreNueva = webSuscripcionActual.SusNombre;
                EmailNueva = webSuscripcionActual.SusMail;
                EmailConfNueva = webSuscripcionActual.SusMail;
                // Order matters. MonedaNueva is set before ProductoEdicionNueva, so the
                // recalculation triggered by the edition already has a currency. CantUsuariosNueva
                // and AhorroNueva then reprice with the copied quantity and period.
                MonedaNueva = getCurrencySelected(webSuscripcionActual.SusMontoMoneda);
                ProductoEdicionNueva = getSusProductoEdicion(webSuscripcionIni.SusProductoCodigo, webSuscripcionIni.SusEdicionCodigo);
                CantUsuariosNueva = CantUsuariosActual;
                // Uses the backing field of AhorroActual, which holds the same value. The setter
                // also resets FechaProxCobroNueva from today.
                AhorroNueva = ahorroActual;
                TipoSoporteNueva = Translator.Translate("Gratuito");
                // The country for the edit comes from the logged-in user, not from the stored
                // subscription's SusPaisCodigo.
                PaisSeleccionadoNueva = UserInfo.PaisUsuario;
                MedioPagoNueva = webSuscripcionActual.SusMedioPago;
                // These dates are set after AhorroNueva, whose setter had computed
                // FechaProxCobroNueva from today. The TipoModificacion setter on the next line
                // rewrites both dates again through asignarFechasNuevas.
                FechaInicioNueva = FechaProxCobroActual;
                FechaProxCobroNueva = FechaProxCobroActual;
                TipoModificacion = Translator.Translate("En el siguiente cobro");
                TipoModificacionEnabled = false;
                // The stored method is lowercased and compared with "paypal". Any other value
                // raises MostrarMensajeSuscripcionManual for the view to handle.
                if (!webSuscripcionActual.SusMedioPago.ToLower().Equals("paypal"))
                {
                    MostrarMensajeSuscripcionManual(string.Empty, null);
                }

                #endregion
            }
        }

        
        #endregion

        #region Validaciones y metodos auxiliares

        /// <summary>
        /// Runs every check instead of stopping at the first failure, so all invalid fields show
        /// their messages at once. Returns true only when none of the checks fail.
        /// </summary>
        public bool validarDatos()
        {
            clearErrors();
            bool valido = true;
            if (string.IsNullOrWhiteSpace(NombreNueva))
            {
                ErrorTypeNombreNueva = ERROR;
                ErrorNombreNueva = ERROR_OBLIGATORIO;
                valido = false;
            }
            // The format check runs only on a non-blank value, which also keeps a null string away
            // from Regex.IsMatch.
            if (string.IsNullOrWhiteSpace(EmailNueva))
            {
                ErrorTypeEmailNueva = ERROR;
                ErrorEmailNueva = ERROR_OBLIGATORIO;
                valido = false;
            }
            else if (!isValidEmail(EmailNueva))
            {
                ErrorTypeEmailNueva = ERROR;
                ErrorEmailNueva = ERROR_INVALID_EMAIL;
                valido = false;
            }
            if (string.IsNullOrWhiteSpace(EmailConfNueva))
            {
                ErrorTypeEmailConfNueva = ERROR;
                ErrorEmailConfNueva = ERROR_OBLIGATORIO;
                valido = false;
            }
            else if (EmailNueva != EmailConfNueva)
            {
                ErrorTypeEmailConfNueva = ERROR;
                ErrorEmailConfNueva = ERROR_EMAIL_CONF;
                valido = false;
            }
            // Only exactly 0 is rejected here.
            if (CantUsuariosNueva == 0)
            {
                ErrorTypeCantUsuariosNueva = ERROR;
                ErrorCantUsuariosNueva = ERROR_CANTIDAD_CERO;
                valido = false;
            }
            // An empty promotion code is allowed. A non-empty code must match a Codigo in the
            // loaded promotions, compared exactly and case-sensitively.
            if (!string.IsNullOrEmpty(PromocionNueva) && !existsPromocionActiva(PromocionNueva))
            {
                ErrorTypePromocionNueva = ERROR;
                ErrorPromocionNueva = ERROR_PROMOCION_NO_EXISTE;
                valido = false;
            }
            // A blank country makes the result false without setting any error message property.
            if (string.IsNullOrWhiteSpace(PaisSeleccionadoNueva))
            {
                valido = false;
            }

            return valido;
        }

        private void clearErrors()
        {
            ErrorTypeNombreNueva = string.Empty;
            ErrorNombreNueva = string.Empty;
            ErrorTypeEmailNueva = string.Empty;
            ErrorEmailNueva = string.Empty;
            ErrorTypeEmailConfNueva = string.Empty;
            ErrorEmailConfNueva = string.Empty;
            ErrorTypeCantUsuariosNueva = string.Empty;
            ErrorCantUsuariosNueva = string.Empty;
            ErrorTypePromocionNueva = string.Empty;
            ErrorPromocionNueva = string.Empty;
        }

        /// <summary>
        /// The ^ and $ anchors require the whole string to match. Callers must pass a non-null
        /// string.
        /// </summary>
        private bool isValidEmail(string email)
        {
            return Regex.IsMatch(email, EMAIL_PATTERN);
        }

        /// <summary>
        /// For "En el siguiente cobro" the change starts on the current next charge date; for any
        /// other value it starts today. In both cases the next charge date stays
        /// FechaProxCobroActual. An exception here is reported, not thrown.
        /// </summary>
        private void asignarFechasNuevas()
        {
            try
            {
                if (TipoModificacion == Translator.Translate("En el siguiente cobro"))
                {
                    FechaInicioNueva = FechaProxCobroActual;
                    FechaProxCobroNueva = FechaProxCobroActual;
                }
                else
                {
                    FechaInicioNueva = DateTime.Today.ToString();
                    FechaProxCobroNueva = FechaProxCobroActual;
                }
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// Total = subscription value + support + promotion + IVA on the subscription value,
        /// rounded to 2 decimals. Without an edition or a matching price row, every computed amount
        /// is reset to 0, so stale figures never stay on screen.
        /// </summary>
        private void calcularResultados()
        {
            try
            {
                lock (this)
                {
                    //cantidad de Pcs * precio + soporte + IVA
                    if (ProductoEdicionNueva != null)
                    {
                        string periodo = AhorroNueva ? "A" : "M";
                        SusProductoEdicionPrecio precio = getSusProductoEdicionPrecio(ProductoEdicionNueva, periodo, MonedaNueva.Codigo);
                        if (precio != null)
                        {
                            // Example: Precio 10, Precio2 8 and 3 users give 10 + 2 × 8 = 26. A
                            // single user gives 10, and 0 users give 0.
                            if (CantUsuariosNueva > 1)
                                ValorSuscripcionNueva = precio.Precio + (CantUsuariosNueva - 1) * precio.Precio2;
                            else
                                ValorSuscripcionNueva = (CantUsuariosNueva) * precio.Precio;

                            // IVA applies only to the subscription value, not to support or
                            // promotion amounts. For example, 26 × 21 / 100 = 5.46.
                            IvaValorNueva = ValorSuscripcionNueva * IvaPorcentajeNueva / 100;
                            // Continuing the example: 26 + 0 + 0 + 5.46 = 31.46.
                            ValorTotalSuscripcionNueva = Math.Round(ValorSuscripcionNueva + ValorSoporteNueva + ValorPromocionNueva + IvaValorNueva, 2);

                            // For annual billing the saving shown is total × (−0.15 / 0.85), as if
                            // the total were 85% of an undiscounted price. 31.46 gives about
                            // −5.55, which is appended as "(-5.55)" using the current culture's
                            // decimal separator. Monthly billing leaves the base text unchanged.
                            decimal valorAhorro = AhorroNueva ? ((decimal)ValorTotalSuscripcionNueva * (-0.15M / 0.85M)) : 0;
                            if (valorAhorro != 0)
                                AhorroDescrNueva = AHORRO_DESCRIPCION + " (" + Math.Round(valorAhorro, 2).ToString("0.00") + ")";
                            else
                                AhorroDescrNueva = AHORRO_DESCRIPCION;
                        }
                        else
                        {
                            // No price row exists for this edition, period and currency.
                            ValorSuscripcionNueva = 0;
                            AhorroDescrNueva = AHORRO_DESCRIPCION;
                            IvaValorNueva = 0;
                            ValorTotalSuscripcionNueva = 0;
                        }
                    }
                    else
                    {
                        ValorSuscripcionNueva = 0;
                        AhorroDescrNueva = AHORRO_DESCRIPCION;
                        IvaValorNueva = 0;
                        ValorTotalSuscripcionNueva = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// Looks up the tax zone of the selected country. Having no country object or an unknown
        /// zone both give 0%. Callers recalculate afterwards, because this method only updates
        /// IvaPorcentajeNueva.
        /// </summary>
        private void obtenerPorcentajeIVA()
        {
            try
            {
                if (PaisSeleccionadoObjNueva != null)
                {
                    SusZonasImpuestos impSeleccionado = getSusZonaImpuestos(PaisSeleccionadoObjNueva.ZonaImpuestos);
                    if (impSeleccionado != null)
                    {
                        IvaPorcentajeNueva = impSeleccionado.PorcentajeIVA;
                    }
                    else
                    {
                        IvaPorcentajeNueva = 0;
                    }
                }
                else
                {
                    IvaPorcentajeNueva = 0;
                }
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        #endregion

        #region Modificar

        /// <summary>
        /// IsBusy stays true across the e-mail check and the PayPal request, and the callback that
        /// ends the chain clears it. This method does not call validarDatos itself.
        /// </summary>
        public void modificarSuscripcionDePago()
        {
            try
            {
                IsBusy = true;
                // Only a changed e-mail is checked against other registrations. The comparison is
                // ordinal and case-sensitive, so a change in letter case alone also triggers the
                // check.
                if (EmailActual != EmailNueva)
                {
                    BrickControlService.Begin("ExistsUserInOtherWebRegistro", existsUserInOtherWebRegistroCallback, null, new object[] { EmailNueva, UserInfo.RegID });
                }
                else
                {
                    modificarSuscripcionDePagoInt();
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = ex;
            }
        }

        void existsUserInOtherWebRegistroCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(
                () =>
                {
                    try
                    {
                        if (clientEventArgs.ReturnValue is Exception)
                        {
                            throw (clientEventArgs.ReturnValue as Exception);
                        }

                        // A true result stops the change and shows ERROR_EMAIL_EXISTS on the
                        // e-mail field. A false result continues with the PayPal request.
                        bool result = clientEventArgs.LoadResult<bool>();
                        if (!result)
                        {
                            modificarSuscripcionDePagoInt();
                        }
                        else
                        {
                            IsBusy = false;
                            ErrorTypeEmailNueva = ERROR;
                            ErrorEmailNueva = ERROR_EMAIL_EXISTS;
                        }
                    }
                    catch (Exception ex)
                    {
                        IsBusy = false;
                        InformException = ex;
                    }
                });
        }

        private void modificarSuscripcionDePagoInt()
        {
            try
            {
                // The arguments are positional and must keep this order for the service operation.
                // The total sent is the client-computed ValorTotalSuscripcionNueva, and the
                // edition is passed as the whole object rather than its codes.
                BrickControlService.Begin("ModificarSuscripcionEnPaypal", modificarSuscripcionEnPaypalCallback, null,
                    new object[] { webSuscripcionActual.SuscrKey, NombreNueva, 
                                    EmailNueva, IdFiscalNueva, 
                                    PromocionNueva, PaisSeleccionadoNueva,
                                    IvaPorcentajeNueva, IvaValorNueva,
                                    ProductoEdicionNueva, MonedaNueva.Codigo,
                                    CantUsuariosNueva, ValorTotalSuscripcionNueva, AhorroNueva, UserInfo.Idioma.Idioma});
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = ex;
            }
        }

        void modificarSuscripcionEnPaypalCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(
                () =>
                    {
                        try
                        {
                            IsBusy = false;
                            if (clientEventArgs.ReturnValue is Exception)
                            {
                                throw (clientEventArgs.ReturnValue as Exception);
                            }
                            // Index 0 is the URL the form posts to, and index 1 is the encrypted
                            // payload. A result with fewer than two elements throws, and the
                            // exception is reported.
                            string[] data = clientEventArgs.LoadResult<string[]>();

                            // False means the form submit threw, which the message attributes to a
                            // popup blocker.
                            if (!gotoPaypal(data[0], data[1]))
                            {
                                MsgException = Translator.Translate("Por favor desbloquee las ventanas emergentes o agregue una excepción para suscripciones.example, luego intente de nuevo.");
                            }
                        }
                        catch (Exception ex)
                        {
                            InformException = ex;
                        }
                    });
        }

        /// <summary>
        /// Builds a POST form in the host HTML page with hidden cmd "_s-xclick" and encrypted
        /// fields, targeted at a new window, then submits it through the DOM. Returns false only
        /// when the submit call throws.
        /// </summary>
        private bool gotoPaypal(String paypalBaseUrl, String encrypted)
        {
            //Create a temp form for paypal
            HtmlElement element = HtmlPage.Document.CreateElement("form");
            element.SetAttribute("id", "subscription");
            element.SetAttribute("action", paypalBaseUrl);
            element.SetAttribute("method", "post");
            element.SetAttribute("name", "subscription");
            element.SetAttribute("target", "_blank");

            //Create inputs
            HtmlElement input1 = HtmlPage.Document.CreateElement("input");
            input1.SetAttribute("id", "cmd");
            input1.SetAttribute("type", "hidden");
            input1.SetAttribute("name", "cmd");
            input1.SetAttribute("value", "_s-xclick");
            HtmlElement input2 = HtmlPage.Document.CreateElement("input");
            input2.SetAttribute("id", "encrypted");
            input2.SetAttribute("type", "hidden");
            input2.SetAttribute("name", "encrypted");
            input2.SetAttribute("value", encrypted);

            //Add input controls
            element.AppendChild(input1);
            // The two hidden values are posted because the inputs are children of the form.
            element.AppendChild(input2);

            //Add control and form to document
            HtmlPage.Document.Body.AppendChild(element);

            bool blnRslt = true;
            try
            {
                //Submit paypal form
                element.Invoke("submit");
            }
            catch
            {
                blnRslt = false;
            }
            return blnRslt;
        }

        #endregion

        #region Buscar información en objetos

        /// <summary>
        /// A linear scan that returns the first currency whose Codigo equals code. It returns null
        /// if Monedas has not loaded or nothing matches.
        /// </summary>
        private SusMonedas getCurrencySelected(string code)
        {
            SusMonedas moneda = null;
            if (Monedas != null)
            {
                foreach (SusMonedas monedaActual in Monedas)
                {
                    if (monedaActual.Codigo == code)
                    {
                        moneda = monedaActual;
                        break;
                    }
                }
            }
            return moneda;
        }

        /// <summary>
        /// When no product/edition pair matches, falls back to the first loaded edition. The result
        /// is null only when the container is missing or empty.
        /// </summary>
        private SusProductoEdicion getSusProductoEdicion(string producto, string edicion)
        {
            SusProductoEdicion susProductoEdicion = null;
            if (susProductoEdicionContainer != null)
            {
                foreach (SusProductoEdicion susProdEdi in susProductoEdicionContainer)
                {
                    if (susProdEdi.ProductoCodigo == producto && susProdEdi.EdicionCodigo == edicion)
                    {
                        susProductoEdicion = susProdEdi;
                        break;
                    }
                }
                if (susProductoEdicion == null && susProductoEdicionContainer.Count > 0)
                {
                    susProductoEdicion = susProductoEdicionContainer[0];
                }
            }
            return susProductoEdicion;
        }

        /// <summary>
        /// All four keys must match: product, edition, period ("A" or "M") and currency code. The
        /// first match wins; null means there is no price row or the containers have not loaded.
        /// </summary>
        private SusProductoEdicionPrecio getSusProductoEdicionPrecio(SusProductoEdicion susProductoEdicion, string periodo, string moneda)
        {
            SusProductoEdicionPrecio susProductoEdicionPrecio = null;
            if (susProductoEdicionPrecioContainer != null && susProductoEdicion != null)
            {
                foreach (SusProductoEdicionPrecio susProdEdiPrec in susProductoEdicionPrecioContainer)
                {
                    if (susProductoEdicion.ProductoCodigo == susProdEdiPrec.ProductoCodigo && susProductoEdicion.EdicionCodigo == susProdEdiPrec.EdicionCodigo &&
                        susProdEdiPrec.PrecioPeriodo == periodo && susProdEdiPrec.PrecioMoneda == moneda)
                    {
                        susProductoEdicionPrecio = susProdEdiPrec;
                        break;
                    }
                }
            }
            return susProductoEdicionPrecio;
        }

        /// <summary>
        /// Builds a new container on each call. It is empty when the editions have not loaded or
        /// none is flagged EdicionDePago.
        /// </summary>
        private BusinessContainer<SusProductoEdicion> getSusProductosEdicionesDePago()
        {
            BusinessContainer<SusProductoEdicion> susProductoEdicionDePago = new BusinessContainer<SusProductoEdicion>();
            if (susProductoEdicionContainer != null)
            {
                foreach (SusProductoEdicion susProdEdi in susProductoEdicionContainer)
                {
                    if (susProdEdi.EdicionDePago)
                    {
                        susProductoEdicionDePago.Add(susProdEdi);
                    }
                }
            }
            return susProductoEdicionDePago;
        }

        /// <summary>
        /// Does not stop at the first match, so when zone codes repeat, the last matching entry in
        /// the container is returned.
        /// </summary>
        private SusZonasImpuestos getSusZonaImpuestos(string codigoZonaImpuestos)
        {
            SusZonasImpuestos susZonaImpuestos = null;
            if (susZonasImpuestosContainer != null)
            {
                foreach (SusZonasImpuestos susZoneTax in susZonasImpuestosContainer)
                {
                    if (susZoneTax.Codigo == codigoZonaImpuestos)
                    {
                        susZonaImpuestos = susZoneTax;
                    }
                }
            }
            return susZonaImpuestos;
        }

        /// <summary>
        /// Requires both a matching code and Activo set to true. Returns false when the
        /// distributors have not loaded.
        /// </summary>
        private bool existsSusDistribuidorActivo(string codDistribuidor)
        {
            bool retorno = false;
            if (susDistribuidorContainer != null)
            {
                foreach (SusDistribuidor susDistribuidor in susDistribuidorContainer)
                {
                    if (susDistribuidor.Codigo == codDistribuidor && susDistribuidor.Activo)
                    {
                        retorno = true;
                        break;
                    }
                }
            }
            return retorno;
        }

        /// <summary>
        /// Checks only the code. The container holds whatever ReadSusPromocionesActivas returned,
        /// and this method tests no active flag itself.
        /// </summary>
        private bool existsPromocionActiva(string codPromocion)
        {
            bool retorno = false;
            if (susPromocionContainer != null)
            {
                foreach (SusPromocion susPromocion in susPromocionContainer)
                {
                    if (susPromocion.Codigo == codPromocion)
                    {
                        retorno = true;
                        break;
                    }
                }
            }
            return retorno;
        }

        #endregion
	}
}
