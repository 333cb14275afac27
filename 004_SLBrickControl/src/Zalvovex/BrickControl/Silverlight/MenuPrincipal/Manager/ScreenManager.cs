/*
 * Keeps one shared manager for the main page. It finds the menus, splitter, status bar and screen
 * container inside that page, opens screens into the container, switches which of three menus is
 * shown, and reapplies styles, translations and palettes. init must run first, because nearly
 * every other method reads the page, status bar and dispatcher it stores; the first read of
 * Instance also loads the login resources through the constructor. A menu click comes back through
 * menu_OnItemClick, which either opens an external web address or calls ejecutarPantallaById; that
 * method builds the control and hands it to ContenedorPantallasManager under a key that is later
 * used to retitle or close it. Errors in the menu and palette paths are shown in a message box,
 * while the other public methods pass them on to the caller.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.Recursos;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.Configuracion;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Util;
using Zalvovex.Renrerix.Utils.WCF;
using Utility;


namespace Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager
{
    /// <summary>
    /// Patrón Singleton.
    /// </summary>
    public class ScreenManager
    {
        /// <summary>
        /// These values are compared with MenuActivo.Tag to choose which menu is shown; the
        /// switches test only the first three.
        /// </summary>
        private const string MENU_OUTLOOK = "WEBOUTLOOK";
        private const string MENU_WEB = "WEBMENU";
        private const string MENU_RIBBON = "RIBBON";
        private const string NO_ANIMATION = "NO";
        private const string TILE_PRINCIPAL = "TILE_VIEW_PRINCIPAL";


        /// <summary>
        /// Backing field for ModoBrickControl. paletasSelectionChanged tells the palette loader
        /// whether it equals Desktop.
        /// </summary>
        private Constantes.MODE_BC _modoBC;

        /// <summary>
        /// Read from the screen container on each access, so it reflects screens added or closed
        /// since the last read.
        /// </summary>
        public int Pantallas
        { get { return ContenedorPantallasManager.getCantPantallas(); } }

        public string ScreenID { get { return _screenID; } set { _screenID = value; } }

        /// <summary>
        /// Its Tag decides which menu changeSelectedMenu shows and which one reloadActiveMenu
        /// reloads. A Tag that matches none of the three menu constants leaves every menu hidden.
        /// </summary>
        public TiposDeMenu MenuActivo { get; set; }
        /// <summary>
        /// paletasSelectionChanged passes the Tag of both of these to ResourceLoader.loadPaleta.
        /// Both must be set before that call, or the resulting null error ends in a message box.
        /// </summary>
        public RecursoEstiloBCtl AppEstiloActivo { get; set; }
        public RecursoEstiloBCtl AppPaletaActiva { get; set; }

        public TransitionEffects AnimacionListaEdicionTipo { get; set; }
        public TransitionTimes AnimacionListaEdicionTiempo { get; set; }
        public TransitionEffects AnimacionEdicionTabsTipo { get; set; }
        public TransitionTimes AnimacionEdicionTabsTiempo { get; set; }
        /// <summary>
        /// Holds no value of its own: reads and writes go straight to the TileManager singleton, so
        /// the two objects always agree.
        /// </summary>
        public TileEffects AnimacionPaneSecundario
        {
            get{  return TileManager.Instance.AnimacionPaneSecundario;}
            set{  TileManager.Instance.AnimacionPaneSecundario = value;}
        }

        public TransitionTimes AnimacionPaneSecundarioTiempo 
        {
            get { return TileManager.Instance.AnimacionPaneSecundarioTiempo; }
            set { TileManager.Instance.AnimacionPaneSecundarioTiempo = value; } 
        }

        public Constantes.MODE_BC ModoBrickControl
        {
            get {return _modoBC;}
            set {_modoBC = value;}
        }

        public bool AnimacionesHabilitadas { get; set; }

        #region Patrón Singleton
        /// <summary>
        /// Constructor privado.
        /// </summary>
        private ScreenManager()
        {
            // Starts with an empty screen id. The login resources with the LooknFeel palette are
            // loaded here, so they are in place as soon as Instance is first read.
            _screenID = string.Empty;
            ResourceLoader.loadLoginResources(ResourceLoader.PALETA.LooknFeel.ToString());
        }

        /// <summary>
        /// Created lazily by Instance, with _padlock guarding the creation.
        /// </summary>
        private static ScreenManager _instance = null;
        private static readonly object _padlock = new object();

        /// <summary>
        /// Getter de la instancia del singleton.
        /// </summary>
        /// <returns></returns>
        public static ScreenManager Instance
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the instance exists,
                // and the inner test stops two threads that both saw null from each building their
                // own instance.
                if (_instance == null)
                {
                    lock (_padlock)
                    {
                        if (_instance == null)
                        {
                            _instance = new ScreenManager();
                        }
                    }
                }
                return _instance;
            }
        }
        #endregion

        /// <summary>
        /// Genera las instancias y setea los objetos
        /// en base a los controles de la PaginaPrincipal. 
        /// </summary>
        /// <param name="pagina"></param>
        public void init(PaginaPrincipal pagina)
        {
            try
            {
                // Later calls rely on the stored page and its dispatcher. uiThread is handed to
                // every control that ejecutarPantallaById builds.
                _pagina = pagina;
                uiThread = this._pagina.LayoutRoot.Dispatcher;

                /* Obtengo el grid "padre" de las pantallas, y dependiendo el tipo de menu, oculto o hago visible */

                Grid padre = _pagina.Transition1.getItemAt(0) as Grid;
                // Relies on child order in the first transition's grid: index 0 must be the ribbon
                // and index 1 the web menu. Otherwise the casts yield null and menu switching
                // fails later.
                this._ribbon = padre.Children[0] as IMainMenu;
                this._xamMenu = padre.Children[1] as IMainMenu;

                // The outlook menu and the status bar are each the first item of their
                // transitions. Any other type there leaves the field null, which
                // regionalizarStatusBar tolerates but the menu code does not.
                this._xamOutlook = _pagina.Transition2.getItemAt(0) as IMainMenu;
                this._splitter = _pagina.Splitter;

                this._statusbar = _pagina.Transition4.getItemAt(0) as UcStatusBar;

                padre = _pagina.Transition3.getItemAt(0) as Grid;
                this._disenioFondo = padre.Children[0] as ZalvovexFondo02;
                // The container is initialised and then appended after the background at index 0,
                // so screens sit above the background in the same grid.
                ContenedorPantallasManager.init();
                padre.Children.Add(ContenedorPantallasManager.getContenedor() as UIElement);

                // Full pass: styles the whole layout, fills the status bar and translates the
                // visual configuration window.
                regionalizar(TipoRegionalizacion.todo);
            }
            catch (Exception ex)
            { throw ex; }
        }

        /// <summary>
        /// Busca la pantalla con el id pasado por parámetro, la ejecuta
        /// y la agrega a las pantallas visibles actualmente.
        /// </summary>
        public void ejecutarPantallaById(string title, string screenID, bool isMultiple, int nroVentana)
        {
            try
            {
                // Example: screenID "X" with isMultiple true and nroVentana 2 gives the key "X2".
                // Each window of a repeatable screen thus gets its own key, while a single screen
                // keeps its id as the key.
                string keyScreen = screenID;
                /* El nroVentana se pasa cuando la pantalla es miltiple, 
                 * porque al cerrarla, el keyScreen debe ser exactamente el nombre de la pantalla
                 * que se ha ejecutado. */
                if (isMultiple == true)
                    keyScreen = keyScreen + nroVentana.ToString();

                // The screen id picks the control and the key names its entry. A null result adds
                // nothing and raises no error.
                IUserControlManager contenido = UserControlCreator.createControl(screenID, keyScreen, uiThread);
                if (contenido != null)
                    ContenedorPantallasManager.addPantalla(contenido, keyScreen, title);
            }
            catch (Exception ex)
            { throw ex; }
        }

        /// <summary>
        /// Setea el texto que se visualizará en el título de la pantalla
        /// y también en el título del tile.
        /// </summary>
        public void setTituloPantalla(string text, string screenID)
        {
            try
            {
                // screenID must be the key used when the screen was opened, including any window
                // number suffix.
                ContenedorPantallasManager.setTituloPantalla(text, screenID);
            }
            catch (Exception ex)
            { throw ex; }
        }

        /// <summary>
        /// Setea el texto que se visualizará cuando el mouse pasa por encima de la pestaña de la y de la pantalla.
        /// </summary>
        public void setTooltipPantalla(string text, string screenID)
        {
            try
            {
                ContenedorPantallasManager.setTooltipPantalla(text, screenID);
            }
            catch (Exception ex)
            { throw ex; }
        }

        public void setSuscripcionStatusBar()
        {
            // Refreshes every status bar field from the current user data, the subscription fields
            // included.
            regionalizarStatusBar();
        }

        public void setOcultarSuscripcionStatusBar()
        {
            try
            {
                // Needs init to have set _statusbar; otherwise the null error is passed to the
                // caller.
                _statusbar.ocultarSuscripcion();
            }
            catch (Exception ex)
            { throw ex; }
        }


        /// <summary>
        /// Busca en el dictionary la pantalla para ejecutar su Close
        /// y cerrar las sesiones en el caso de las pantallas editables.
        /// </summary>
        /// <param name="screenID"></param>
        public void cerrarPantalla(string screenID)
        {
            try
            {
                // Closes by the key given at open time; for multiple screens that key is the id
                // plus the window number.
                ContenedorPantallasManager.cerrarPantalla(screenID);
            }
            catch (Exception ex)
            { throw ex;}
        }

        

        /// <summary>
        /// Aplica la regionalización dada por parámetro
        /// a las pantallas (GenericScreen) que se encuentran
        /// en el dictionary.
        /// </summary>
        /// <param name="tipo"></param>
        public void regionalizar(TipoRegionalizacion tipo)
        {
            try
            {
                switch (tipo)
                {
                    case TipoRegionalizacion.todo:
                        Estilizar.recorrerControles(this._pagina.LayoutRoot);
                        regionalizarStatusBar();
                        regionalizarConfVisual(false);
                        break;

                    case TipoRegionalizacion.noPantallas:
                        regionalizarStatusBar();
                        regionalizarConfVisual(true);
                        break;
                }
            }
            catch (Exception ex)
            { throw ex; }
        }


        private void regionalizarConfVisual(bool loadSpanish)
        {
            // The title is translated on each call, so a language change shows up the next time
            // this runs.
            _pagina.WindowConfigVisual.Title = Translator.Translate("Configuración Visual");

            // Only UcConfiguracion content is touched; any other content keeps its old texts.
            // Passing true calls view.init, and false calls only view.regionalizar.
            if (this._pagina.WindowConfigVisual.Content is UcConfiguracion)
            {
                UcConfiguracion view = this._pagina.WindowConfigVisual.Content as UcConfiguracion;
                if (loadSpanish)
                    view.init();
                else
                    view.regionalizar();
            }
        }

        private void regionalizarStatusBar()
        {
            // Skipped silently when init has not found a status bar.
            if (this._statusbar != null)
            {
                this._statusbar.User = UserInfo.CurrentUser.Codigo;
                this._statusbar.Idioma = UserInfo.Idioma.Descripcion;
                this._statusbar.TipoSuscripcion = UserInfo.TipoSuscripcion;
                this._statusbar.DiasPrueba = UserInfo.DiasPrueba;
                this._statusbar.FechaAlta = UserInfo.SuscrFechaHasta;
                // Both versions go into one string split by a pipe; for example, client "a" and
                // package "b" give "a|b".
                this._statusbar.ClienteVersion = UserData.clientVersion + "|" + UserData.versionXAP;
                this._statusbar.EmpresaSuscripta = UserData.empresaSuscripta;
                // Called after all values are set, so the bar builds its texts from the new data.
                this._statusbar.regionalizar();
            }

        }

        /// <summary>
        /// Visualiza en el layout el menú que fue selecionado desde la configuración visual.
        /// </summary>
        public void menusSelectionChanged()
        {
            try
            {
                // Returns quietly when init has not run, since the menus and layout are not known
                // yet.
                if (this._pagina == null)
                    return;

                // Order matters: changeSelectedMenu reads the ribbon, web menu, outlook menu and
                // splitter from indexes 0 to 3.
                List<object> listAux = new List<object>();
                listAux.Add(this._ribbon);
                listAux.Add(this._xamMenu);
                listAux.Add(this._xamOutlook);
                listAux.Add(this._splitter);

                // changeSelectedMenu sets the width of column 0 of the first layout grid.
                // Restyling afterwards applies the palette to the newly shown menu.
                Grid padre = this._pagina.LayoutRoot.Children[0] as Grid;
                ColumnDefinitionCollection columnDef = padre.ColumnDefinitions;
                changeSelectedMenu(columnDef[0], listAux);
                Estilizar.recorrerControles(padre);
            }
            catch (Exception ex)
            {
                // Any error is shown to the user rather than thrown, so callers continue normally.
                ChWinZalvovexMessageBox msgBox = new ChWinZalvovexMessageBox("Excepción", Translator.Translate("Error en el cambio de menus"), Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                msgBox.Show();
            }
        }

        /// <summary>
        /// Cambia el menú en base a lo indicado por el usuario.
        /// </summary>
        public void changeSelectedMenu(ColumnDefinition column, List<object> list)
        {
            try
            {
                // A list with fewer than four entries, or a wrong type at one of these indexes,
                // ends in the catch below with a message box.
                IMainMenu xR = list[0] as IMainMenu;
                IMainMenu xM = list[1] as IMainMenu;
                IMainMenu xO = list[2] as IMainMenu;
                GridSplitter spl = list[3] as GridSplitter;

                // Everything is hidden first, so at most one menu is visible afterwards, even when
                // MenuActivo matches nothing.
                xO.setVisibility(Visibility.Collapsed);
                xR.setVisibility(Visibility.Collapsed);
                xM.setVisibility(Visibility.Collapsed);
                spl.Visibility = Visibility.Collapsed;

                switch (MenuActivo.Tag)
                {
                    case MENU_OUTLOOK:
                        xO.loadMenu(UserInfo.Pantallas);
                        xO.setVisibility(Visibility.Visible);
                        // Removing before adding keeps a single subscription when the same menu is
                        // chosen again. Without it, each switch would make every click open the
                        // screen one more time.
                        xO.OnItemClick -= menu_OnItemClick;
                        xO.OnItemClick += menu_OnItemClick;
                        // Only the outlook menu gives column 0 an automatic width and shows the
                        // splitter; the other two menus set that column to zero width.
                        column.Width = new GridLength(1, GridUnitType.Auto);
                        spl.Visibility = Visibility.Visible;
                        break;

                    case MENU_WEB:
                        xM.loadMenu(UserInfo.Pantallas);
                        xM.setVisibility(Visibility.Visible);
                        xM.OnItemClick -= menu_OnItemClick;
                        xM.OnItemClick += menu_OnItemClick;
                        column.Width = new GridLength(0);
                        break;

                    case MENU_RIBBON:
                        xR.loadMenu(UserInfo.Pantallas);
                        xR.setVisibility(Visibility.Visible);
                        xR.OnItemClick -= menu_OnItemClick;
                        xR.OnItemClick += menu_OnItemClick;
                        column.Width = new GridLength(0);
                        break;
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox msgBox = new ChWinZalvovexMessageBox("Excepción", ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                msgBox.Show();
            }
        }

        /// <summary>
        /// Carga nuevamente el menú activo.
        /// </summary>
        public void reloadActiveMenu()
        {
            // Unlike the other menu methods, this has no try, so a null MenuActivo or an unset
            // menu field throws to the caller. Only the active menu is reloaded; a hidden menu
            // gets fresh items when changeSelectedMenu shows it again.
            switch (this.MenuActivo.Tag)
            {
                case MENU_OUTLOOK:
                    this._xamOutlook.loadMenu(UserInfo.Pantallas);
                    break;
                case MENU_WEB:
                    this._xamMenu.loadMenu(UserInfo.Pantallas);
                    break;
                case MENU_RIBBON:
                    this._ribbon.loadMenu(UserInfo.Pantallas);
                    break;
            }
        }

        /// <summary>
        /// Se gatilla por el OnClick de cada item del menú, y busca en el
        /// dictionary la pantalla solicitada por el usuario.
        /// </summary>
        private void menu_OnItemClick(object sender, EventArgs e)
        {
            try
            {
                NodoInfoBCtl nodoInfo = null;
                Control ucNodo = null;

                // A sender that is not a Control throws a cast error, which the catch shows. A
                // Control without a node info tag is ignored.
                ucNodo = (Control)sender;
                if (ucNodo.Tag != null && ucNodo.Tag is NodoInfoBCtl)
                    nodoInfo = ucNodo.Tag as NodoInfoBCtl;

                if (nodoInfo != null)
                {
                    // The Tag is trimmed only for matching the cases below; ejecutarPantallaById
                    // receives the untrimmed Tag.
                    string tag = nodoInfo.Tag.Trim();
                    // Some items open a page of the external web app instead of a screen. Each
                    // case returns either always or when its condition holds; when the condition
                    // is false, the case breaks and the item opens as a normal screen below.
                    switch (tag)
                    {
                        case "B020102":
                            if (UserInfo.SuscripcionMultipleEdicion)
                            {
                                abrirURL_app_brickcontrol ("/users");
                                return;
                            }
                            break;
                        case "B020103":
                            if (UserInfo.SuscripcionMultipleEdicion)
                            {
                                abrirURL_app_brickcontrol ("/roles");
                                return;
                            }
                            break;
                        case "B030102":
                            // ToUpper makes the owner comparison case-insensitive. A null owner
                            // throws and ends in the message box.
                            if (UserInfo.ClientePropietarioBaseDeDatos.ToUpper() == "CALNELIN")
                            {
                                abrirURL_app_brickcontrol ("/clients");
                                return;
                            }
                            break;
                        case "B030301":
                            abrirURL_app_brickcontrol ("/equipments");
                            return;
                        case "B050101":
                            if (UserInfo.ClientePropietarioBaseDeDatos.ToUpper() == "CALNELIN")
                            {
                                abrirURL_app_brickcontrol ("/projects");
                                return;
                            }
                            break;
                        case "B050110":
                            abrirURL_app_brickcontrol ("/planning-gantt");
                            return;
                        case "B070402":
                            abrirURL_app_brickcontrol ("/task-analysis");
                            return;
                        case "B050111":
                            abrirURL_app_brickcontrol ("/project-analysis");
                            return;
                        case "B060101":
                            if (UserInfo.AprobacionPedidosCompraMedianteFirmas)
                            {
                                abrirURL_app_brickcontrol ("/purchase-invoices");
                                return;
                            }
                            break;
                        case "B060103":
                            if (UserInfo.AprobacionPedidosCompraMedianteFirmas)
                            {
                                abrirURL_app_brickcontrol ("/reception-of-materials");
                                return;
                            }
                            break;
                        case "B060102":
                            // Only subscription ids above 1 go to the web page; 0 or 1 opens the
                            // normal screen.
                            if (UserInfo.CurrentUser.SusID>1)
                            {
                                abrirURL_app_brickcontrol ("/timesheets");
                                return;
                            }
                            break;
                        case "B060104":
                            abrirURL_app_brickcontrol ("/equipment-allocation");
                            return;
                        case "B120104":
                            if (UserInfo.AprobacionPedidosCompraMedianteFirmas)
                            {
                                abrirURL_app_brickcontrol ("/purchase-orders");
                                return;
                            }
                            break;
                        case "B070105":
                            abrirURL_app_brickcontrol ("/data-analysis/equipment");
                            return;
                        case "B07060103":
                            abrirURL_app_brickcontrol ("/data-analysis/purchase-lines");
                            return;
                        case "B07060104":
                            abrirURL_app_brickcontrol ("/data-analysis/equipment-allocation");
                            return;
                        case "B070801":
                            abrirURL_app_brickcontrol ("/data-analysis/purchase-orders-lines");
                            return;
                        case "B070802":
                            abrirURL_app_brickcontrol ("/data-analysis/items");
                            return;
                        case "B07060202":
                            abrirURL_app_brickcontrol ("/data-analysis/sales-invoices-lines");
                            return;
                        case "B059900101":
                            abrirURL_app_brickcontrol ("/ralsaren/data-analysis/project-analysis-ralsaren");
                            return;
                    }

                    // For a multiple screen, the current Count is used and then incremented: with
                    // Count 0, the first click gets window 0 and the next gets window 1, giving
                    // distinct keys. A single screen always passes Count unchanged.
                    int nroVentana = nodoInfo.IsMultiple == false ? nodoInfo.Count : nodoInfo.Count++;
                    // The description is translated before it becomes the screen title.
                    ejecutarPantallaById(Translator.Translate(nodoInfo.Descripcion), nodoInfo.Tag, nodoInfo.IsMultiple, nroVentana);
                }

            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox msgBox = new ChWinZalvovexMessageBox("Excepción", ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                msgBox.Show();
            }
        }
	
        private void abrirURL_app_brickcontrol (string URLPantalla)
        {
            try
            {
                // The address is the base URL followed by the screen path; for example, base B and
                // path "/users" give B + "/users". Nothing happens, and no message is shown, when
                // either part is null or empty.
                string URL = UserInfo.UrlBrickControlApp;
                if (!string.IsNullOrEmpty (URL) && !string.IsNullOrEmpty (URLPantalla))
                {
                    // Only the out-of-browser app opens the page, through a hyperlink button
                    // clicked from code with target _blank. Inside a browser, the user instead
                    // gets a translated notice that shows the base address.
                    if (Application.Current.IsRunningOutOfBrowser == true)
                    {
                        Zalvovex.BrickControl.Silverlight.UserControls.MyHyperlinkButton hyperlink = new Zalvovex.BrickControl.Silverlight.UserControls.MyHyperlinkButton();
                        hyperlink.NavigateUri = new Uri (URL + URLPantalla);
                        hyperlink.TargetName = "_blank";
                        hyperlink.ClickMe ();
                    }
                    else
                    {
                        ChWinZalvovexMessageBox msgBox = new ChWinZalvovexMessageBox(Translator.Translate("Información"), Translator.Translate("Esta función está disponible en la app de BrickControl") + "\n\n" + URL + " \n", Constantes.InformMessageType.Information, Constantes.InformMessageButton.Ok);
                        msgBox.Show();
                    }
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox msgBox = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                msgBox.Show();
            }
        }

        /// <summary>
        /// Obtiene la palate seleccionada desde la configuración visual y setea
        /// el objeto de recursos cargado en la clase ResourceLoader.
        /// </summary>
        public void paletasSelectionChanged()
        {
            try
            {
                // Dictionaries and styles are copied from the user data only when both loader
                // collections are empty, so values already loaded are not replaced.
                if (ResourceLoader.Diccionarios.Count == 0 && ResourceLoader.Estilos.Count == 0)
                {
                    ResourceLoader.Diccionarios = UserInfo.DiccionariosEstilos;
                    ResourceLoader.Estilos = UserInfo.Estilos;
                }
                // The style tag, the palette tag and whether the mode is Desktop pick the
                // resources. A null AppEstiloActivo or AppPaletaActiva ends in the message box.
                ResourceLoader.loadPaleta(AppEstiloActivo.Tag, AppPaletaActiva.Tag, _modoBC == Constantes.MODE_BC.Desktop);
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox msgBox = new ChWinZalvovexMessageBox("Excepción", ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                msgBox.Show();
            }
        }

        #region Variables del singleton.
        /// <summary>
        /// Menus and layout parts found by init; all stay null until init runs.
        /// </summary>
        private IMainMenu _xamMenu;
        private IMainMenu _ribbon;
        private IMainMenu _xamOutlook;
        private GridSplitter _splitter;

        private PaginaPrincipal _pagina;
        private UcStatusBar _statusbar;
        private ZalvovexFondo02 _disenioFondo;

        /// <summary>
        /// Dispatcher of the page's layout root, handed to each screen control that is created.
        /// </summary>
        private Dispatcher uiThread;

        private string _screenID;

        private enum TPaneAction
        {
            insertar,
            borrar
        }

        /// <summary>
        /// El parámetro indica cuál será la regionalización, si se aplica a la pagina completa
        /// o solo a algunos controles.
        /// </summary>
        public enum TipoRegionalizacion
        {
            todo,
            noPantallas,
        }
        #endregion

    }
}
