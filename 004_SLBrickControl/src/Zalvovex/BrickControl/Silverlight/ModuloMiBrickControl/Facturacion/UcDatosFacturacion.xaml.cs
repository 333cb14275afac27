/*
 * Shows and edits a subscriber's billing data and lists the subscriber's invoices.
 * DatosFacturacionViewModel loads the subscription record, the tax zones and the countries through
 * a chain of asynchronous service calls. Each callback switches to the UI thread and, on success,
 * starts the next call, so a failure at any step ends the chain. Loaded data fills bindable
 * properties and the country combo, and saving copies the edited properties back into the record
 * after the required fields pass validation. UcDatosFacturacion drives this view model from its
 * Loaded and save handlers, while UcFacturasSuscr passes its grid to a separate view model on load
 * and on search.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using WCFBrickControlServices;
using System.ServiceModel;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Silverlight.Estilos;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;
using Zalvovex.Renrerix.Core.WebVentas;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Auxiliares;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloMiBrickControl.Facturacion
{
    /// <summary>
    /// View model bound by UcDatosFacturacion. Its three containers are filled one after another by
    /// the service callbacks and are shared by the loading, saving and validation methods below.
    /// </summary>
    public class DatosFacturacionViewModel : ViewModelBase
    {

        private String nombre;
        private String apellido;
        private String empresa;
        private String idFiscal;
        private String email;
        private String pais;
        private String provEstado;
        private String ciudad;
        private String codPostal;
        private String direccion;
        private String telPais;
        private String telArea;
        private String telNumero;
        private System.Collections.IEnumerable paisItemsSource;
        private int paisSelectedIndex;
        private Object paisSelectedItem;

        /// <summary>
        /// Each ErrorX holds the translated message for field X, and the matching ErrorTypeX holds
        /// the marker "Error". dataOk resets both to empty before it validates.
        /// </summary>
        private String errorNombre;
        private String errorApellido;
        private String errorEmpresa;
        private String errorEmail;
        private String errorTypeNombre;
        private String errorTypeApellido;
        private String errorTypeEmpresa;
        private String errorTypeEmail;

        /// <summary>
        /// Set only by validarIdFical, so it stays false until a country that matches the
        /// subscription is found in a tax zone.
        /// </summary>
        private bool idFiscalEnabled;
        private bool paisEnabled;

        /// <summary>
        /// Only index 0 of the subscription container is read or written. zonaImpContainer must be
        /// filled before countries are processed, because validarIdFical iterates it.
        /// </summary>
        BusinessContainer<WebSuscripciones> webSuscripcionesContainer;
        BusinessContainer<SusZonasImpuestos> zonaImpContainer;
        BusinessContainer<SusPaises> paisContainer;

        public DatosFacturacionViewModel()
        {
            // -1 means nothing is selected in the combo. loadPaises uses the same value when no
            // country matches the subscription.
            paisSelectedIndex = -1;
        }

        #region Getter y Setter

        /// <summary>
        /// Every setter stores the value and raises OnPropertyChanged without comparing with the
        /// old value, so assigning the same value still notifies the bindings.
        /// </summary>
        public String Nombre
        {
            get
            {
                return nombre;
            }
            set
            {
                nombre = value;
                OnPropertyChanged("Nombre");
            }
        }

        public String Apellido
        {
            get
            {
                return apellido;
            }
            set
            {
                apellido = value;
                OnPropertyChanged("Apellido");
            }

        }

        public String Empresa
        {
            get
            {
                return empresa;
            }
            set
            {
                empresa = value;
                OnPropertyChanged("Empresa");
            }

        }

        public String IdFiscal
        {
            get
            {
                return idFiscal;
            }
            set
            {
                idFiscal = value;
                OnPropertyChanged("IdFiscal");
            }

        }


        public String Email
        {
            get
            {
                return email;
            }
            set
            {
                email = value;
                OnPropertyChanged("Email");
            }

        }

        public String Pais
        {
            get
            {
                return pais;
            }
            set
            {
                pais = value;
                OnPropertyChanged("Pais");
            }

        }

        public String ProvEstado
        {
            get
            {
                return provEstado;
            }
            set
            {
                provEstado = value;
                OnPropertyChanged("ProvEstado");
            }

        }

        public String Ciudad
        {
            get
            {
                return ciudad;
            }
            set
            {
                ciudad = value;
                OnPropertyChanged("Ciudad");
            }

        }

        public String CodPostal
        {
            get
            {
                return codPostal;
            }
            set
            {
                codPostal = value;
                OnPropertyChanged("CodPostal");
            }

        }


        public String Direccion
        {
            get
            {
                return direccion;
            }
            set
            {
                direccion = value;
                OnPropertyChanged("Direccion");
            }

        }


        /// <summary>
        /// The name raised is the property name, not the field name telPais. Bindings only refresh
        /// when the string matches the property.
        /// </summary>
        public String TelefonoPais
        {
            get
            {
                return telPais;
            }
            set
            {
                telPais = value;
                OnPropertyChanged("TelefonoPais");
            }

        }

        public String TelefonoArea
        {
            get
            {
                return telArea;
            }
            set
            {
                telArea = value;
                OnPropertyChanged("TelefonoArea");
            }

        }

        public String TelefonoNumero
        {
            get
            {
                return telNumero;
            }
            set
            {
                telNumero = value;
                OnPropertyChanged("TelefonoNumero");
            }

        }


        /// <summary>
        /// Items que se muestran en el combo de País.
        /// </summary>
        public System.Collections.IEnumerable PaisItemsSource
        {
            get { return paisItemsSource; }
            set
            {
                paisItemsSource = value;
                OnPropertyChanged("PaisItemsSource");
            }
        }

        /// <summary>
        /// Indice del país seleccionado.
        /// </summary>
        public int PaisSelectedIndex
        {
            get { return paisSelectedIndex; }
            set
            {
                paisSelectedIndex = value;
                OnPropertyChanged("PaisSelectedIndex");
            }
        }

        /// <summary>
        /// Item seleccionado del País.
        /// </summary>
        public Object PaisSelectedItem
        {
            get { return paisSelectedItem; }
            set
            {
                paisSelectedItem = value;
                OnPropertyChanged("PaisSelectedItem");
            }
        }

        public bool PaisEnabled
        {
            get { return paisEnabled; }
            set { paisEnabled = value; OnPropertyChanged("PaisEnabled"); }
        }

        public bool IdFiscalEnabled
        {
            get { return idFiscalEnabled; }
            set { idFiscalEnabled = value; OnPropertyChanged("IdFiscalEnabled"); }
        }

        public String ErrorNombre
        {
            get { return errorNombre; }
            set { errorNombre = value; OnPropertyChanged("ErrorNombre"); }
        }

        public String ErrorApellido
        {
            get { return errorApellido; }
            set { errorApellido = value; OnPropertyChanged("ErrorApellido"); }
        }

        public String ErrorEmpresa
        {
            get { return errorEmpresa; }
            set { errorEmpresa = value; OnPropertyChanged("ErrorEmpresa"); }
        }

        public String ErrorEmail
        {
            get { return errorEmail; }
            set { errorEmail = value; OnPropertyChanged("ErrorEmail"); }
        }

        public String ErrorTypeNombre
        {
            get { return errorTypeNombre; }
            set { errorTypeNombre = value; OnPropertyChanged("ErrorTypeNombre"); }
        }

        public String ErrorTypeApellido
        {
            get { return errorTypeApellido; }
            set { errorTypeApellido = value; OnPropertyChanged("ErrorTypeApellido"); }
        }

        public String ErrorTypeEmpresa
        {
            get { return errorTypeEmpresa; }
            set { errorTypeEmpresa = value; OnPropertyChanged("ErrorTypeEmpresa"); }
        }

        public String ErrorTypeEmail
        {
            get { return errorTypeEmail; }
            set { errorTypeEmail = value; OnPropertyChanged("ErrorTypeEmail"); }
        }


        #endregion

        #region Llamado a los servicios
        /// <summary>
        /// Starts the load chain: subscription, then tax zones, then countries. IsBusy stays true
        /// until a step fails or the country callback runs.
        /// </summary>
        public void loadDatosFacturacion()
        {
            BrickControlService.Begin("ReadWebSuscripcionesByRegId", readWebSuscripcionesByRegIdCallback, null, UserInfo.RegID, string.Empty, 0);
            IsBusy = true;
        }

        /// <summary>
        /// On failure the fault goes to InformException and the chain stops. On success the
        /// record's fields are copied into the properties before the tax zones are requested.
        /// </summary>
        private void readWebSuscripcionesByRegIdCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {

                // The client reports a service error by returning an Exception as ReturnValue, and
                // LoadResult<FaultException> retrieves it as a fault.
                if (clientEventArgs.ReturnValue is Exception)
                {
                    var fault = clientEventArgs.LoadResult<FaultException>();

                    InformException = fault;
                    IsBusy = false;
                }
                else
                {
                    webSuscripcionesContainer = clientEventArgs.LoadResult<BusinessContainer<WebSuscripciones>>();
                    loadSuscripcionesActivas();
                    // Tax zones are requested only after the subscription container is set,
                    // because loadPaises later reads webSuscripcionesContainer[0].
                    BrickControlService.Begin("ReadSusZonasImpuestos", readReadSusZonasImpuestosCallback, null, string.Empty, 0);
                }
            });
        }

        /// <summary>
        /// Unlike the first step, a failure here is shown in a message box rather than through
        /// InformException. IsBusy is cleared and countries are not requested.
        /// </summary>
        private void readReadSusZonasImpuestosCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {

                if (clientEventArgs.ReturnValue is Exception)
                {
                    var fault = clientEventArgs.LoadResult<FaultException>();

                    var msg = new ChWinZalvovexMessageBox(Translator.Translate("Error"), fault.Message, InformMessageType.Error, InformMessageButton.Ok);
                    msg.Show();
                    IsBusy = false;
                }
                else
                {
                    zonaImpContainer = clientEventArgs.LoadResult<BusinessContainer<SusZonasImpuestos>>();
                    // Countries are requested only after the zones are stored, so validarIdFical
                    // finds zonaImpContainer populated when loadPaises runs.
                    BrickControlService.Begin("ReadSusPaises", readReadSusPaisesCallback, null, string.Empty, 0);
                }
            });
        }


        private void readReadSusPaisesCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                // This is the last step on both paths, so the busy flag is cleared before either
                // branch runs.
                IsBusy = false;
                if (clientEventArgs.ReturnValue is Exception)
                {
                    var fault = clientEventArgs.LoadResult<FaultException>();

                    var msg = new ChWinZalvovexMessageBox(Translator.Translate("Error"), fault.Message, InformMessageType.Error, InformMessageButton.Ok);
                    msg.Show();
                }
                else
                {
                    paisContainer = clientEventArgs.LoadResult<BusinessContainer<SusPaises>>();
                    loadPaises();
                }
            });
        }


        #endregion


        /// <summary>
        /// Copies the record into the properties only when the first call produced a container.
        /// When it is null, the fields keep their previous values.
        /// </summary>
        private void loadSuscripcionesActivas()
        {
            if (webSuscripcionesContainer != null)
            {
                reloadDatosFacturacion();
            }
        }

        /// <summary>
        /// Writes the bound values into record 0 and sends it to UpdateWebSuscripcion. When no
        /// subscription is loaded, it does nothing and IsBusy stays unchanged.
        /// </summary>
        public void guardarDatosFacturacion()
        {
            if (webSuscripcionesContainer != null)
            {
                WebSuscripciones webSuscripcion = webSuscripcionesContainer[0];

                webSuscripcion.SusNombre = Nombre;
                webSuscripcion.SusApellido = Apellido;
                webSuscripcion.SusNombreEmpresa = Empresa;
                webSuscripcion.SusIdFiscal = IdFiscal;
                webSuscripcion.SusMail = Email;
                webSuscripcion.SusDireccion = Direccion;
                webSuscripcion.SusCiudad = Ciudad;
                webSuscripcion.SusProvinciaEstado = ProvEstado;
                webSuscripcion.SusCodigoPostal = CodPostal;

                // With no selection, the record's country code and name stay as they were. The
                // cast relies on the items built by loadPaises, where Tag holds the code and
                // Content holds the name.
                if (paisSelectedItem != null)
                {
                    webSuscripcion.SusPaisCodigo = ((ComboBoxItem)paisSelectedItem).Tag.ToString();
                    webSuscripcion.SusPais = ((ComboBoxItem)paisSelectedItem).Content.ToString();
                }

                webSuscripcion.SusTelefonoPais = TelefonoPais;
                webSuscripcion.SusTelefonoArea = TelefonoArea;
                webSuscripcion.SusTelefonoNumero = TelefonoNumero;


                // IsBusy is raised after the request is started. Only updateWebSuscripcionCallback
                // lowers it.
                BrickControlService.Begin("UpdateWebSuscripcion", updateWebSuscripcionCallback, null, webSuscripcion);
                IsBusy = true;
            }
        }


        /// <summary>
        /// Clears the busy flag and, on failure, reports the fault. On success nothing is reloaded,
        /// so the screen keeps the values that were just sent.
        /// </summary>
        private void updateWebSuscripcionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                IsBusy = false;

                if (clientEventArgs.ReturnValue is Exception)
                {
                    var fault = clientEventArgs.LoadResult<FaultException>();

                    InformException = fault;
                }

                
            });
        }

        /// <summary>
        /// Copies record 0 into the properties. Country selection and IdFiscalEnabled are not
        /// touched here, because loadPaises handles them.
        /// </summary>
        public void reloadDatosFacturacion()
        {
            if (webSuscripcionesContainer != null)
            {
                WebSuscripciones webSuscripcion = webSuscripcionesContainer[0];

                Nombre = webSuscripcion.SusNombre;
                Apellido = webSuscripcion.SusApellido;
                Empresa = webSuscripcion.SusNombreEmpresa;
                IdFiscal = webSuscripcion.SusIdFiscal;
                Email = webSuscripcion.SusMail;
                Direccion = webSuscripcion.SusDireccion;
                Ciudad = webSuscripcion.SusCiudad;
                ProvEstado = webSuscripcion.SusProvinciaEstado;
                CodPostal = webSuscripcion.SusCodigoPostal;

                TelefonoPais = webSuscripcion.SusTelefonoPais;
                TelefonoArea = webSuscripcion.SusTelefonoArea;
                TelefonoNumero = webSuscripcion.SusTelefonoNumero;
            }
        }

        /// <summary>
        /// Finds the tax zones whose Codigo equals the country's ZonaImpuestos. If no zone matches,
        /// IdFiscalEnabled keeps its value. If several match, the last one decides.
        /// </summary>
        private void validarIdFical(SusPaises pais)
        {
            foreach (var zonaImp in zonaImpContainer)
            {
                if (zonaImp.Codigo == pais.ZonaImpuestos)
                {
                    // Equivalent to !ValidaIdFiscal. A zone with ValidaIdFiscal = true disables
                    // the fiscal ID field, and false enables it.
                    IdFiscalEnabled = (zonaImp.ValidaIdFiscal) ? false : true;
                }
            }
        }

        /// <summary>
        /// Builds one ComboBoxItem per country, with Tag set to Codigo and Content set to Nombre,
        /// in container order. It remembers the position of the country whose code equals the
        /// subscription's SusPaisCodigo. It relies on the subscription container that the first
        /// step loaded.
        /// </summary>
        public void loadPaises()
        {
            if (paisContainer != null)
            {
                WebSuscripciones webSuscripcion = webSuscripcionesContainer[0];

                List<ComboBoxItem> tempSelectedList = new List<ComboBoxItem>();
                // aux counts items as they are added. For example, if the subscription's code
                // matches the third country, aux is 2 at that point and selectedIndex becomes 2.
                int aux = 0;
                int selectedIndex = -1;


                foreach (var pais in paisContainer)
                {
                    ComboBoxItem item = new ComboBoxItem();
                    item.Tag = pais.Codigo;
                    item.Content = pais.Nombre;
                    
                    tempSelectedList.Add(item);

                    // validarIdFical is called only for the subscription's stored country.
                    // IdFiscalEnabled therefore reflects that country, not a later change of
                    // selection in the combo.
                    if (pais.Codigo == webSuscripcion.SusPaisCodigo)
                    {
                        validarIdFical(pais);
                        selectedIndex = aux;
                    }

                    aux++;
                }   

                PaisItemsSource = tempSelectedList;
                // With an empty country list, PaisSelectedIndex keeps its previous value.
                // Otherwise it is set, possibly to -1 when no code matched.
                if (tempSelectedList.Count > 0)
                {
                    PaisSelectedIndex = selectedIndex;
                }
                

            }
        }


        /// <summary>
        /// Returns true only if Nombre, Apellido, Empresa and Email all contain non-blank text.
        /// Every failing field is flagged, not only the first. The other fields are not checked.
        /// </summary>
        public bool dataOk()
        {
            bool valOk = true;

            // Clearing all eight error properties first removes messages from an earlier attempt
            // for fields that are now valid.
            ErrorTypeNombre = string.Empty;
            ErrorNombre = string.Empty;
            ErrorTypeApellido = string.Empty;
            ErrorApellido = string.Empty;
            ErrorTypeEmpresa = string.Empty;
            ErrorEmpresa = string.Empty;
            ErrorTypeEmail = string.Empty;
            ErrorEmail = string.Empty;

            // Null becomes empty and spaces are trimmed. For example, a Nombre of "   " trims to
            // "" and is reported as required.
            if (string.IsNullOrEmpty((Nombre ?? string.Empty).Trim()))
            {
                // The marker and the translated message are set together. Each failed field is
                // shown with both.
                ErrorTypeNombre = "Error";
                ErrorNombre = Translator.Translate("Campo obligatorio");
                valOk = false;
            }

            if (string.IsNullOrEmpty((Apellido ?? string.Empty).Trim()))
            {
                ErrorTypeApellido = "Error";
                ErrorApellido = Translator.Translate("Campo obligatorio");
                valOk = false;
            }

            if (string.IsNullOrEmpty((Empresa ?? string.Empty).Trim()))
            {
                ErrorTypeEmpresa = "Error";
                ErrorEmpresa = Translator.Translate("Campo obligatorio");
                valOk = false;
            }

            if (string.IsNullOrEmpty((Email ?? string.Empty).Trim()))
            {
                ErrorTypeEmail = "Error";
                ErrorEmail = Translator.Translate("Campo obligatorio");
                valOk = false;
            }


            return valOk;
        }

        
    }


    /// <summary>
    /// Pantalla que muestra los datos de facturación del suscriptor.
    /// </summary>
    public partial class UcDatosFacturacion : UserControl, IUserControlManager
    {
        #region variables
        /// <summary>
        /// The view model is the instance declared in the control's XAML resources under
        /// "ViewModel". _loaded makes the load run only once per control instance.
        /// </summary>
        DatosFacturacionViewModel vm;
        bool _loaded;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public UcDatosFacturacion()
        {
            try
            {
                InitializeComponent();
                // The instance is taken from the XAML resources rather than created here, so it is
                // the same object the XAML bindings use.
                this.vm = (DatosFacturacionViewModel)Resources["ViewModel"];
                _loaded = false;

            }
            catch (Exception exc)
            {
                vm.InformException = exc;
            }
        }

        #region event handlers
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire again when the control is re-added to the visual tree. The flag
                // keeps the service chain from being started a second time.
                if (_loaded) return;
                _loaded = true;

                // Styling runs first, and init receives the Dispatcher and ScreenId before any
                // service call is started.
                regionalizar();
                vm.init(Dispatcher, ScreenId);
                vm.loadDatosFacturacion();
            }
            catch (Exception exc)
            {
                vm.InformException = exc;
            }
        }

        /// <summary>
        /// Validation runs first and sets the error properties. Saving starts only when all four
        /// required fields are filled.
        /// </summary>
        private void buttonGuardar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (vm.dataOk())
                {
                    vm.guardarDatosFacturacion();
                }
            }
            catch (Exception exc)
            {
                vm.InformException = exc;
            }
        }
        #endregion

        #region IUserControlManager implementation

        /// <summary>
        /// Limpia y libera recursos del control. En este caso, no existen recursos a liberar.
        /// </summary>
        /// <returns>True</returns>
        public bool Dispose()
        {
            return (true);
        }

        /// <summary>
        /// Returns the control's Name, which is set from XAML or by the caller.
        /// </summary>
        public string getName()
        {
            return Name;
        }

        /// <summary>
        /// Regionaliza los strings del control.
        /// </summary>
        public void regionalizar()
        {
            try
            {
                // Passes the control's content to Estilizar.recorrerControles.
                Estilizar.recorrerControles(this.Content);
            }
            catch (Exception exc)
            {
                // The exception is rethrown to the caller. In UserControl_Loaded it is caught and
                // sent to InformException.
                throw exc;
            }

        }


        /// <summary>
        /// Passed to vm.init on the first Loaded, so it needs to be assigned before the control is
        /// loaded.
        /// </summary>
        public string ScreenId { get; set; }

        public void cambiarAnimacionTileView()
        {

        }
        #endregion
    }

    public partial class UcFacturasSuscr : UserControl, IUserControlManager
    {
        /// <summary>
        /// The view model comes from the XAML resource "ViewModel" and is initialised in the
        /// constructor with the Dispatcher only, unlike the billing-data screen.
        /// </summary>
        FacturasSuscrViewModel vm;

        public UcFacturasSuscr()
        {
            try
            {
                InitializeComponent();
                this.vm = (FacturasSuscrViewModel)Resources["ViewModel"];
                vm.init(Dispatcher);
            }
            catch (Exception exc)
            {
                // Errors here are shown as a message box with the stack trace under an
                // untranslated title, instead of through InformException.
                var msg = new ChWinZalvovexMessageBox("Excepción", exc.StackTrace, InformMessageType.Error, InformMessageButton.Ok);
                msg.Show();
            }


        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Estilizar.recorrerControles(this.Content);
                // There is no first-load guard, so each Loaded event restyles the content and
                // reloads the grid data.
                vm.loadDatosFacturasSuscr(xamWebGridSuscripcionesPagos);
            }
            catch (Exception exc)
            {
                var msg = new ChWinZalvovexMessageBox("Excepción", exc.StackTrace, InformMessageType.Error, InformMessageButton.Ok);
                msg.Show();
            }
        }



        #region IUserControlManager implementation

        /// <summary>
        /// Limpia y libera recursos del control. En este caso, no existen recursos a liberar.
        /// </summary>
        /// <returns>True</returns>
        public bool Dispose()
        {
            return (true);
        }

        public string getName()
        {
            return Name;
        }

        /// <summary>
        /// Regionaliza los strings del control.
        /// </summary>
        public void regionalizar()
        {
            try
            {
                Estilizar.recorrerControles(this.Content);
            }
            catch (Exception exc)
            {
                throw exc;
            }

        }



        public string ScreenId { get; set; }

        public void cambiarAnimacionTileView()
        {

        }
        #endregion

        private void buttonBuscar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The search button runs the same load as Loaded, passing the same grid.
                vm.loadDatosFacturasSuscr(xamWebGridSuscripcionesPagos);
            }
            catch (Exception exc)
            {
                var msg = new ChWinZalvovexMessageBox("Excepción", exc.StackTrace, InformMessageType.Error, InformMessageButton.Ok);
                msg.Show();
            }
        }
    }
}
