/*
 * Code-behind for a screen that shows and edits the exchange rates of one currency on one date.
 * The Loaded handler connects the grid manager, the date box, the currency combo and the shortcut
 * keys to the view model taken from the XAML resources. A search button press, F7, a currency
 * change or a date change each end in search(). That method copies the currency text and the date
 * into the view model and asks it to load the grid. Any action that would drop unsaved grid edits
 * first shows a Yes/No/Cancel box: Yes saves through vm.confirmar, No reloads or closes, and
 * Cancel leaves everything as it is.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;

using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.BrickControl.Silverlight.Estilos;



namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.TipoDeCambio
{
    public partial class TipoCambioView : UserControl, IUserControlManager
    {
        /// <summary>
        /// The view model declared under the "ViewModel" key in this control's XAML resources;
        /// every handler reads and writes screen state through it.
        /// </summary>
        private TipoCambioViewModel vm;
        /// <summary>
        /// Guards the Loaded handler so its subscriptions and grid setup run only once, even if
        /// Loaded is raised again.
        /// </summary>
        private bool loaded = false;
        /// <summary>
        /// Kept as a field for as long as the screen lives; its key-up event opens the calendar on
        /// F4.
        /// </summary>
        private DateFormatterPresenter formatter;
        /// <summary>
        /// Translated once per instance and reused as the title and text of every save-confirmation
        /// box on this screen.
        /// </summary>
        private String TITLE_SAVE = Utility.Translator.Translate("Confirmación");
        private String MESSAGE_SAVE = Utility.Translator.Translate("¿Desea guardar los cambios?");

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public TipoCambioView()
        {
            InitializeComponent();

            // Done in the constructor so that vm exists before any event handler can run.
            vm = (TipoCambioViewModel)Resources["ViewModel"];

        }
        #endregion

        #region Eventos pantalla

        /// <summary>
        /// Eventos al cargar la pantalla
        /// </summary>
        private void TipoCambioView_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // A second Loaded returns here, so handlers such as ConfirmDone and KeyUp are
                // never attached twice.
                if (loaded) return;
                loaded = true;

                // Called after loaded is set to true because regionalizar does nothing while
                // loaded is false.
                regionalizar();

                // The tutorial counts as available only when the video table exists, ScreenId is
                // set and the table has an entry for this screen; otherwise the tooltip says no
                // video is available.
                if (UserInfo.FuncionesVideos != null &&
                    ScreenId != null &&
                    UserInfo.FuncionesVideos.ContainsKey(this.ScreenId))
                {
                    vm.TutorialAvailable = true;
                    vm.TutorialTooltip = Utility.Translator.Translate(Zalvovex.Renrerix.Utils.Constants.VIDEOTUTORIAL_DISPONIBLE);
                }
                else
                {
                    vm.TutorialAvailable = false;
                    vm.TutorialTooltip = Utility.Translator.Translate(Zalvovex.Renrerix.Utils.Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                }

                // The grid manager must exist before vm.init and vm.initGridTipoCambio, because
                // both work through vm.GrdMgr. ConfirmDone is attached here so that the busy flag
                // set by every save gets cleared.
                vm.GrdMgr = new GridManager(xamGrid);
                vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);
                // Hands the UI dispatcher and the screen id to the view model before any service
                // call is made.
                vm.init(Dispatcher, ScreenId);

                formatter = new DateFormatterPresenter();
                formatter.OnTextBoxKeyUp += new DateFormatterPresenter.OnTextBoxKeyUpHandler(dateTextBox_OnTextBoxKeyUp);
                DateTextBox.OnDatePickerDateChanged += new ZalvovexDateTextBox.OnDatePickerDateChangedHandler(dateTextBox_OnDatePickerDateChanged);

                m_textBoxMonedaPais.OnComboBoxSelectionChanged += new ZalvovexTextBoxDesc.OnComboBoxSelectionChangedHandler(m_textBoxMoneda_OnComboBoxSelectionChanged);
                // The first load of the currency combo's container is handled by
                // MonedaPais_OnBusinessContainerCompleted, which seeds the combo with the country
                // currency.
                m_textBoxMonedaPais.LoadedBusinessContainer += new ZalvovexTextBoxDesc.LoadedBusinessContainerHandler(MonedaPais_OnBusinessContainerCompleted);

                // Set after the date handler is attached, so this may raise
                // OnDatePickerDateChanged. With no pending edits, that handler compares the value
                // with vm.Fecha, which the constructor already set to today, and skips the search.
                DateTextBox.DateTimeValue = DateTime.Today;

                this.KeyUp += new KeyEventHandler(TipoCambioView_KeyUp);
                // Column setup runs last. A GridManagerColumnaDuplicada thrown here is reported by
                // the first catch below, and any other failure by the second.
                vm.initGridTipoCambio();
            }
            catch (GridManagerColumnaDuplicada)
            {
                // A duplicate grid column gets its own message; every other start-up failure falls
                // through to the general one below.
                vm.MsgException = Utility.Translator.Translate("Error al iniciar la pantalla, columna duplicada");

            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al iniciar la pantalla.");

            }
        }

        /// <summary>
        /// Teclas rapidas de la pantalla
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TipoCambioView_KeyUp(object sender, KeyEventArgs e)
        {
            // F7 searches and F10 saves. Both handlers are called with null arguments, which they
            // do not read.
            switch (e.Key)
            {
                case Key.F7:
                    buttonSearch_Click(null, null);
                    break;
                case Key.F10:
                    buttonAceptar_Click(null, null);
                    break;
                default:
                    break;
            }
        }

        private void dateTextBox_OnTextBoxKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F4)    //Si pulsamos F4 mostrar calendario
                DateTextBox.IsDropDownOpen = true;
        }

        /// <summary>
        /// Evento para cargar los tipos de cambio
        /// </summary>
        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any failure in search, including a null date in the date box, becomes the
                // refresh error message.
                search();
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar.");
            }
        }
        /// <summary>
        /// Evento de cambio de Moneda(seleccion en combo) para cargar los tipos de cambio
        /// </summary>
        private void m_textBoxMoneda_OnComboBoxSelectionChanged(String code)
        {

            try
            {
                // With unsaved edits, the new code is not stored in this branch. The reply handler
                // reads the currency from the text box instead.
                if (vm.GrdMgr.HasDataChanged)
                {
                    ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(TITLE_SAVE,
                                                                            MESSAGE_SAVE,
                                                                            Constantes.InformMessageType.DEFAULT,
                                                                            Constantes.InformMessageButton.YESNOCANCEL,
                                                                            ChWinZalvovexMessageBox.FocusButton.YES,
                                                                            false);
                    messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnChWinZalvovexMessageMonedaClosed);
                    messageBox.Show();
                }
                else
                {

                    // search() sets MonedaCode again from the text box when that box is not empty.
                    vm.MonedaCode = code;
                    search();
                }
            }
            catch (Exception)
            {


                vm.MsgException = Utility.Translator.Translate("Error al refrescar.");
            }

        }

        /// <summary>
        /// Evento de cambio de Fecha para cargar los tipos de cambio
        /// </summary>
        private void dateTextBox_OnDatePickerDateChanged(DateTime? value)
        {

            try
            {

                // A cleared picker gives null, which is ignored.
                if (value == null)
                    return;
                // Same save prompt as for a currency change, but the reply goes to the date
                // handler.
                if (vm.GrdMgr.HasDataChanged)
                {
                    ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(TITLE_SAVE,
                                                                            MESSAGE_SAVE,
                                                                            Constantes.InformMessageType.DEFAULT,
                                                                            Constantes.InformMessageButton.YESNOCANCEL,
                                                                            ChWinZalvovexMessageBox.FocusButton.YES,
                                                                            false);
                    messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnChWinZalvovexMessageFechaClosed);
                    messageBox.Show();
                }
                else
                {
                    // DateTime? is compared with DateTime here. Picking the date that is already
                    // loaded, for example today right after start-up, does not reload the grid.
                    if (value != vm.Fecha)
                    {
                        vm.Fecha = (DateTime)value;
                        search();
                    }
                }
            }
            catch (Exception)
            {


                vm.MsgException = Utility.Translator.Translate("Error al refrescar.");
            }
        }

        /// <summary>
        /// Evento para cargar los tipos de cambio de la moneda seleccionada
        /// </summary>
        private void search()
        {
            // Nothing is loaded while the currency text is null or empty.
            if (m_textBoxMonedaPais.m_textBox.Text != null && m_textBoxMonedaPais.m_textBox.Text != string.Empty)
            {
                vm.MonedaCode = m_textBoxMonedaPais.m_textBox.Text;
                // DateTimeValue must hold a date at this point. The cast throws when it is null,
                // and every caller's catch block turns that into the refresh error.
                vm.Fecha = (DateTime)DateTextBox.DateTimeValue;
                vm.loadGridTipoCambio();
                // The currency box is disabled once a load has been requested.
                m_textBoxMonedaPais.IsEnabled = false;
            }

        }
        /// <summary>
        /// Evento para cerrar la ventana
        /// </summary>
        private void buttonCerrar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Without unsaved edits the screen closes at once. Otherwise the reply is handled
                // by the same quit handler that Dispose uses.
                if (vm.GrdMgr.HasDataChanged)
                {
                    ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(TITLE_SAVE,
                                                                            MESSAGE_SAVE,
                                                                            Constantes.InformMessageType.DEFAULT,
                                                                            Constantes.InformMessageButton.YESNOCANCEL,
                                                                            ChWinZalvovexMessageBox.FocusButton.YES,
                                                                            false);
                    messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnChWinZalvovexMessageBoxQuitClosed);
                    messageBox.Show();
                }
                else
                    vm.Close();
            }
            catch (Exception)
            {

                vm.MsgException = Utility.Translator.Translate("Error al cerrar la pantalla.");
            }

        }
        /// <summary>
        /// Confirma el guardado del grid al cambiar el moneda extranjera por medio del combo
        /// </summary>
        /// <param name="result"></param>
        private void messageBox_OnChWinZalvovexMessageMonedaClosed(MessageBoxResult result)
        {

            try
            {

                // Yes saves only when the grid has no validation errors and then reloads through
                // search(). With errors the method returns, and nothing is saved or reloaded.
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        if (!vm.GrdMgr.HasDataError)
                        {
                            vm.confirmar();
                            search();
                        }
                        else
                            return;
                        break;
                    case MessageBoxResult.No:
                        // No drops the edits by reloading the rates for the currency text and the
                        // date currently on screen.
                        vm.MonedaCode = m_textBoxMonedaPais.m_textBox.Text;
                        vm.Fecha = (DateTime)DateTextBox.DateTimeValue;
                        vm.loadGridTipoCambio();
                        break;
                    case MessageBoxResult.Cancel:
                        break;

                    default:
                        break;
                }
            }
            catch (Exception)
            {

                vm.MsgException = Utility.Translator.Translate("Error al refrescar.");
            }


        }
        /// <summary>
        /// Confirma el guardado del grid al cambiar la fecha por medio del DatePicker
        /// </summary>
        /// <param name="result"></param>
        private void messageBox_OnChWinZalvovexMessageFechaClosed(MessageBoxResult result)
        {

            try
            {

                // Same three outcomes as the currency-change reply: save and reload, drop the
                // edits and reload, or do nothing.
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        if (!vm.GrdMgr.HasDataError)
                        {
                            vm.confirmar();
                            search();
                        }
                        else
                            return;
                        break;
                    case MessageBoxResult.No:
                        vm.MonedaCode = m_textBoxMonedaPais.m_textBox.Text;
                        vm.Fecha = (DateTime)DateTextBox.DateTimeValue;
                        vm.loadGridTipoCambio();
                        break;
                    case MessageBoxResult.Cancel:
                        break;

                    default:
                        break;
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar.");

            }


        }

        /// <summary>
        /// Al cargar el contenedor de ZalvovexTextBoxDesc(COMBO) de las monedas Total y Nacional, se mira el tipo de moneda que se quiere cargar y se pasa a qué 
        /// combo pertenece para poder filtrar las monedas del combo de la Moneda Nacional y añadir la moneda País, que por defecto será el nacional
        /// </summary>
        private void MonedaPais_OnBusinessContainerCompleted()
        {
            //Si el container está vacío significa que no existen los tipos de cambio de la moneda de país en la tabla de la base de datos, por lo que hay que añadirlos
            //Inicialmente el container ya tiene todas las monedas, por lo que solo hay que añadir la moneda País
            //añadir las monedas de la BD
            if (m_textBoxMonedaPais.Container != null && m_textBoxMonedaPais.Container.Count == 0)
            {

                // When the container is empty, the company's country currency object itself is
                // added so the combo has at least one entry.
                this.m_textBoxMonedaPais.Container.Add(UserInfo.CurrentUser.Empresa.MonedaPais);

            }

            //Quitamos el tipo de moneda País si el cliente no trabaja con varias monedas, ya que no es necesario
            else if (m_textBoxMonedaPais.Container != null && UserInfo.CurrentUser.Empresa.MonedaPais != null)
            {
                // Otherwise the object returned by Utils.GetCopiaObjeto is relabelled with the
                // constant country-currency code, name and description, rather than the object
                // held in UserInfo. It is put first in the list, selected, and both the box and
                // its text field are disabled.
                Moneda moneda;
                moneda = Utils.GetCopiaObjeto(UserInfo.CurrentUser.Empresa.MonedaPais);
                moneda.Codigo = Constants.MONEDA_PAIS_CODIGO;
                moneda.Nombre = Constants.MONEDA_PAIS_NOMBRE;
                moneda.Descripcion = Constants.MONEDA_PAIS_DESCRIPCION;
                m_textBoxMonedaPais.Container.Insert(0, moneda);
                m_textBoxMonedaPais.m_textBox.Text = Constants.MONEDA_PAIS_CODIGO;
                m_textBoxMonedaPais.IsEnabled = false;
                m_textBoxMonedaPais.m_textBox.IsEnabled = false;

                //Después de haber realizado la carga inicial del combo de Moneda Total, quitamos el Listener del evento OnBusinessContainerCompleted().
                this.m_textBoxMonedaPais.LoadedBusinessContainer -= MonedaPais_OnBusinessContainerCompleted;
            }
        }


        /// <summary>
        /// Evento para guardar los cambios en el grid de tipos de cambio
        /// </summary>
        private void buttonAceptar_Click(object sender, RoutedEventArgs e)
        {
            // Saves the pending edits; confirmar does nothing when the grid has no changes.
            vm.confirmar();
        }
        private void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            // Raised by the grid manager when a save finishes; it clears the busy flag that
            // confirmar set.
            vm.IsBusy = false;
          
        }        
        #endregion
        #region Interfaz
        /// <summary>
        /// Returns true when there is nothing to save. With unsaved edits it returns false, so the
        /// caller keeps the screen open, and the quit prompt later closes it through vm.Close on
        /// Yes or No.
        /// </summary>
        public bool Dispose()
        {
            Boolean dispose = true;
            if (vm.GrdMgr.HasDataChanged)
            {
                dispose = false;
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(TITLE_SAVE,
                                                                        MESSAGE_SAVE,
                                                                        Constantes.InformMessageType.DEFAULT,
                                                                        Constantes.InformMessageButton.YESNOCANCEL,
                                                                        ChWinZalvovexMessageBox.FocusButton.YES,
                                                                        false);
                messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnChWinZalvovexMessageBoxQuitClosed);
                messageBox.Show();
            }
            return dispose;
        }

        private void messageBox_OnChWinZalvovexMessageBoxQuitClosed(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        if (!vm.GrdMgr.HasDataError)
                        {
                            // Attached before confirmar so that the end of this save closes the
                            // screen. The handler removes itself, so later saves do not close
                            // anything.
                            vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDoneQuitClosed);
                            vm.confirmar();
                        }
                        else
                            return;
                        break;
                    case MessageBoxResult.No:
                        vm.Close();
                        break;
                    case MessageBoxResult.Cancel:
                        break;

                    default:
                        break;
                }
            }
            catch (Exception)
            {

                vm.MsgException = Utility.Translator.Translate("Error al cerrar la pantalla.");
            }
        }

        private void GrdMgr_ConfirmDoneQuitClosed(object sender, EventArgs e)
        {
            // Removing a new delegate works because delegates for the same method and target
            // compare equal. The screen is closed only if the save left no data errors.
            vm.GrdMgr.ConfirmDone -= new EventHandler(GrdMgr_ConfirmDoneQuitClosed);
            try
            {
                if (!vm.GrdMgr.HasDataError)
                {
                    vm.Close();
                }
            }
            catch (Exception)
            {

                vm.MsgException = Utility.Translator.Translate("Error al cerrar la pantalla.");
            }

        }
        public string getName()
        {
            // Returns the control's XAML Name.
            return Name;
        }

        public void regionalizar()
        {
            // Does nothing until Loaded has run; after that it walks the control's content and
            // applies Estilizar to it.
            if (loaded)
                Estilizar.recorrerControles(base.Content);
        }

        public string ScreenId { get; set; }

        /// <summary>
        /// Left empty; this screen has no tile-view animation to change.
        /// </summary>
        public void cambiarAnimacionTileView()
        {


        }
        #endregion
    }
}
