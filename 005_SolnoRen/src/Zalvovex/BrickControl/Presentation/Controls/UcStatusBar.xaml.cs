/*
 * Status bar control that shows the signed-in user, the language, the client version and the trial
 * state, and passes its button clicks to the host through four events. The host sets the plain
 * properties, which raise no notifications, and then calls regionalizar. regionalizar turns them
 * into formatted text on the StatusBarViewModel taken from the control's resources, so setting the
 * properties alone changes nothing on the view model. The subscription button raises
 * SuscripcionClick and then hides the banner through ocultarSuscripcion.
 */
using Infragistics.Controls.Interactions;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using Zalvovex.BrickControl.Silverlight.Estilos;
using System.Windows.Browser;
using Utility;
using Zalvovex.BrickControl.Silverlight.Auxiliares;
using Infragistics.Controls.Grids;
using System.Windows.Interactivity;
using System.ServiceModel;
using Telerik.Windows.Controls;
using Infragistics.Controls.Menus;



namespace Zalvovex.BrickControl.Presentation.Controls
{
    public partial class UcStatusBar : UserControl, IUserControlManager
    {
        /// <summary>
        /// Raised by the private click handlers below, with the original sender and arguments
        /// passed on unchanged.
        /// </summary>
        public event EventHandler<RoutedEventArgs> BotonConfigApp;
        public event EventHandler<RoutedEventArgs> InfoUsuarioClick;
        public event EventHandler<RoutedEventArgs> LogOutClick;
        public event EventHandler<RoutedEventArgs> SuscripcionClick;

        /// <summary>
        /// Fetched from the control's resources in the constructor. Every text and visibility value
        /// shown by the bar is written here.
        /// </summary>
        private StatusBarViewModel _vm;

        private string _user;

        public string User
        {
            get { return _user; }
            set { _user = value; }
        }

        private string _idioma;

        public string Idioma
        {
            get { return _idioma; }
            set { _idioma = value; }
        }

        private int _diasPrueba;

        public int DiasPrueba
        {
            get { return _diasPrueba; }
            set { _diasPrueba = value; }
        }

        private string _tipoSuscripcion;

        public string TipoSuscripcion
        {
            get { return _tipoSuscripcion; }
            set { _tipoSuscripcion = value; }
        }

        private DateTime _fechaAlta;

        public DateTime FechaAlta
        {
            get { return _fechaAlta; }
            set { _fechaAlta = value; }
        }

        private string _clienteVersion;

        public string ClienteVersion
        {
            get { return _clienteVersion; }
            set { _clienteVersion = value; }
        }

        private string _empresaSuscripta;

        public string EmpresaSuscripta
        {
            get { return _empresaSuscripta; }
            set { _empresaSuscripta = value; }
        }

        public UcStatusBar()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because the "ViewModel" resource only exists
            // once the XAML has loaded. If the cast fails, construction fails.
            _vm = (StatusBarViewModel)Resources["ViewModel"];
            // Hands the control's dispatcher to the view model before any property on it is set.
            _vm.init(Dispatcher);            
        }
        private void estilosClick(object sender, RoutedEventArgs e)
        {
            if (BotonConfigApp != null)
            {
                BotonConfigApp(sender, e);
            }
        }

        private void logOutClick(object sender, RoutedEventArgs e)
        {
            if (LogOutClick != null)
            {
                LogOutClick(sender, e);
            }
        }

        private void infoUsuarioClick(object sender, RoutedEventArgs e)
        {
            if (InfoUsuarioClick != null)
                InfoUsuarioClick(sender, e);
        }

        /// <summary>
        /// The banner is hidden only when someone subscribes to SuscripcionClick. With no handler
        /// attached, the click does nothing.
        /// </summary>
        private void suscripcionClick(object sender, RoutedEventArgs e)
        {
            if (SuscripcionClick != null)
            {
                SuscripcionClick(sender, e);
                ocultarSuscripcion();
            }
        }

        public void ocultarSuscripcion()
        {
            _vm.SuscripcionVisibility = Visibility.Collapsed;
        }


        #region IUserControlManager Members

        /// <summary>
        /// Kept for IUserControlManager. This class never reads it.
        /// </summary>
        public string ScreenId { get; set; }

        /// <summary>
        /// Releases nothing and always reports success.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        public string getName()
        {
            return this.Name;
        }

        /// <summary>
        /// Copies the host-supplied properties into view model text and decides the trial banner.
        /// Call it after setting User, Idioma, ClienteVersion, EmpresaSuscripta, TipoSuscripcion
        /// and FechaAlta, and again whenever they change.
        /// </summary>
        public void regionalizar()
        {
            try
            {
                string usStr = "";
                string idStr = "";

                _vm.Usuario = usStr + " " + this.User;
                _vm.Idioma = idStr + " " + this.Idioma;

                // For example, ClienteVersion "2.1" with EmpresaSuscripta "Acme" gives "[2.1]
                // Acme". When both are empty, two single spaces are joined by the seven-space gap.
                string cv = !string.IsNullOrEmpty(ClienteVersion) ? "[" + ClienteVersion + "]" : " ";
                string em = !string.IsNullOrEmpty(EmpresaSuscripta) ? EmpresaSuscripta : " ";

                _vm.ClienteVersion = cv + "       " + em;

                // The match is exact and case-sensitive. Any other value, including null,
                // collapses the banner.
                if (this.TipoSuscripcion == "Prueba" || this.TipoSuscripcion == "Pendiente")
                {
                    this._vm.SuscripcionVisibility = Visibility.Visible;

                    DateTime fe = this.FechaAlta;
                    // FechaAlta is treated as the trial end. A date 10 days after today gives 10
                    // in the translated message. Days truncates toward zero, so 0.5 days left
                    // counts as 0 and shows the expired text.
                    TimeSpan ts = fe - DateTime.Today;

                    if (ts.Days > 0)
                        this._vm.DiasPrueba = Utility.Translator.Translate("Su periodo de prueba termina en") +
                            " " + ts.Days + " " + Utility.Translator.Translate("días");
                    else
                        _vm.DiasPrueba = Utility.Translator.Translate("Su Prueba Gratuita de BrickControl ha caducado!");
                }
                else
                {
                    _vm.SuscripcionVisibility = Visibility.Collapsed;
                }

                // Runs after the view model is filled, so the styling pass walks the finished
                // content.
                Estilizar.recorrerControles(this.Content);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public void cambiarAnimacionTileView()
        {
        }

        #endregion

      
    }
}
