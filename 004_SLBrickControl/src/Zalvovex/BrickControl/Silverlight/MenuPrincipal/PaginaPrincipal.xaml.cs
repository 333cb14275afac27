/*
 * Builds the application's main screen as a three-by-three grid. A menu band runs across the top,
 * a navigation bar and a content area fill the middle, split by a splitter, and a status bar runs
 * along the bottom; each of the four areas sits in its own transition control. On Loaded,
 * createControls builds the menus, status bar and layout, and the handler then fills the four
 * transition controls and passes the page to ScreenManager. A timer path (initTimers and the three
 * Tick handlers) fills the same controls in stages, with timings and effects that are zero unless
 * animations are on. The animation flag comes from the navigation's ExtraData, read once through
 * the self-removing Navigated handler the constructor attaches.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Threading;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.Auxiliares;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.UserControls.Configuracion;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Utils.WCF;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.TransitionControl;
using Telerik.Windows.Controls.TransitionEffects;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.MenuPrincipal
{
    public partial class PaginaPrincipal
    {
        /// <summary>
        /// Created in createControls; its Closed event saves the settings through Guardar, and the
        /// status bar's configuration button shows it.
        /// </summary>
        private UcConfiguracionVisual _ucConfig;

        //Timers para que pueda demorarse la construccion de la pantalla, dando una sensación de rapidez en la carga de la aplicación.
        private DispatcherTimer myDispatcherTimer1;
        /// <summary>
        /// Started by initTimers and stopped in Timer2_Tick, which then starts myDispatcherTimer3.
        /// </summary>
        private DispatcherTimer myDispatcherTimer2;
        /// <summary>
        /// Not started by initTimers: Timer2_Tick starts it, so its 0.8 s interval counts from that
        /// tick, about 1.5 + 0.8 = 2.3 s after initTimers when animations are on.
        /// </summary>
        private DispatcherTimer myDispatcherTimer3;

        /// <summary>
        /// Top band: row 0 across all three columns, holding the ribbon and the menu in one Grid.
        /// </summary>
        private ZalvovexTransitionControl _transition1;
        /// <summary>
        /// Row 1, column 0: the navigation bar, whose expand and minimize events resize this
        /// column.
        /// </summary>
        private ZalvovexTransitionControl _transition2;
        /// <summary>
        /// Row 1, column 2: the main content area with the background control.
        /// </summary>
        private ZalvovexTransitionControl _transition3;
        /// <summary>
        /// Row 2 across all three columns: the status bar.
        /// </summary>
        private ZalvovexTransitionControl _transition4;

        /// <summary>
        /// Replaced by a new Grid in UserControl_Loaded and set as Content; its only child is the
        /// grid from createControls, which the Tick and navigation-bar handlers read back as
        /// Children[0].
        /// </summary>
        public Grid LayoutRoot;

        /// <summary>
        /// Set by OnNavigatedTo; while false, every timer interval and transition duration here is
        /// zero.
        /// </summary>
        private Boolean _animation;
        /// <summary>
        /// Stays false until UserControl_Loaded finds the user's "B020101" screen active; while
        /// false, the user-info button does nothing.
        /// </summary>
        private bool _puedeModificarUsuario;

        /// <summary>
        /// Created in the constructor and exposed only through WindowConfigVisual.
        /// </summary>
        private ChildWindow _window;
         
        public ZalvovexTransitionControl Transition1 { get { return _transition1; } }
        public ZalvovexTransitionControl Transition2 { get { return _transition2; } }
        public ZalvovexTransitionControl Transition3 { get { return _transition3; } }
        public ZalvovexTransitionControl Transition4 { get { return _transition4; } }

        /// <summary>
        /// These three menus are built by GeneradorMenuManager in createControls and only placed
        /// into transition controls later.
        /// </summary>
        private IMainMenu _xamMenu;
        private IMainMenu _ribbon;
        private IMainMenu _xamOutlook;

        private UcStatusBar _statusBar;
        /// <summary>
        /// 8 px wide and collapsed until the navigation bar is expanded.
        /// </summary>
        private GridSplitter _splitter;

        public GridSplitter Splitter { get { return _splitter; } }
        public ChildWindow WindowConfigVisual { get { return _window; } }

        public PaginaPrincipal()
        {
            InitializeComponent();

            _window = new ChildWindow();
            _puedeModificarUsuario = false;
            //WPF: la página no tiene OnNavigatedTo; lo llama la navegación que la muestra (con sus datos en ExtraData)
            NavigatedEventHandler navegada = null;
            // The local is declared null first so the lambda can unsubscribe itself. It detaches
            // on the first Navigated event whose content is this page, so OnNavigatedTo runs once;
            // navigations to other content leave it attached.
            navegada = (s, e) => { if (e.Content == this) { Application.Current.Navigated -= navegada; OnNavigatedTo(e); } };
            Application.Current.Navigated += navegada;
        }

        /// <summary>
        /// Creates three one-shot timers; 1 and 2 start at once, 3 is chained from Timer2_Tick.
        /// With animations on they fire at 1.2 s, 1.5 s and then 0.8 s later; otherwise all
        /// intervals are zero. _animation is read when this runs, so OnNavigatedTo must already
        /// have set it.
        /// </summary>
        public void initTimers()
        {
            //Obtenemos el objeto DispatcherTimer
            myDispatcherTimer1 = new DispatcherTimer();
            //Asignamos el intervalo
            myDispatcherTimer1.Interval = _animation ? new TimeSpan(0, 0, 0, 1, 200) : new TimeSpan(0, 0, 0, 0);
            //Asignamos el method que se activa con el tiempo
            myDispatcherTimer1.Tick += Timer1_Tick;
            //Iniciamos el temporizador
            myDispatcherTimer1.Start();

            //---------------------------------------------

            //Obtenemos el objeto DispatcherTimer
            myDispatcherTimer2 = new DispatcherTimer();
            //Asignamos el intervalo
            myDispatcherTimer2.Interval = _animation ?  new TimeSpan(0, 0, 0, 1, 500) : new TimeSpan(0, 0, 0, 0);
            //Asignamos el method que se activa con el tiempo
            myDispatcherTimer2.Tick += Timer2_Tick;
            //Iniciamos el temporizador
            myDispatcherTimer2.Start();

            //---------------------------------------------

            //Obtenemos el objeto DispatcherTimer
            myDispatcherTimer3 = new DispatcherTimer();
            //Asignamos el intervalo
            myDispatcherTimer3.Interval = _animation ? new TimeSpan(0, 0, 0, 0, 800) : new TimeSpan(0, 0, 0, 0);
            //Asignamos el method que se activa con el tiempo
            myDispatcherTimer3.Tick += Timer3_Tick;
        }

        /// <summary>
        /// First stage: the menu band and the navigation bar, both with a motion-blurred zoom
        /// lasting 1 s, or 0 without animations.
        /// </summary>
        public void Timer1_Tick(Object sender, EventArgs e)
        {
            try
            {
                TransitionEffects effects = new TransitionEffects();
                effects.TransitionProvider = new MotionBlurredZoomTransition();
                effects.Duration = _animation ? new TimeSpan(0, 0, 0, 1) : new TimeSpan(0, 0, 0, 0);

                // Children of the createControls grid follow their Add order: 0 is the top band
                // and 1 the navigation bar.
                var layoutRoot = LayoutRoot.Children[0] as Grid;
                _transition1 = layoutRoot.Children[0] as ZalvovexTransitionControl;

                _transition1.Transition = effects.TransitionProvider;
                _transition1.Duration = effects.Duration;

                _transition2 = layoutRoot.Children[1] as ZalvovexTransitionControl;

                _transition2.Transition = effects.TransitionProvider;
                _transition2.Duration = effects.Duration;

                var grid = new Grid();
                // The ribbon and the menu share the single cell of a new Grid inside the top band.
                grid.Children.Add(_ribbon as UserControl);
                grid.Children.Add(_xamMenu as UserControl);

                _transition1.addItem(grid);
                _transition2.addItem(_xamOutlook as UserControl);

                // Stopping last makes the tick fire once; if anything above throws, Stop is
                // skipped and the tick repeats at the next interval.
                myDispatcherTimer1.Stop();
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        /// Second stage: the content area with a roll transition of 0.7 s, then it hands over to
        /// timer 3.
        /// </summary>
        public void Timer2_Tick(Object sender, EventArgs e)
        {
            try
            {
                TransitionEffects effects = new TransitionEffects();
                effects.TransitionProvider = new RollTransition();
                effects.Duration = _animation ? new TimeSpan(0, 0, 0, 0, 700) : new TimeSpan(0, 0, 0, 0);

                var layoutRoot = LayoutRoot.Children[0] as Grid;
                // Index 3 rather than 2, because the splitter was added between the navigation bar
                // and the content area.
                _transition3 = layoutRoot.Children[3] as ZalvovexTransitionControl;

                _transition3.Transition = effects.TransitionProvider;
                _transition3.Duration = effects.Duration;

                var grid = new Grid();

                // Subscriptions "Prueba" or "Pendiente" get the background wrapped around a
                // training control in the user's language; any other value gets the plain
                // background.
                if (UserInfo.TipoSuscripcion == "Prueba" || UserInfo.TipoSuscripcion == "Pendiente")
                {
                    grid.Children.Add(new ZalvovexFondo02(new UcBrickControlTraining(UserInfo.Idioma.Idioma)));
                }
                else
                {
                    grid.Children.Add(new ZalvovexFondo02());
                }

                _transition3.addItem(grid);

                myDispatcherTimer2.Stop();
                // Starting timer 3 only here makes the status bar follow the content area.
                myDispatcherTimer3.Start();
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        /// Last stage: the status bar with a slide-and-zoom of 1 s, then the page is handed to
        /// ScreenManager.
        /// </summary>
        public void Timer3_Tick(Object sender, EventArgs e)
        {
            try
            {
                TransitionEffects effects = new TransitionEffects();
                effects.TransitionProvider = new SlideAndZoomTransition();
                effects.Duration = _animation ? new TimeSpan(0, 0, 0, 1) : new TimeSpan(0, 0, 0, 0);

                var layoutRoot = LayoutRoot.Children[0] as Grid;
                _transition4 = layoutRoot.Children[4] as ZalvovexTransitionControl;

                _transition4.Transition = effects.TransitionProvider;
                _transition4.Duration = effects.Duration;

                _transition4.addItem(_statusBar);

                myDispatcherTimer3.Stop();

                // Runs only after all four transition controls are filled.
                ScreenManager.Instance.init(this);
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        /// Builds the whole layout on load, computes the user-edit permission, and fills the four
        /// transition controls directly, without setting their transition effects or durations.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                LayoutRoot = new Grid();

                var grid = createControls();

                LayoutRoot.Children.Add(grid);

                Content = LayoutRoot;

                var dicPantallas = UserInfo.Pantallas;
                // "B020101" cut to three characters gives "B02", the key of the parent entry in
                // UserInfo.Pantallas.
                var rutaPantalla = "B020101".Substring(0, 3);

                NodoInfoBCtl infoPantalla;
                if (dicPantallas.TryGetValue(rutaPantalla, out infoPantalla))
                {
                    // All three checks must pass on the entry's first child: tag present, equal to
                    // "B020101", and active. If the "B02" key is missing, the flag keeps its false
                    // value from the constructor.
                    _puedeModificarUsuario = infoPantalla.Hijos.getAt(0).Tag != null
                        && infoPantalla.Hijos.getAt(0).Tag == "B020101"
                        && infoPantalla.Hijos.getAt(0).IsActivo;
                }

                // Same contents that Timer1_Tick and Timer2_Tick add, taken from the fields
                // createControls has just set.
                var _grid = new Grid();
                _grid.Children.Add(_ribbon as UserControl);
                _grid.Children.Add(_xamMenu as UserControl);

                _transition1.addItem(_grid);
                _transition2.addItem(_xamOutlook as UserControl);

                var grid1 = new Grid();

                if (UserInfo.TipoSuscripcion == "Prueba" || UserInfo.TipoSuscripcion == "Pendiente")
                {
                    grid1.Children.Add(new ZalvovexFondo02(new UcBrickControlTraining(UserInfo.Idioma.Idioma)));
                }
                else
                {
                    grid1.Children.Add(new ZalvovexFondo02());
                }

                _transition3.addItem(grid1);
                
                _transition4.addItem(_statusBar);

                // Same hand-off as Timer3_Tick, made once the controls are filled.
                ScreenManager.Instance.init(this);
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox("Excepción", ex.Message, InformMessageType.Error, InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        /// Creates the configuration window, the menus, the splitter, the status bar and the four
        /// transition controls, and places them in a grid. Columns are Auto, Auto, Star: the
        /// navigation bar and splitter take their own width and the content takes the rest. Rows
        /// are Auto, Star, Auto: the menu band and status bar fit their content and the middle row
        /// fills the remaining height.
        /// </summary>
        private Grid createControls()
        {
            var gridRoot = new Grid();

            var column1 = new ColumnDefinition();
            var column2 = new ColumnDefinition();
            var column3 = new ColumnDefinition();

            var row1 = new RowDefinition();
            var row2 = new RowDefinition();
            var row3 = new RowDefinition();

            column1.Width = new GridLength(1, GridUnitType.Auto);
            column2.Width = new GridLength(1, GridUnitType.Auto);
            column3.Width = new GridLength(1, GridUnitType.Star);

            row1.Height = new GridLength(1, GridUnitType.Auto);
            row2.Height = new GridLength(1, GridUnitType.Star);
            row3.Height = new GridLength(1, GridUnitType.Auto);

            gridRoot.ColumnDefinitions.Add(column1);
            gridRoot.ColumnDefinitions.Add(column2);
            gridRoot.ColumnDefinitions.Add(column3);

            gridRoot.RowDefinitions.Add(row1);
            gridRoot.RowDefinitions.Add(row2);
            gridRoot.RowDefinitions.Add(row3);

            _ucConfig = new UcConfiguracionVisual();
            _ucConfig.Closed += _ucConfig_Closed;
            // Load is called right after the Closed subscription, so the window has its settings
            // before the status bar can show it.
            _ucConfig.Load();

            _xamMenu = GeneradorMenuManager.init(eTipoMenu.XamMenu);
            _ribbon = GeneradorMenuManager.init(eTipoMenu.Ribbon);
            _xamOutlook = GeneradorMenuManager.init(eTipoMenu.XamOutlookBar);
            _xamOutlook.OnMaximized += xamOutlookNavigationPaneExpanded;
            _xamOutlook.OnMinimized += xamOutlookNavigationPaneMinimized;

            _splitter = new GridSplitter();
            _splitter.ShowsPreview = true;
            _splitter.Width = 8;
            _splitter.Visibility = Visibility.Collapsed;
            _splitter.HorizontalAlignment = HorizontalAlignment.Left;

            _statusBar = new UcStatusBar();
            _statusBar.InfoUsuarioClick += statusBarInfoUsuarioClick;
            _statusBar.BotonConfigApp += statusBarBotonConfigAppClick;
            _statusBar.LogOutClick += statusBarLogOutClick; 
            _statusBar.SuscripcionClick += statusBarSuscripcionClick;

            _transition1 = new ZalvovexTransitionControl();
            _transition2 = new ZalvovexTransitionControl();
            _transition3 = new ZalvovexTransitionControl();
            _transition4 = new ZalvovexTransitionControl();

            Grid.SetRow(_transition1, 0);
            Grid.SetColumn(_transition1, 0);
            Grid.SetColumnSpan(_transition1, 3);

            Grid.SetRow(_transition2, 1);
            Grid.SetColumn(_transition2, 0);

            Grid.SetRow(_splitter, 1);
            Grid.SetColumn(_splitter, 1);

            Grid.SetRow(_transition3, 1);
            Grid.SetColumn(_transition3, 2);

            Grid.SetRow(_transition4, 2);
            Grid.SetColumn(_transition4, 0);
            Grid.SetColumnSpan(_transition4, 3);

            // This Add order fixes Children indexes 0 to 4, which the Tick handlers read;
            // reordering these lines changes what they pick up.
            gridRoot.Children.Add(_transition1);
            gridRoot.Children.Add(_transition2);
            gridRoot.Children.Add(_splitter);
            gridRoot.Children.Add(_transition3);
            gridRoot.Children.Add(_transition4);

            var controls = new System.Collections.Generic.List<object>();
            controls.Add(_ribbon);
            controls.Add(_xamMenu);
            controls.Add(_xamOutlook);
            controls.Add(_splitter);

            // ScreenManager gets the navigation column and the menus and splitter before any of
            // them is placed in a transition control.
            ScreenManager.Instance.changeSelectedMenu(gridRoot.ColumnDefinitions[0], controls);

            return gridRoot;
        }

        /// <summary>
        /// Saves the configuration each time its window is closed.
        /// </summary>
        private void _ucConfig_Closed(object sender, EventArgs e)
        {
            _ucConfig.Guardar();
        }

        /// <summary>
        /// Called once from the constructor's Navigated handler, with the navigation's ExtraData
        /// carrying the animation choice.
        /// </summary>
        protected void OnNavigatedTo(NavigationEventArgs e)
        {
            try
            {
                // Only a bool in ExtraData sets the flag; anything else, null included, turns
                // animations off here without changing ScreenManager.AnimacionesHabilitadas.
                if (e.ExtraData is bool)
                {
                    // A bool's ToString gives "True" or "False", which Convert.ToBoolean reads
                    // back, so ScreenManager and _animation end up with the passed value.
                    var arg = e.ExtraData.ToString();
                    ScreenManager.Instance.AnimacionesHabilitadas = arg != string.Empty && Convert.ToBoolean(arg);
                    _animation = ScreenManager.Instance.AnimacionesHabilitadas;
                }
                else
                {
                    _animation = false;
                }
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox("Excepción", ex.Message, InformMessageType.Error, InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        /// Opens the configuration window created in createControls.
        /// </summary>
        void statusBarBotonConfigAppClick(object sender, RoutedEventArgs e)
        {
            try
            {
                _ucConfig.Show();
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox("Excepción", ex.Message, InformMessageType.Error, InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        /// Opens the "B020101" screen only when UserControl_Loaded granted the permission;
        /// otherwise the click does nothing.
        /// </summary>
        void statusBarInfoUsuarioClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_puedeModificarUsuario)
                {
                    ScreenManager.Instance.ejecutarPantallaById(Translator.Translate("Modificar mi Usuario"), "B020101", false, 0);
                }
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox("Excepción", ex.Message, InformMessageType.Error, InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        /// Opens the "B010101" subscription screen with no permission check.
        /// </summary>
        void statusBarSuscripcionClick(object sender, RoutedEventArgs e)
        {
            try
            {
                ScreenManager.Instance.ejecutarPantallaById(Translator.Translate("Modificar mi Suscripción"), "B010101", false, 0);
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox("Excepción", ex.Message, InformMessageType.Error, InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        /// Returns the navigation column to Auto width and shows the splitter so the user can
        /// resize it.
        /// </summary>
        void xamOutlookNavigationPaneExpanded(object sender, EventArgs e)
        {
            var layoutRoot = LayoutRoot.Children[0] as Grid;
            layoutRoot.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Auto);
            _splitter.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// A fixed 40 px width keeps a narrow strip of the minimized bar visible, and the splitter
        /// is hidden.
        /// </summary>
        void xamOutlookNavigationPaneMinimized(object sender, EventArgs e)
        {
            var layoutRoot = LayoutRoot.Children[0] as Grid;
            layoutRoot.ColumnDefinitions[0].Width = new GridLength(40);
            _splitter.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Saves pending translations, then asks for confirmation; OnMessageBoxClosed does the
        /// actual logout.
        /// </summary>
        void statusBarLogOutClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Runs before the question, so pending translations are saved even if the user
                // answers No.
                Translator.GuardarTraduccionesPendientes();
                var ms = new ChWinZalvovexMessageBox(Translator.Translate("Atención"), Translator.Translate("¿Desea salir de BrickControl?"), InformMessageType.Question, InformMessageButton.YesNo);
                ms.OnChWinZalvovexMessageBoxClosed += OnMessageBoxClosed;
                ms.Show();
            }
            catch (Exception ex)
            {
                // Errors here go to NotifyErrorsHelper rather than to an error dialog.
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        private void OnMessageBoxClosed(MessageBoxResult result)
        {
            try
            {
                if (result.Equals(MessageBoxResult.Yes))
                {
                    // In the browser, the access cookie is deleted and the page document is
                    // submitted. Out of browser, there is no page to submit, so the stored
                    // settings are cleared and the login page is reloaded.
                    if (!Application.Current.IsRunningOutOfBrowser)
                    {
                        CookiesHelper.Delete("brickcontrol-access");
                        System.Windows.Browser.HtmlPage.Document.Submit();
                    }
                    else
                    {
                        System.IO.IsolatedStorage.IsolatedStorageSettings.ApplicationSettings.Clear();
                        MainPageManager.Instance.reloadLoginPage();
                    }

                    // Runs after either branch, only on a Yes answer.
                    CheckTicketNumber.unloadInstance();
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /// <summary>
        /// On Yes, synchronizes with the other applications through
        /// Synchronize.SincronizarConAplicaciones; errors are reported through NotifyErrorsHelper.
        /// </summary>
        private void OnMessageBoxSynchronized(MessageBoxResult result)
        {
            try
            {
                if (result.Equals(MessageBoxResult.Yes))
                {
                    Synchronize.SincronizarConAplicaciones();
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }
    }
}
