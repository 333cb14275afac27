/*
 * Drives a screen where a user on a free trial sees that trial and sets up a paid subscription.
 * cargaDeDatos starts seven catalog reads whose replies all go to readDatosGlobalesCallback, and
 * the shared counter sem lets only the last reply move on. That step shows the catalogs and reads
 * the user's subscription, and its callback fills the current-trial fields and seeds the
 * new-subscription defaults. Changing currency, edition, user count or billing period recalculates
 * the price through calcularResultados; changing country or fiscal ID goes through
 * obtenerPorcentajeIVA, which may ask the server about the VAT number before recalculating.
 * validarDatos checks the form, and iniciarSuscripcionDePago sends the choice to the service and
 * posts the returned data to PayPal through a hidden HTML form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Browser;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Auxiliares;
using WCFBrickControlServices;
using Zalvovex.WCFClientCommons;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.WebVentas;
using Translator = Utility.Translator;

namespace Zalvovex.BrickControl.Silverlight.ModuloMiBrickControl
{
    /// <summary>
    /// Each public property raises OnPropertyChanged with its own name so bound controls refresh,
    /// and a few setters also trigger recalculation as noted on them.
    /// </summary>
    public class SuscripcionGratuitaViewModel : ViewModelBase
    {
        #region Propiedades

        /// <summary>
        /// Taken from the first record returned by ReadWebSuscripcionesByRegId; its first history
        /// entry fills the current-trial fields and its SuscrKey is sent when the paid subscription
        /// starts.
        /// </summary>
        private WebSuscripciones webSuscripcionActual = null;
        /// <summary>
        /// Editions catalog, searched by the edition lookups below; null until its read returns,
        /// and the lookups then return null.
        /// </summary>
        private BusinessContainer<SusProductoEdicion> susProductoEdicionContainer = null;
        /// <summary>
        /// Price rows, matched on product, edition, period and currency code in
        /// getSusProductoEdicionPrecio.
        /// </summary>
        private BusinessContainer<SusProductoEdicionPrecio> susProductoEdicionPrecioContainer = null;
        /// <summary>
        /// Countries catalog, used to find the user's country and its currency when the trial is
        /// shown.
        /// </summary>
        private BusinessContainer<SusPaises> susPaisesContainer = null;
        /// <summary>
        /// Tax zones, searched by zone code to decide whether VAT applies and at what rate.
        /// </summary>
        private BusinessContainer<SusZonasImpuestos> susZonasImpuestosContainer = null;
        /// <summary>
        /// Distributors, used only to check that a partner code belongs to an active distributor.
        /// </summary>
        private BusinessContainer<SusDistribuidor> susDistribuidorContainer = null;
        /// <summary>
        /// Promotions, used only to check that a promotion code exists.
        /// </summary>
        private BusinessContainer<SusPromocion> susPromocionContainer = null;
        /// <summary>
        /// Number of catalog replies still pending: set to 7 in cargaDeDatos, one per request, and
        /// decremented by each successful reply; reaching 0 starts the next stage.
        /// </summary>
        private int sem = 0; // se usa para el control de hilos de los callbacks.

        // ACTUAL

        public string EstadoActual { 
            // The current-trial values are display text written by objectToScreen; nothing in this
            // class reads them back.
            get { return estadoActual; } 
            set 
            { 
                estadoActual = value; 
                OnPropertyChanged("EstadoActual"); 
            } 
        }
        private string estadoActual;

        public string EdicionActual { 
            get { return edicionActual; } 
            set 
            { 
                edicionActual = value; 
                OnPropertyChanged("EdicionActual"); 
            } 
        }
        private string edicionActual;

        public long CantUsuariosActual { 
            get { return cantUsuariosActual; } 
            set 
            { 
                cantUsuariosActual = value; 
                OnPropertyChanged("CantUsuariosActual"); 
            } 
        }
        private long cantUsuariosActual;

        public string FechaInicioActual { 
            get { return fechaInicioActual; } 
            set 
            { 
                fechaInicioActual = value; 
                OnPropertyChanged("FechaInicioActual"); 
            } 
        }
        private string fechaInicioActual;

        public string FechaFinActual { 
            get { return fechaFinActual; } 
            set 
            { 
                fechaFinActual = value; 
                OnPropertyChanged("FechaFinActual"); 
            } 
        }
        private string fechaFinActual;

        /// <summary>
        /// Whole days left until the trial end date, never below 0; an end date 3 days and some
        /// hours ahead gives 3, a past date gives 0.
        /// </summary>
        public int DiasRestantesActual { 
            get { return diasRestantesActual; } 
            set 
            { 
                diasRestantesActual = value; 
                OnPropertyChanged("DiasRestantesActual"); 
            } 
        }
        private int diasRestantesActual;

        /// <summary>
        /// Full translated sentence built from DiasRestantesActual, so it is only right after
        /// objectToScreen has set both.
        /// </summary>
        public string DiasPruebaGratuita { 
            get { return diasPruebaGratuita; } 
            set 
            { 
                diasPruebaGratuita = value; 
                OnPropertyChanged("DiasPruebaGratuita"); 
            } 
        }
        private string diasPruebaGratuita;

        // NUEVA

        public string EstadoNueva { 
            // Heading for the new subscription, set to a translated label by objectToScreen.
            get { return estadoNueva; } 
            set 
            { 
                estadoNueva = value; 
                OnPropertyChanged("EstadoNueva"); 
            } 
        }
        private string estadoNueva;

        /// <summary>
        /// Currency catalog; unlike the other catalogs it is public for binding, and
        /// getCurrencySelected searches it.
        /// </summary>
        public BusinessContainer<SusMonedas> Monedas { 
            get { return monedas; } 
            set 
            { 
                monedas = value; 
                OnPropertyChanged("Monedas"); 
            } 
        }
        private BusinessContainer<SusMonedas> monedas = null;

        /// <summary>
        /// Setting it recalculates the totals because price rows are matched on the currency code.
        /// </summary>
        public SusMonedas MonedaNueva {
            get { return monedaNueva; }
            set 
            { 
                monedaNueva = value;
                OnPropertyChanged("MonedaNueva");
                calcularResultados();
            }
        }
        private SusMonedas monedaNueva = null;

        /// <summary>
        /// Plain bound value; nothing else in this class sets or reads it.
        /// </summary>
        public int MonedaNuevaIndex {
            get { return monedaNuevaIndex; }
            set {
                monedaNuevaIndex = value;
                OnPropertyChanged("MonedaNuevaIndex");
            }
        }
        private int monedaNuevaIndex;

        /// <summary>
        /// Each ErrorType/Error pair holds the translated "Error" label and a message when a check
        /// fails, and empty strings otherwise.
        /// </summary>
        public string ErrorTypeMonedaNueva { 
            get { return errorTypeMonedaNueva; } 
            set 
            { 
                errorTypeMonedaNueva = value; 
                OnPropertyChanged("ErrorTypeMonedaNueva"); 
            } 
        }
        private string errorTypeMonedaNueva;

        public string ErrorMonedaNueva { 
            get { return errorMonedaNueva; } 
            set 
            { 
                errorMonedaNueva = value; 
                OnPropertyChanged("ErrorMonedaNueva"); 
            } 
        }
        private string errorMonedaNueva;

        /// <summary>
        /// Only editions flagged EdicionDePago, built by datosGlobalesToScreen after all catalogs
        /// arrive.
        /// </summary>
        public BusinessContainer<SusProductoEdicion> ProductosEdiciones { 
            get { return productosEdiciones; } 
            set 
            {
                productosEdiciones = value;
                OnPropertyChanged("ProductosEdiciones");
            }
        }
        private BusinessContainer<SusProductoEdicion> productosEdiciones = null;

        /// <summary>
        /// Setting it recalculates; objectToScreen sets it to the default edition of the trial's
        /// product, which is null when none is flagged.
        /// </summary>
        public SusProductoEdicion ProductoEdicionNueva { 
            get { return productoEdicionNueva; }
            set
            {
                productoEdicionNueva = value;
                OnPropertyChanged("ProductoEdicionNueva");
                calcularResultados();
            }
        }
        private SusProductoEdicion productoEdicionNueva = null;

        public string ErrorTypeProductoEdicionNueva { 
            get { return errorTypeProductoEdicionNueva; } 
            set 
            { 
                errorTypeProductoEdicionNueva = value; 
                OnPropertyChanged("ErrorTypeProductoEdicionNueva");
            }
        }
        private string errorTypeProductoEdicionNueva;

        public string ErrorProductoEdicionNueva { 
            get { return errorProductoEdicionNueva; } 
            set 
            { 
                errorProductoEdicionNueva = value; 
                OnPropertyChanged("ErrorProductoEdicionNueva"); 
            } 
        }
        private string errorProductoEdicionNueva;

        /// <summary>
        /// Setting it recalculates; a count above the edition maximum is flagged at once by
        /// calcularResultados, but zero is only rejected by validarDatos.
        /// </summary>
        public long CantUsuariosNueva { 
            get { return cantUsuariosNueva; } 
            set 
            { 
                cantUsuariosNueva = value; 
                OnPropertyChanged("CantUsuariosNueva"); 
                calcularResultados();
            } 
        }
        private long cantUsuariosNueva;

        public string ErrorTypeCantUsuariosNueva { 
            get { return errorTypeCantUsuariosNueva; } 
            set 
            { 
                errorTypeCantUsuariosNueva = value; 
                OnPropertyChanged("ErrorTypeCantUsuariosNueva"); 
            } 
        }
        private string errorTypeCantUsuariosNueva;

        public string ErrorCantUsuariosNueva { 
            get { return errorCantUsuariosNueva; } 
            set 
            { 
                errorCantUsuariosNueva = value; 
                OnPropertyChanged("ErrorCantUsuariosNueva"); 
            } 
        }
        private string errorCantUsuariosNueva;

        /// <summary>
        /// Pre-tax price for the chosen edition, users and period, written only by
        /// calcularResultados.
        /// </summary>
        public decimal ValorSuscripcionNueva { 
            get { return valorSuscripcionNueva; }
            set { 
                valorSuscripcionNueva = value;
                OnPropertyChanged("ValorSuscripcionNueva");
            }
        }
        private decimal valorSuscripcionNueva;

        /// <summary>
        /// Holds a single translated "Gratuito" entry set by datosGlobalesToScreen.
        /// </summary>
        public List<string> TiposSoporte { 
            get { return tiposSoporte; } 
            set 
            {
                tiposSoporte = value;
                OnPropertyChanged("TiposSoporte");
            } 
        }
        private List<string> tiposSoporte = null;

        public string TipoSoporteNueva { 
            get { return tipoSoporteNueva; } 
            set 
            {
                tipoSoporteNueva = value;
                OnPropertyChanged("TipoSoporteNueva");
            } 
        }
        private string tipoSoporteNueva;

        /// <summary>
        /// Added into the total, but no code in this class assigns it, and changing it does not
        /// recalculate.
        /// </summary>
        public decimal ValorSoporteNueva { 
            get { return valorSoporteNueva; } 
            set 
            {
                valorSoporteNueva = value;
                OnPropertyChanged("ValorSoporteNueva");
            } 
        }
        private decimal valorSoporteNueva;

        /// <summary>
        /// Promotion code typed by the user; validarDatos checks that it exists, and it does not
        /// change the price here.
        /// </summary>
        public string PromocionNueva { 
            get { return promocionNueva; } 
            set 
            {
                promocionNueva = value;
                OnPropertyChanged("PromocionNueva");
            } 
        }
        private string promocionNueva;

        public string ErrorTypePromocionNueva { 
            get { return errorTypePromocionNueva; } 
            set 
            {
                errorTypePromocionNueva = value;
                OnPropertyChanged("ErrorTypePromocionNueva");
            } 
        }
        private string errorTypePromocionNueva;

        public string ErrorPromocionNueva { 
            get { return errorPromocionNueva; } 
            set 
            {
                errorPromocionNueva = value;
                OnPropertyChanged("ErrorPromocionNueva");
            } 
        }
        private string errorPromocionNueva;

        /// <summary>
        /// Added into the total like ValorSoporteNueva; no code in this class assigns it.
        /// </summary>
        public decimal ValorPromocionNueva { 
            get { return valorPromocionNueva; } 
            set 
            {
                valorPromocionNueva = value;
                OnPropertyChanged("ValorPromocionNueva");
            } 
        }
        private decimal valorPromocionNueva;

        /// <summary>
        /// A percentage, so 21 means 21%; set by obtenerPorcentajeIVA or by the VAT-check reply
        /// before totals are recalculated.
        /// </summary>
        public decimal IvaPorcentajeNueva { 
            get { return ivaPorcentajeNueva; } 
            set 
            {
                ivaPorcentajeNueva = value;
                OnPropertyChanged("IvaPorcentajeNueva");
            } 
        }
        private decimal ivaPorcentajeNueva;

        /// <summary>
        /// VAT amount on ValorSuscripcionNueva, computed in calcularResultados.
        /// </summary>
        public decimal IvaValorNueva { 
            get { return ivaValorNueva; } 
            set 
            {
                ivaValorNueva = value;
                OnPropertyChanged("IvaValorNueva");
            } 
        }
        private decimal ivaValorNueva;

        /// <summary>
        /// Grand total rounded to two decimals, and the amount sent to the service when the
        /// subscription starts.
        /// </summary>
        public decimal ValorTotalSuscripcionNueva { 
            get { return valorTotalSuscripcionNueva; } 
            set 
            { 
                valorTotalSuscripcionNueva = value; 
                OnPropertyChanged("ValorTotalSuscripcionNueva"); 
            }
        }
        private decimal valorTotalSuscripcionNueva;

        /// <summary>
        /// The savings label, with the computed amount in parentheses appended when annual billing
        /// is chosen.
        /// </summary>
        public string AhorroDescrNueva {
            get { return ahorroDescrNueva; }
            set { 
                ahorroDescrNueva = value; 
                OnPropertyChanged("AhorroDescrNueva"); 
            }
        }
        private string ahorroDescrNueva;
        /// <summary>
        /// Translated once per instance and reused whenever the label is reset.
        /// </summary>
        private readonly string AHORRO_DESCRIPCION = Translator.Translate("Ahorra un 15% con el Pago Anual");

        /// <summary>
        /// True selects the annual price rows ("A") and false the monthly rows ("M"); setting it
        /// also moves the next charge date to 365 or 30 days from today.
        /// </summary>
        public bool AhorroNueva {
            get { return ahorroNueva; }
            set {
                ahorroNueva = value;
                OnPropertyChanged("AhorroNueva");
                FechaProxCobroNueva = ahorroNueva ? DateTime.Today.AddDays(365).ToString() : DateTime.Today.AddDays(30).ToString();
                calcularResultados();
            }
        }
        private bool ahorroNueva;

        /// <summary>
        /// Country code sent to the service; objectToScreen seeds it from UserInfo.PaisUsuario, and
        /// validarDatos requires it. Setting it does not change PaisSeleccionadoObjNueva or the VAT
        /// rate.
        /// </summary>
        public string PaisSeleccionadoNueva { 
            get { return paisSeleccionadoNueva; } 
            set 
            {
                paisSeleccionadoNueva = value;
                OnPropertyChanged("PaisSeleccionadoNueva");
            } 
        }
        private string paisSeleccionadoNueva;


        /// <summary>
        /// Setting it recomputes the VAT rate, which in turn recalculates totals or starts a
        /// VAT-number check.
        /// </summary>
        public SusPaises PaisSeleccionadoObjNueva { 
            get { return paisSeleccionadoObjNueva; } 
            set 
            {
                paisSeleccionadoObjNueva = value;
                OnPropertyChanged("PaisSeleccionadoObjNueva");
                obtenerPorcentajeIVA();
            }
        }
        private SusPaises paisSeleccionadoObjNueva;

        /// <summary>
        /// Acts only when the value really changes, so setting the same ID causes no repeat VAT
        /// check, and the clearing done inside obtenerPorcentajeIVA re-enters it only once.
        /// </summary>
        public string IdFiscalNueva { 
            get { return idFiscalNueva; } 
            set 
            {
                if (idFiscalNueva != value)
                {
                    idFiscalNueva = value;
                    OnPropertyChanged("IdFiscalNueva");
                    obtenerPorcentajeIVA();
                }
            } 
        }
        private string idFiscalNueva;

        /// <summary>
        /// True only when the selected country's tax zone applies VAT.
        /// </summary>
        public bool IdFiscalNuevaEnabled {
            get { return idFiscalNuevaEnabled; }
            set {
                idFiscalNuevaEnabled = value;
                OnPropertyChanged("IdFiscalNuevaEnabled");
            } 
        }
        private bool idFiscalNuevaEnabled;

        public string ErrorTypeIdFiscalNueva { 
            get { return errorTypeIdFiscalNueva; } 
            set { errorTypeIdFiscalNueva = value;
            OnPropertyChanged("ErrorTypeIdFiscalNueva"); } 
        }
        private string errorTypeIdFiscalNueva;

        public string ErrorIdFiscalNueva { 
            get { return errorIdFiscalNueva; } 
            set 
            { 
                errorIdFiscalNueva = value; 
                OnPropertyChanged("ErrorIdFiscalNueva"); 
            } 
        }
        private string errorIdFiscalNueva;

        /// <summary>
        /// Holds only "Paypal", set by datosGlobalesToScreen.
        /// </summary>
        public List<string> MediosPago { 
            get { return mediosPago; } 
            set 
            { 
                mediosPago = value; 
                OnPropertyChanged("MediosPago"); 
            } 
        }
        private List<string> mediosPago = null;

        public string MedioPagoNueva { 
            get { return medioPagoNueva; } 
            set 
            { 
                medioPagoNueva = value; 
                OnPropertyChanged("MedioPagoNueva"); 
            } 
        }
        private string medioPagoNueva;

        /// <summary>
        /// Built in the constructor from the user's country code in lower case.
        /// </summary>
        public string LinkPaypal { 
            get { return linkPaypal; } 
            set 
            { 
                linkPaypal = value; 
                OnPropertyChanged("LinkPaypal"); 
            }
        }
        private string linkPaypal;

        /// <summary>
        /// Distributor code; validarDatos checks it against the chosen edition and the active
        /// distributors.
        /// </summary>
        public string PartnerNueva { 
            get { return partnerNueva; }
            set {
                partnerNueva = value;
                OnPropertyChanged("PartnerNueva");
            }
        }
        private string partnerNueva;

        public string ErrorTypePartnerNueva { 
            get { return errorTypePartnerNueva; }
            set {
                errorTypePartnerNueva = value;
                OnPropertyChanged("ErrorTypePartnerNueva");
            }
        }
        private string errorTypePartnerNueva;

        public string ErrorPartnerNueva { 
            get { return errorPartnerNueva; }
            set {
                errorPartnerNueva = value;
                OnPropertyChanged("ErrorPartnerNueva");
            }
        }
        private string errorPartnerNueva;

        /// <summary>
        /// Today's date as text, set by objectToScreen.
        /// </summary>
        public string FechaInicioNueva { 
            get { return fechaInicioNueva; } 
            set { 
                fechaInicioNueva = value;
                OnPropertyChanged("FechaInicioNueva");
            } 
        }
        private string fechaInicioNueva;

        /// <summary>
        /// Text form of today plus 30 or 365 days, updated when the billing period changes.
        /// </summary>
        public string FechaProxCobroNueva { 
            get { return fechaProxCobroNueva; }
            set { 
                fechaProxCobroNueva = value; 
                OnPropertyChanged("FechaProxCobroNueva"); 
            }
        }
        private string fechaProxCobroNueva;

        /// <summary>
        /// True from the constructor and false once the start-subscription reply is handled, which
        /// stops a second submission.
        /// </summary>
        public bool SuscribirmeEnabled { 
            get { return suscribirmeEnabled; } 
            set { 
                suscribirmeEnabled = value;
                OnPropertyChanged("SuscribirmeEnabled");
            }
        }
        private bool suscribirmeEnabled;

        /// <summary>
        /// Translated once per instance; used by validarDatos and calcularResultados.
        /// </summary>
        private readonly string ERROR = Translator.Translate("Error");
        private readonly string ERROR_OBLIGATORIO           = Translator.Translate("Campo Obligatorio");
        private readonly string ERROR_CANTIDAD_CERO         = Translator.Translate("La cantidad debe ser mayor a cero");
        /// <summary>
        /// The edition's maximum user count is appended after a space, e.g. "... es 10".
        /// </summary>
        private readonly string ERROR_CANTIDAD_MAXIMA       = Translator.Translate("El máximo de usuarios permitidos en esta edición es");
        private readonly string ERROR_PROMOCION_NO_EXISTE   = Translator.Translate("No existe una promoción con este código");
        private readonly string ERROR_EDICION_SIN_DISTRIBUIDOR = Translator.Translate("La edición seleccionada no admite código de distribuidor");
        private readonly string ERROR_DISTRIBUIDOR_NO_EXISTE   = Translator.Translate("No existe un distribuidor activo con este código");

        #endregion

        #region Constructor

        /// <summary>
        /// Sets the initial UI state only; no data is loaded until cargaDeDatos is called.
        /// </summary>
        public SuscripcionGratuitaViewModel()
        {
            webSuscripcionActual = null;
            sem = 0;

            AhorroDescrNueva = AHORRO_DESCRIPCION;
            // UserInfo.PaisUsuario must be non-null here, since ToLower on null throws while the
            // view model is being built.
            LinkPaypal = "https://www.paypal.com/" + UserInfo.PaisUsuario.ToLower() + "/cgi-bin/webscr?cmd=xpt/Marketing/popup/OLCWhatIsPayPal-outside";
            SuscribirmeEnabled = true;
        }

        #endregion

        #region Carga de datos

        /// <summary>
        /// Entry point for loading: it starts all catalog reads at once, and IsBusy stays true
        /// until the subscription read that follows them returns.
        /// </summary>
        public void cargaDeDatos()
        {
            try
            {
                IsBusy = true;
                // Set before any request goes out so an early reply cannot decrement an unset
                // count; it must equal the number of Begin calls below.
                sem = 7;
                
                BrickControlService.Begin("ReadSusProductoEdicionesActivas", readDatosGlobalesCallback, null);
                BrickControlService.Begin("ReadSusProductoEdicionesPreciosActivas", readDatosGlobalesCallback, null);
                // The extra string.Empty and 0 arguments are passed as they stand to the service
                // operation.
                BrickControlService.Begin("ReadSusPaises", readDatosGlobalesCallback, null, new object[] { string.Empty, 0 });
                BrickControlService.Begin("ReadSusMonedasActivas", readDatosGlobalesCallback, null);
                BrickControlService.Begin("ReadSusZonasImpuestos", readDatosGlobalesCallback, null, new object[] { string.Empty, 0 });
                BrickControlService.Begin("ReadSusDistribuidores", readDatosGlobalesCallback, null, new object[] { string.Empty, 0 });
                BrickControlService.Begin("ReadSusPromocionesActivas", readDatosGlobalesCallback, null, new object[] { string.Empty, 0 });
            }
            catch (Exception ex)
            {
                // Reached only if starting a request throws; the error is shown through
                // InformException.
                IsBusy = false;
                InformException = ex;
            }
        }
        /// <summary>
        /// Every catalog read returns here; the work is marshalled to the UI thread because it sets
        /// bound properties.
        /// </summary>
        private void readDatosGlobalesCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // A service failure arrives as an Exception in ReturnValue and is rethrown so
                    // the catch below reports it.
                    if (clientEventArgs.ReturnValue is Exception)
                        throw clientEventArgs.ReturnValue as Exception;

                    // Each read returns a distinct container type, so a type test routes the
                    // result to the right field whatever order the replies come in.
                    if (clientEventArgs.ReturnValue is BusinessContainer<SusProductoEdicion>)
                        susProductoEdicionContainer = clientEventArgs.LoadResult<BusinessContainer<SusProductoEdicion>>();
                    else if (clientEventArgs.ReturnValue is BusinessContainer<SusProductoEdicionPrecio>)
                        susProductoEdicionPrecioContainer = clientEventArgs.LoadResult<BusinessContainer<SusProductoEdicionPrecio>>();
                    else if (clientEventArgs.ReturnValue is BusinessContainer<SusPaises>)
                        susPaisesContainer = clientEventArgs.LoadResult<BusinessContainer<SusPaises>>();
                    else if (clientEventArgs.ReturnValue is BusinessContainer<SusMonedas>)
                        Monedas = clientEventArgs.LoadResult<BusinessContainer<SusMonedas>>();
                    else if (clientEventArgs.ReturnValue is BusinessContainer<SusZonasImpuestos>)
                        susZonasImpuestosContainer = clientEventArgs.LoadResult<BusinessContainer<SusZonasImpuestos>>();
                    else if (clientEventArgs.ReturnValue is BusinessContainer<SusDistribuidor>)
                        susDistribuidorContainer = clientEventArgs.LoadResult<BusinessContainer<SusDistribuidor>>();
                    else if (clientEventArgs.ReturnValue is BusinessContainer<SusPromocion>)
                        susPromocionContainer = clientEventArgs.LoadResult<BusinessContainer<SusPromocion>>();

                    // Counted under a lock; only the reply that brings the count to 0 goes on, and
                    // it must show the catalogs before reading the subscription because
                    // objectToScreen looks up countries, currencies and editions in them.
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
                    InformException = ex;
                }
            });
        }

        /// <summary>
        /// Fills the bound lists from the loaded catalogs; the payment and support lists are fixed
        /// single-entry lists.
        /// </summary>
        private void datosGlobalesToScreen()
        {
            //Productos ediciones
            ProductosEdiciones = getSusProductosEdicionesDePago();

            //Medios de pago
            List<string> mediosPago = new List<string>();
            mediosPago.Add("Paypal");
            MediosPago = mediosPago;

            List<string> tiposSoporte = new List<string>();
            tiposSoporte.Add(Translator.Translate("Gratuito"));
            TiposSoporte = tiposSoporte;
        }

        /// <summary>
        /// Reads the user's subscription by UserInfo.RegID; the reply is handled in
        /// readWebSuscripcionesByRegIdCallback.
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
                // IsBusy is only reset here if starting the call fails; otherwise the callback
                // resets it.
                IsBusy = false;
                InformException = ex;
            }
        }

        /// <summary>
        /// Clears IsBusy before anything else so the screen unlocks even when the reply carries an
        /// error.
        /// </summary>
        private void readWebSuscripcionesByRegIdCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;
                    if (clientEventArgs.ReturnValue is Exception)
                        throw clientEventArgs.ReturnValue as Exception;

                    BusinessContainer<WebSuscripciones> busc = clientEventArgs.LoadResult<BusinessContainer<WebSuscripciones>>();
                    // Only the first record is used; with no records the current and new fields
                    // keep their defaults.
                    if (busc != null && busc.Count > 0)
                    {
                        webSuscripcionActual = busc[0];
                        objectToScreen();
                    }
                }
                catch (Exception ex)
                {
                    InformException = ex;
                }
            });
        }

        /// <summary>
        /// Fills the current-trial fields and seeds the new-subscription form from
        /// webSuscripcionActual and its first history entry.
        /// </summary>
        private void objectToScreen()
        {
            if (webSuscripcionActual != null)
            {
                WebSuscripcionesHistorico hist = webSuscripcionActual.SusHistoricos[0];
                SusPaises countrySel;

                EstadoActual = Translator.Translate("Prueba Gratuita");
                EdicionActual = hist.SusProductoDescripcion;
                CantUsuariosActual = hist.SusProductoCantidad;
                FechaInicioActual = "" + hist.SusProductoFechaDesde;
                FechaFinActual = "" + hist.SusProductoFechaHasta;
                // TimeSpan.Days counts whole days only, so an end date 3 days and 12 hours ahead
                // gives 3.
                TimeSpan timeSpan = hist.SusProductoFechaHasta - DateTime.Today;
                DiasRestantesActual = timeSpan.Days > 0 ? timeSpan.Days : 0;
                DiasPruebaGratuita = Translator.Translate("Su periodo de prueba termina en") + " " + DiasRestantesActual + " " + Translator.Translate("días");

                EstadoNueva = Translator.Translate("Suscripción de Pago");
                countrySel = getSusPaisSeleccionado(UserInfo.PaisUsuario);
                // Uses the currency of the user's country when the country is found and "USD"
                // otherwise; if that code is not in Monedas the currency stays null and totals
                // stay 0.
                MonedaNueva = countrySel != null ? getCurrencySelected(countrySel.Moneda) : getCurrencySelected("USD");
                // Setting MonedaNueva and then this property each recalculate; with the user count
                // still 0 the price comes out as 0 × Precio = 0.
                ProductoEdicionNueva = getSusProductoEdicionPorDefecto( hist.SusProductoCodigo );
                TipoSoporteNueva = Translator.Translate("Gratuito");
                // Only the code is set here, not PaisSeleccionadoObjNueva, so no VAT rate is
                // looked up at this point.
                PaisSeleccionadoNueva = UserInfo.PaisUsuario; 
                MedioPagoNueva = "Paypal";
                FechaInicioNueva = "" + DateTime.Today;
                // 30 days matches the monthly period that AhorroNueva has by default.
                FechaProxCobroNueva = "" + DateTime.Today.AddDays(30);
            }
        }

        #endregion

        #region Manejo de errores 

        /// <summary>
        /// Runs every check rather than stopping at the first, so all failing fields show their
        /// messages together; returns true only when none fails.
        /// </summary>
        public bool validarDatos()
        {
            // Clears earlier messages first so a field fixed since the last run no longer shows an
            // error.
            clearErrors();
            bool esValido = true;

            //Cantidad de usuarios
            if (CantUsuariosNueva == 0)
            {
                ErrorTypeCantUsuariosNueva = ERROR;
                ErrorCantUsuariosNueva = ERROR_CANTIDAD_CERO;
                esValido = false;
            }
            // A maximum of 0 means no limit; with a maximum of 10 and 12 users the message ends in
            // "10".
            if (ProductoEdicionNueva != null && ProductoEdicionNueva.EdicionMaximoUsuarios > 0 && CantUsuariosNueva > ProductoEdicionNueva.EdicionMaximoUsuarios)
            {
                ErrorTypeCantUsuariosNueva = ERROR;
                ErrorCantUsuariosNueva = ERROR_CANTIDAD_MAXIMA + " " + ProductoEdicionNueva.EdicionMaximoUsuarios;
                esValido = false;
            }

            //Promocion
            if ( !string.IsNullOrEmpty(PromocionNueva) && !existsPromocionActiva(PromocionNueva) )
            {
                ErrorTypePromocionNueva = ERROR;
                ErrorPromocionNueva = ERROR_PROMOCION_NO_EXISTE;
                esValido = false;
            }

            //Partner
            if (!string.IsNullOrWhiteSpace(PartnerNueva))
            {
                // An edition that does not allow distributors rejects any code; when no edition is
                // chosen, the code is only checked against the active distributors.
                if (ProductoEdicionNueva != null && !ProductoEdicionNueva.EdicionConDistribuidor)
                {
                    ErrorTypePartnerNueva = ERROR;
                    ErrorPartnerNueva = ERROR_EDICION_SIN_DISTRIBUIDOR;
                    esValido = false;
                }
                else if (!existsSusDistribuidorActivo(PartnerNueva))
                {
                    ErrorTypePartnerNueva = ERROR;
                    ErrorPartnerNueva = ERROR_DISTRIBUIDOR_NO_EXISTE;
                    esValido = false;
                }
            }

            //Pais
            if (string.IsNullOrWhiteSpace(PaisSeleccionadoNueva))
            {
                // A blank country fails validation without setting any message.
                esValido = false;
            }
            
            return esValido;
        }

        /// <summary>
        /// Resets only the user-count, promotion and partner pairs; the currency, edition and
        /// fiscal-ID pairs are not touched.
        /// </summary>
        private void clearErrors()
        {
            ErrorTypeCantUsuariosNueva = string.Empty;
            ErrorCantUsuariosNueva = string.Empty;
            ErrorTypePromocionNueva = string.Empty;
            ErrorPromocionNueva = string.Empty;
            ErrorTypePartnerNueva = string.Empty;
            ErrorPartnerNueva = string.Empty;
        }

        #endregion

        #region Calculos

        /// <summary>
        /// Recomputes price, VAT, total and the savings label from the current selections; it is
        /// called from several setters and from the VAT paths.
        /// </summary>
        private void calcularResultados()
        {
            try
            {
                // Uses the same monitor as the load counter; the lock is re-entrant, so nested
                // calls from setters on the same thread do not block.
                lock (this)
                {
                    // With no edition or no currency there is no price row to match, so all
                    // amounts are reset to 0.
                    if (ProductoEdicionNueva != null && MonedaNueva != null)
                    {
                        // Over the edition maximum, the error is shown here as well as in
                        // validarDatos, and the amounts are zeroed rather than priced.
                        if (ProductoEdicionNueva.EdicionMaximoUsuarios > 0 && CantUsuariosNueva > ProductoEdicionNueva.EdicionMaximoUsuarios)
                        {
                            ErrorTypeCantUsuariosNueva = ERROR;
                            ErrorCantUsuariosNueva = ERROR_CANTIDAD_MAXIMA + " " + ProductoEdicionNueva.EdicionMaximoUsuarios;
                            ValorSuscripcionNueva = 0;
                            AhorroDescrNueva = AHORRO_DESCRIPCION;
                            IvaValorNueva = 0;
                            ValorTotalSuscripcionNueva = 0;
                        }
                        else
                        {
                            ErrorTypeCantUsuariosNueva = string.Empty;
                            ErrorCantUsuariosNueva = string.Empty;

                            //Valor de la suscripcion -> precio*cant usuarios (depende de la moneda y el periodo)
                            string periodo = AhorroNueva ? "A" : "M";

                            // With no price row for this edition, period and currency code, the
                            // amounts are zeroed.
                            SusProductoEdicionPrecio susProEdiPre = getSusProductoEdicionPrecio(ProductoEdicionNueva, periodo, MonedaNueva.Codigo);
                            if (susProEdiPre != null)
                            {
                                // The first user pays Precio and each extra user pays Precio2:
                                // with Precio 20 and Precio2 15, 4 users give 20 + 3 × 15 = 65,
                                // and 1 user gives 20.
                                if (CantUsuariosNueva > 1)
                                    ValorSuscripcionNueva = susProEdiPre.Precio + (CantUsuariosNueva-1) * susProEdiPre.Precio2;
                                else
                                    ValorSuscripcionNueva = CantUsuariosNueva * susProEdiPre.Precio;

                                //Valor del Iva
                                IvaValorNueva = (ValorSuscripcionNueva * IvaPorcentajeNueva / 100);

                                //Valor total de la suscripcion-> ValorSuscripcionNueva + ValorSoporteNueva + ValorPromocionNueva + IvaValorNueva
                                ValorTotalSuscripcionNueva = Math.Round(ValorSuscripcionNueva + ValorSoporteNueva + ValorPromocionNueva + IvaValorNueva, 2);

                                //Descuento por ahorrar un 15%
                                decimal e = AhorroNueva ? ValorTotalSuscripcionNueva * -0.1764705882352941176470588235M : 0;

                                if (e != 0)
                                {
                                    // ToString("0.00") uses the current culture, so the decimal
                                    // separator follows the user's settings.
                                    AhorroDescrNueva = AHORRO_DESCRIPCION + " (" + Math.Round(e, 2).ToString("0.00") + ")";
                                }
                                else
                                {
                                    AhorroDescrNueva = AHORRO_DESCRIPCION;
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
        /// Works out the VAT rate for the selected country object and either recalculates right
        /// away or waits for a VAT-number check.
        /// </summary>
        private void obtenerPorcentajeIVA()
        {
            try
            {
                if (PaisSeleccionadoObjNueva != null)
                {
                    SusZonasImpuestos zonImp = getSusZonaImpuestos(PaisSeleccionadoObjNueva.ZonaImpuestos);
                    // The fiscal-ID field is enabled only when a tax zone is found and it applies
                    // VAT.
                    IdFiscalNuevaEnabled = zonImp != null && zonImp.AplicacionIVA;
                    // Clearing the ID when VAT does not apply re-enters this method through the
                    // IdFiscalNueva setter only if the ID was not already empty.
                    if(zonImp != null && !zonImp.AplicacionIVA)
                        IdFiscalNueva = string.Empty;
                    
                    if (zonImp != null && zonImp.AplicacionIVA)
                    {
                        // Without ID validation, or with a blank ID or one shorter than 2
                        // characters, the zone's standard rate is used with no server call.
                        if (!zonImp.ValidaIdFiscal || string.IsNullOrWhiteSpace(IdFiscalNueva) || IdFiscalNueva.Length < 2)
                        {
                            IvaPorcentajeNueva = zonImp.PorcentajeIVA;
                            calcularResultados();
                        }
                        else
                        {
                            //Consulto para saber si el Nro de Id Fiscal ingresado es válido
                            string country = IdFiscalNueva.Substring(0, 2);
                            string vatNumber = IdFiscalNueva.Substring(2);
                            // The tax zone is passed as user state so the reply can fall back to
                            // its rate; totals are not recalculated until that reply arrives.
                            BrickControlService.Begin("CheckVATNumber", checkVATNumberCallback, zonImp, new object[] { country, vatNumber });
                            IsBusy = true;
                        }
                    }
                    else
                    {
                        // A zone that does not apply VAT, or one that is not found, gives a 0%
                        // rate.
                        IvaPorcentajeNueva = 0;
                        calcularResultados();
                    }
                }
                else
                {
                    // With no country object selected, the rate is 0.
                    IvaPorcentajeNueva = 0;
                    calcularResultados();
                }
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }
        /// <summary>
        /// A valid VAT number sets the rate to 0 and an invalid one sets the zone's standard rate;
        /// totals are then recalculated.
        /// </summary>
        private void checkVATNumberCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // Cleared first so the screen unlocks even on error.
                    IsBusy = false;
                    if (clientEventArgs.ReturnValue is Exception)
                        throw clientEventArgs.ReturnValue as Exception;
                    bool isValidVATNumber = clientEventArgs.LoadResult<bool>();
                    SusZonasImpuestos zonImp =  clientEventArgs.UserState as SusZonasImpuestos;
                    if(zonImp != null)
                        IvaPorcentajeNueva = isValidVATNumber ? 0 : zonImp.PorcentajeIVA;
                    calcularResultados();
                }
                catch (Exception ex)
                {
                    InformException = ex;
                }
            });
        }
        #endregion

        #region Iniciar suscripción de pago

        /// <summary>
        /// Does not call validarDatos itself; webSuscripcionActual and MonedaNueva must be set,
        /// otherwise the exception is caught and reported. The arguments are positional and must
        /// stay in this order.
        /// </summary>
        public void iniciarSuscripcionDePago()
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("IniciarSuscripcionEnPaypal", iniciarSuscripcionEnPaypalCallback, null, new object[] {
                    webSuscripcionActual.SuscrKey, //SusId
                    IdFiscalNueva,
                    PromocionNueva,
                    PaisSeleccionadoNueva,
                    IvaPorcentajeNueva,
                    IvaValorNueva,
                    ProductoEdicionNueva,
                    MonedaNueva.Codigo,
                    CantUsuariosNueva,
                    ValorTotalSuscripcionNueva,
                    AhorroNueva,
                    UserInfo.Idioma.Idioma, //idioma
                    true //getControl
                });
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = ex;
            }
        }
        /// <summary>
        /// Expects a string array from the service with the form target URL at index 0 and the
        /// encrypted payload at index 1.
        /// </summary>
        private void iniciarSuscripcionEnPaypalCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;
                    if (clientEventArgs.ReturnValue is Exception)
                        throw clientEventArgs.ReturnValue as Exception;

                    string[] res = clientEventArgs.LoadResult<string[]>();
                    
                    //Si NO se pudo iniciar la suscripción en paypal, desbloquear ventanas emergentes o principales y reintentar...
                    if (!gotoPaypal(res[0],res[1]))
                    {
                        // Shown when the form submission throws; the button is still disabled and
                        // the type set to pending below.
                        MsgException = Translator.Translate("Por favor desbloquee las ventanas emergentes o agregue una excepción para portal.example, luego intente de nuevo.");
                    }
                    SuscribirmeEnabled = false;
                    // The user's subscription type is marked "Pendiente" after any reply that gets
                    // this far.
                    UserInfo.TipoSuscripcion = "Pendiente";
                }
                catch (Exception ex)
                {
                    InformException = ex;
                }
            });
        }

        /// <summary>
        /// Builds a hidden POST form in the host page and submits it in the same window; returns
        /// false only when the script submit call throws.
        /// </summary>
        private bool gotoPaypal(string paypalBaseUrl, string encrypted)
        {
            HtmlElement form;
            HtmlElement input1;
            HtmlElement input2;

            form = HtmlPage.Document.CreateElement("form");
            form.SetAttribute("id", "subscription");
            form.SetAttribute("action", paypalBaseUrl);
            form.SetAttribute("method", "post");
            form.SetAttribute("name", "subscription");
            form.SetAttribute("target", "_self");

            input1 = HtmlPage.Document.CreateElement("input");
            input1.SetAttribute("id", "cmd");
            input1.SetAttribute("type", "hidden");
            input1.SetAttribute("name", "cmd");
            input1.SetAttribute("value", "_s-xclick");

            input2 = HtmlPage.Document.CreateElement("input");
            input2.SetAttribute("id", "encrypted");
            input2.SetAttribute("type", "hidden");
            input2.SetAttribute("name", "encrypted");
            input2.SetAttribute("value", encrypted);

            form.AppendChild(input1);
            form.AppendChild(input2);
            // The form is added to the page body before submit is invoked.
            HtmlPage.Document.Body.AppendChild(form);

            bool res = true; 

            try
            {
                ((ScriptObject)form).Invoke("submit");
            }
            catch
            {
                res = false;
            }
            return res;
        }

        #endregion

        #region Busquedas

        /// <summary>
        /// Linear search of Monedas by code; returns the first match, or null when the catalog is
        /// not loaded or the code is absent.
        /// </summary>
        private SusMonedas getCurrencySelected(string code)
        {
            SusMonedas ret = null;

            if (Monedas != null )
            {
                foreach (SusMonedas moneda in Monedas)
                {
                    if (moneda.Codigo == code)
                    {
                        ret = moneda;
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Finds the first edition matching both product code and edition code; null when none
        /// matches or the catalog is not loaded.
        /// </summary>
        private SusProductoEdicion getSusProductoEdicion(string producto, string edicion)
        {
            SusProductoEdicion ret = null;

            if (susProductoEdicionContainer != null)
            {
                foreach (SusProductoEdicion susProEdi in susProductoEdicionContainer)
                {
                    if (susProEdi.ProductoCodigo == producto && susProEdi.EdicionCodigo == edicion)
                    {
                        ret = susProEdi;
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the first edition of the product flagged EdicionPorDefecto, or null when none is
        /// flagged.
        /// </summary>
        private SusProductoEdicion getSusProductoEdicionPorDefecto(string producto)
        {
            SusProductoEdicion ret = null;

            if (susProductoEdicionContainer != null)
            {
                foreach (SusProductoEdicion susProEdi in susProductoEdicionContainer)
                {
                    if ( susProEdi.ProductoCodigo == producto && susProEdi.EdicionPorDefecto)
                    {
                        ret = susProEdi;
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// A row matches only when product, edition, period code and currency code all agree; the
        /// first match wins.
        /// </summary>
        private SusProductoEdicionPrecio getSusProductoEdicionPrecio(SusProductoEdicion susProductoEdicion, string periodo, string moneda)
        {
            SusProductoEdicionPrecio ret = null;

            if (susProductoEdicionPrecioContainer != null && susProductoEdicion != null)
            {
                foreach (SusProductoEdicionPrecio susProEdiPre in susProductoEdicionPrecioContainer)
                {
                    if (susProductoEdicion.ProductoCodigo == susProEdiPre.ProductoCodigo &&
                        susProductoEdicion.EdicionCodigo == susProEdiPre.EdicionCodigo &&
                        susProEdiPre.PrecioPeriodo == periodo &&
                        susProEdiPre.PrecioMoneda == moneda
                       )
                    {
                        ret = susProEdiPre;
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Always returns a new container, which is empty when the catalog has not loaded.
        /// </summary>
        private BusinessContainer<SusProductoEdicion> getSusProductosEdicionesDePago()
        {
            BusinessContainer<SusProductoEdicion> ret = new BusinessContainer<SusProductoEdicion>();

            if (susProductoEdicionContainer != null)
            {
                foreach (SusProductoEdicion susProEdi in susProductoEdicionContainer)
                {
                    if (susProEdi.EdicionDePago)
                        ret.Add(susProEdi);
                }
            }
            return ret;
        }

        /// <summary>
        /// The loop does not stop at a match, so if codes repeat the last matching zone is
        /// returned.
        /// </summary>
        private SusZonasImpuestos getSusZonaImpuestos(string codigoZonaImpuestos)
        {
            SusZonasImpuestos ret = null;

            if (susZonasImpuestosContainer != null)
            {
                foreach (SusZonasImpuestos susZonImp in susZonasImpuestosContainer)
                {
                    if (susZonImp.Codigo == codigoZonaImpuestos)
                        ret = susZonImp;
                }
            }
            return ret;
        }

        /// <summary>
        /// True only for a distributor whose code matches and that is marked Activo.
        /// </summary>
        private bool existsSusDistribuidorActivo(string codDistribuidor)
        {
            bool ret = false;

            if (susDistribuidorContainer != null)
            {
                foreach (SusDistribuidor susDist in susDistribuidorContainer)
                {
                    if (susDist.Codigo == codDistribuidor && susDist.Activo)
                    {
                        ret = true;
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Matches on code alone; the list was loaded by the active-promotions read.
        /// </summary>
        private bool existsPromocionActiva(string codPromocion)
        {
            bool ret = false;

            if (susPromocionContainer != null)
            {
                foreach (SusPromocion susPromo in susPromocionContainer)
                {
                    if (susPromo.Codigo == codPromocion)
                    {
                        ret = true;
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// A period of "1 Y" gives the yearly wording and any other value the monthly one: "Pro",
        /// 3, 65, "$", "USD", "1 Y" gives "Pro (3 users), $65 USD" plus the translated yearly
        /// phrase.
        /// </summary>
        private string getFullDescription(SusProductoEdicion susProductoEdicionSel, long qty, decimal amount, string currencySymbol, string currencyName, string period)
        {
            string per = period == "1 Y" ? Translator.Translate("cada año") : Translator.Translate("cada mes");
            return susProductoEdicionSel.EdicionText + " (" + qty + " users), " + currencySymbol + amount.ToString() + " " + currencyName + " " + per;
        }

        /// <summary>
        /// Linear search of the countries catalog by code; returns null when the catalog is not
        /// loaded or no country matches.
        /// </summary>
        private SusPaises getSusPaisSeleccionado(string countryCode)
        {
            SusPaises ret = null;

            if (susPaisesContainer != null)
            {
                foreach (SusPaises susPais in susPaisesContainer)
                {
                    if (susPais.Codigo == countryCode)
                    {
                        ret = susPais;
                        break;
                    }
                }
            }
            return ret;
        }
        #endregion

    }
}
