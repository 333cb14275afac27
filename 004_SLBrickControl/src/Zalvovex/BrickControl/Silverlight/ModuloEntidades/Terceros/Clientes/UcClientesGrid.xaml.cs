/*
 * Code-behind for the client list screen. It ties the view model declared in the XAML resources to
 * a GridManager over the client grid, and passes grid paging, double-click, cell-click, delete and
 * confirm events on to that view model. It raises its own events so the host can show the
 * background and then load an existing client or create a new one. The constructor does the
 * wiring. The Loaded handler then runs its setup once, guarded by a flag: tutorial state, tag
 * loading, keyboard and status-filter handlers, styling, and an optional first load. Searches and
 * filter changes reset pagination before reloading, and several handlers show caught errors in a
 * message box.
 */
#region

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Utils;
using Utility;
using UserInfo = Zalvovex.BrickControl.Auxiliares.UserInfo;

#endregion

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Terceros.Clientes
{
    public partial class UcClientesGrid : IUserControlManager
    {
        /// <summary>
        /// The same instance the XAML resources hold under "ViewModel", so XAML bindings and this
        /// code read and write one shared object.
        /// </summary>
        private ClientesGridViewModel vm;
        /// <summary>
        /// Set false in the constructor and true on the first Loaded event. Later Loaded events
        /// then return early instead of hooking KeyUp and SelectionChanged again, which would make
        /// each key or status change run its handler twice. regionalizar also checks it.
        /// </summary>
        private bool loaded;

        /// <summary>
        /// Evento para controlar el boton de nuevo cliente
        /// </summary>
        public event EventHandler ehBotonNuevoCliente;

        /// <summary>
        /// Evento para controlar los dobleclick y el boton de editar cliente
        /// </summary>
        public event EventHandler ehCargarCliente;

        /// <summary>
        /// Evento para controlar que se origina la transicion desde la pantalla de  mostrar fondo a la 
        /// pantalla grid
        /// </summary>
        public event EventHandler ehMostrarFondo;

        /// <summary>
        /// Constructor 
        /// </summary>
        public UcClientesGrid(string screenId)
        {
            try
            {
                InitializeComponent();
                ScreenId = screenId;
                // InicialiUcar datos del modelo
                vm = (ClientesGridViewModel) Resources["ViewModel"];
                // The view model is given this control's Dispatcher before the grid manager and
                // pager are set up.
                vm.init(Dispatcher);

                // configurar grid manager
                vm.GrdMgr = new GridManager(xamWebGridClientes);

                // Grid events reach this control through the GridManager, except CellClicked,
                // which is hooked on the underlying grid directly.
                vm.GrdMgr.GridDoubleClickRow += GrdMgr_GridDoubleClickRow;
                vm.GrdMgr.PaginationGridManager += GrdMgr_PaginationGridManager;
                vm.GrdMgr.BeforeRowsDeleted += GrdMgr_BeforeRowsDeleted;
                vm.GrdMgr.Grid.CellClicked += GrdMgr_CellClicked;
                vm.GrdMgr.ConfirmDone += GrdMgr_ConfirmDone;
                // Runs after GrdMgr is assigned, and sets up the pager control together with the
                // grid.
                vm.initGrid(xamWebGridPager);
                textBoxSearch.KeyUp += textBoxSearch_KeyUp;

                loaded = false;
            }
            catch (Exception exc)
            {
                // If construction fails, the error is only shown, and the control remains with
                // whatever wiring finished before the exception.
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), exc.Message, InformMessageType.ERROR,
                    InformMessageButton.OK).Show();
            }
        }

        private void textBoxSearch_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter in the search box follows the same path as the search button, with null sender
            // and arguments.
            if (e.Key == Key.Enter)
                buttonSearch_Click(null, null);
        }

        /// <summary>
        /// Evento gestion de confirmacion
        /// </summary>
        private void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            // Clears the busy flag that GrdMgr_BeforeRowsDeleted raised, so the two handlers
            // bracket a delete confirmation.
            vm.IsBusy = false;
        }

        /// <summary>
        /// Evento Before Rows Deleted
        /// </summary>
        private void GrdMgr_BeforeRowsDeleted(object sender, GridManager.CancellableRowsEventArgs e)
        {
            // Marks the view model busy when the grid is about to delete rows, until
            // GrdMgr_ConfirmDone reports the confirmation is finished.
            vm.IsBusy = true;
        }

        /// <summary>
        /// Evento GridManager de Paginación
        /// </summary>
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            // PageIndex is not passed on; loadClientes is called without arguments.
            vm.loadClientes();
        }

        /// <summary>
        /// Evento GridManager que se desencadena al realizar un DoubleClick sobre una fila del grid
        /// </summary>
        private void GrdMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            try
            {
                // The background event is raised first, then the view model loads the client and
                // receives ehCargarCliente. Both events are invoked directly, so the host must
                // subscribe before a row is double-clicked.
                ehMostrarFondo(sender, e);
                vm.CargarCliente(ehCargarCliente);
            }
            catch (Exception Exc)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), Exc.Message, InformMessageType.ERROR,
                    InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        /// Eveneto CellClicked
        /// </summary>
        private void GrdMgr_CellClicked(object sender, CellClickedEventArgs e)
        {
            // Only clicks on the ClienteToString column with the pointer over the hyperlink in
            // that cell open the client. Clicks elsewhere in the cell do nothing.
            if (e.Cell.Column.Key == "ClienteToString" && (e.Cell.Control.Content as HyperlinkButton).IsMouseOver)
                buttonEditar_Click(this, null);
        }

        /// <summary>
        /// Inicialización de UserControl
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The one-time guard described on the loaded field. It is set immediately, so even
                // an exception later in this method does not allow a second run.
                if (loaded) return;
                loaded = true;

                // The tutorial counts as available only if the video map exists, this screen has
                // an id, and the map contains that id. In every other case the tooltip shows the
                // "not available" text.
                if (UserInfo.FuncionesVideos != null &&
                    ScreenId != null &&
                    UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    vm.TutorialAvailable = true;
                    vm.TutorialTooltip = Translator.Translate(Constants.VIDEOTUTORIAL_DISPONIBLE);
                }
                else
                {
                    vm.TutorialAvailable = false;
                    vm.TutorialTooltip = Translator.Translate(Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                }

                // LoadTags is set to 0 before the first tag load. The clear buttons for the AND
                // and OR combos set 1 and 2 before calling the same loadTags.
                vm.LoadTags = 0;
                vm.loadTags();

                // Hooked here rather than in the constructor, and protected by the loaded guard
                // against being attached twice.
                KeyUp += UcClientesGrid_KeyUp;
                cmbEstado.SelectionChanged += cmbEstado_SelectionChanged;

                // Runs after loaded is set to true. regionalizar does nothing while the flag is
                // false.
                regionalizar();
                // Pagination is reset before the first load. The grid is filled now only when the
                // current user's CargarDatosGrid setting is on.
                vm.resetPagination();

                // Cargar el grid la primera vez
                if (UserInfo.CurrentUser.CargarDatosGrid)
                    vm.loadClientes();
            }
            catch (Exception exc)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), exc.Message, InformMessageType.ERROR,
                    InformMessageButton.OK).Show();
            }
        }

        private void cmbEstado_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A new status selection starts the list again from the first page before reloading.
            vm.resetPagination();
            vm.loadClientes();
        }

        /// <summary>
        /// Evento lanzado tras la pulsación de la combinación de teclas de acceso directo
        /// </summary>
        private void UcClientesGrid_KeyUp(object sender, KeyEventArgs e)
        {
            // Shortcut keys: F2 edit, F3 search, F4 new, F7 delete. Each calls the button handler
            // with null sender and arguments, and other keys are ignored.
            switch (e.Key)
            {
                case Key.F2:
                    buttonEditar_Click(null, null);
                    break;
                case Key.F3:
                    buttonSearch_Click(null, null);
                    break;
                case Key.F4:
                    buttonNueva_Click(null, null);
                    break;
                case Key.F7:
                    buttonEliminar_Click(null, null);
                    break;
            }
        }

        /// <summary>
        ///  Evento lanzado tras pulsar el botón de búsqueda por filtro
        /// </summary>
        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            // The order matters. Pagination resets, then the tag parameters are rebuilt, then the
            // load runs, so loadClientes sees the new parameters.
            vm.resetPagination();
            cargarListaParametrosTags();
            vm.loadClientes();
        }

        /// <summary>
        /// Cargar la lista de parametros
        /// </summary>
        private void cargarListaParametrosTags()
        {
            // The list is replaced on every call and stays empty when neither tag combo has a
            // selection. Otherwise it holds six entries: "ENTITYCLIENT", "1", the AND count, the
            // OR count, the AND keys and the OR keys. Example: AND keys 5 and 9 with no OR
            // selection give ["ENTITYCLIENT","1","2","0","5,9",""].
            vm.ListaParametrosTags = new List<string>();
            var cadenaAND = string.Empty;
            var cadenaOR = string.Empty;

            bool primeraVez = true;

            if (comboEtiquetasAND.SelectedItems.Count > 0 || comboEtiquetasOR.SelectedItems.Count > 0)
            {
                vm.ListaParametrosTags.Add("ENTITYCLIENT");
                vm.ListaParametrosTags.Add("1");
                vm.ListaParametrosTags.Add(comboEtiquetasAND.SelectedItems.Count.ToString());
                vm.ListaParametrosTags.Add(comboEtiquetasOR.SelectedItems.Count.ToString());

                if (comboEtiquetasAND.SelectedItems.Count > 0)
                {
                    for (int i = 1; i <= comboEtiquetasAND.SelectedItems.Count; i++)
                    {
                        // Each selected item is cast to KeyValuePair<long, string>. An item of any
                        // other type throws InvalidCastException, and this method does not catch
                        // it.
                        var producto = (KeyValuePair<long, string>) comboEtiquetasAND.SelectedItems[i - 1];
                        if (primeraVez)
                        {
                            cadenaAND = producto.Key.ToString();
                            primeraVez = false;
                        }
                        else
                            cadenaAND = cadenaAND + "," + producto.Key;
                    }
                }
                // Added even when empty, so the OR keys always stay in the sixth position.
                vm.ListaParametrosTags.Add(cadenaAND);

                if (comboEtiquetasOR.SelectedItems.Count > 0)
                {
                    // Reset so the OR string starts with a key and not with a comma.
                    primeraVez = true;
                    for (int i = 1; i <= comboEtiquetasOR.SelectedItems.Count; i++)
                    {
                        var producto = (KeyValuePair<long, string>) comboEtiquetasOR.SelectedItems[i - 1];
                        if (primeraVez)
                        {
                            cadenaOR = producto.Key.ToString();
                            primeraVez = false;
                        }
                        else
                            cadenaOR = cadenaOR + "," + producto.Key;
                    }
                }
                vm.ListaParametrosTags.Add(cadenaOR);
            }
        }

        /// <summary>
        /// Evento lanzado tras pulsar el botón limpiar del desplegable de las etiquetas
        /// </summary>
        private void buttonLimpiarComboEtiquetasAND_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The selection is cleared before the tags are reloaded with mode 1, the AND
                // combo's counterpart of the OR button's mode 2.
                comboEtiquetasAND.SelectedItems.Clear();
                vm.LoadTags = 1;
                vm.loadTags();
            }
            catch (Exception exc)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), exc.Message, InformMessageType.ERROR,
                    InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        /// Evento lanzado tras pulsar el botón limpiar del desplegable de las etiquetas
        /// </summary>        
        private void buttonLimpiarComboEtiquetasOR_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                comboEtiquetasOR.SelectedItems.Clear();
                vm.LoadTags = 2;
                vm.loadTags();
            }
            catch (Exception exc)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), exc.Message, InformMessageType.ERROR,
                    InformMessageButton.OK).Show();
            }

        }

        /// <summary>
        /// Evento lanzado tras pulsar el botón de nuevo cliente
        /// </summary>
        private void buttonNueva_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The event is invoked directly. If there is no subscriber, the resulting
                // exception is caught and shown as an error.
                ehBotonNuevoCliente(sender, e);
            }
            catch (Exception exc)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), exc.Message, InformMessageType.ERROR,
                    InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        /// Evento lanzado tras pulsar el botón editar al cual le gestionamos la finalización de animación
        /// en el inicio
        /// </summary>
        private void buttonEditar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Editing needs a selected client. Without one, an information message is shown
                // and no event is raised.
                if (vm.ClienteTercerosBCtlSelected != null)
                {
                    ehMostrarFondo(sender, e);
                    vm.CargarCliente(ehCargarCliente);
                }
                else
                    new ChWinZalvovexMessageBox(
                        Translator.Translate(
                            "Información"),
                        Translator.Translate(
                            "No hay un cliente seleccionado."),
                        InformMessageType.INFO, InformMessageButton.OK).Show();
            }
            catch (Exception exc)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), exc.Message, InformMessageType.ERROR,
                    InformMessageButton.OK).Show();
            }
        }


        /// <summary>
        /// Evento lanzado tras pulsar el botón eliminar
        /// </summary>
        private void buttonEliminar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Deletion goes through the view model. The busy state is driven by the grid
                // manager's delete and confirm events.
                vm.EliminarCliente();
            }
            catch (Exception exc)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), exc.Message, InformMessageType.ERROR,
                    InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        /// Metodo publico para llamar a cargar los clientes desde el mainpage
        /// </summary>
        public void LoadClientes()
        {
            // Public entry point for the host to reload the list through the same view model
            // method the paging and search paths use.
            vm.loadClientes();
        }

        /// <summary>
        /// Metodo que actualiza el listado de clientes 
        /// </summary>
        /// <param name="objClienteTercerosBCtl"></param>
        /// <param name="accion"></param>
        public void ActualizarListado(ClienteTercerosBCtl objClienteTercerosBCtl, string accion)
        {
            // Lets the host pass a client and an action string to the view model after the client
            // has been edited elsewhere.
            vm.ActualizarListado(objClienteTercerosBCtl, accion);
        }

        /// <summary>
        /// Evento lanzado tras pulsar el botón de ayuda 
        /// </summary>
        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (UserInfo.FuncionesVideos != null &&
                    ScreenId != null &&
                    UserInfo.FuncionesVideos.ContainsKey(ScreenId))

                {
                    // Uses the same three checks as UserControl_Loaded. A hyperlink built on the
                    // video URL with target _blank is clicked from code. A malformed URL makes the
                    // Uri constructor throw, and that error is shown with the INFO type.
                    var link = new ZalvovexHyperlinkButton
                    {
                        NavigateUri = new Uri(UserInfo.FuncionesVideos[ScreenId]),
                        TargetName = "_blank"
                    };
                    link.OnClickPublic();
                }
            }
            catch (Exception exc)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), exc.Message, InformMessageType.INFO,
                    InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        /// Animación de la tileView
        /// </summary>
        public void cambiarAnimacionTileView()
        {
            // por ahora no hay animacion
        }

        /// <summary>
        /// Método Dispose para la destrucción del usercontrol
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        /// <summary>
        /// Método getName
        /// </summary>
        public string getName()
        {
            // Returns the control's Name property.
            return Name;
        }

        /// <summary>
        /// Método para regionalizar el los controles y sus colores
        /// </summary>
        public void regionalizar()
        {
            // Styling is applied only after the first Loaded event. Calls made before it do
            // nothing.
            if (loaded)
                Estilizar.recorrerControles(Content);
        }

        #region Implementations From BaseUserXaml

        /// <summary>
        /// Set from the constructor argument and used as the key into UserInfo.FuncionesVideos.
        /// </summary>
        public string ScreenId { get; set; }

        #endregion Implementations From BaseUserXaml
    }
}
