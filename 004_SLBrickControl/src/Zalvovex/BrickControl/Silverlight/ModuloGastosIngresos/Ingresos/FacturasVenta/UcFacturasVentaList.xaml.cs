/*
 * Shows a list of sales invoices through a view model taken from the XAML resources and set up in
 * the constructor with the dispatcher and screen id. Real setup waits for the first Loaded event.
 * That event styles the controls, sets the tutorial flag, builds a GridManager over the grid and
 * pager, hooks its events and then calls initGrid. Buttons, hotkeys, grid clicks and the Delete
 * key call view-model methods, but "new" and "edit" are only raised again as events for a host to
 * handle. Whether rows load depends on the current user's CargarDatosGrid flag, which is checked
 * in esperarCargaDatosGlobales and loadFacturasDeVenta.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Core.Facturacion;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Ingresos.FacturasVenta
{
    public partial class UcFacturasVentaList : UserControl, IUserControlManager
    {
        #region Event
        /// <summary>
        /// Raised with the grid manager's own sender and arguments on a row double-click, and
        /// dropped when nothing is subscribed.
        /// </summary>
        public event EventHandler<Zalvovex.BrickControl.Presentation.GridManager.GridManager.DoubleClickRowEventArgs> CellDoubleClickEvent;
        public event EventHandler<RoutedEventArgs> ButtonNuevaClickEvent;
        /// <summary>
        /// Raised from F2 with a null sender and null arguments, and from a hyperlink click with
        /// this control and null arguments, so subscribers must accept null arguments.
        /// </summary>
        public event EventHandler<RoutedEventArgs> ButtonEditClickEvent;
        #endregion

        #region Private Fields
        private FacturasVentaListViewModel vm;
        /// <summary>
        /// Silverlight can raise Loaded again when the control re-enters the visual tree. This flag
        /// keeps handlers from being attached twice and stops a second GridManager from replacing
        /// the first.
        /// </summary>
        private bool loaded;
        #endregion

        #region Constructor
        public UcFacturasVentaList(string screenId)
        {
            InitializeComponent();
            ScreenId = screenId;
            // InitializeComponent must run first so the resource exists. The cast throws if
            // "ViewModel" is missing or of another type, and XAML bindings share this same
            // instance.
            vm = (FacturasVentaListViewModel)this.Resources["ViewModel"];
            // ScreenId is assigned just before so that init receives it.
            vm.init(this.Dispatcher, ScreenId);
            loaded = false;
        }
        #endregion

        #region Public Properties
        public string ScreenId { get; set; }
        #endregion

        #region UserControl Events
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded) return;
                loaded = true;

                // regionalizar only styles when loaded is true, so it must come after the flag is
                // set.
                regionalizar();

                // The tutorial counts as available only when the video map exists, the screen id
                // is non-null and the map holds that id. buttonAyuda_Click repeats the same test.
                if (UserInfo.FuncionesVideos != null && ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    vm.TutorialAvailable = true;                    
                    vm.TutorialTooltip = Utility.Translator.Translate(Zalvovex.Renrerix.Utils.Constants.VIDEOTUTORIAL_DISPONIBLE);
                }
                else
                {
                    vm.TutorialAvailable = false;
                    vm.TutorialTooltip = Utility.Translator.Translate(Zalvovex.Renrerix.Utils.Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                }

                vm.GrdMgr = new Zalvovex.BrickControl.Presentation.GridManager.GridManager(xamWebGridFacturas);
                vm.GrdMgr.PagerXamWebGrid = this.xamWebGridPager;
                // All handlers are attached before initGrid, so events the grid manager raises
                // while initialising already reach them.
                vm.GrdMgr.GridDoubleClickRow += new GridManager.GridDoubleClickRowEventHandler(GrdMgr_GridDoubleClickRow);
                vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
                vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);
                vm.GrdMgr.AfterRowsMarkedForDeletion += new EventHandler(GrdMgr_AfterRowsMarkedForDeletion);
                vm.GrdMgr.Grid.KeyDown += new KeyEventHandler(Grid_KeyDown);
                vm.GrdMgr.Grid.CellClicked += new EventHandler<CellClickedEventArgs>(Grid_CellClicked);

                ucCodeDescriptionEmpresas.OnSelect += new EventHandler(ucCodeDescriptionEmpresas_OnSelect);
                ucCodeDescriptionEmpresas.LostFocus += new RoutedEventHandler(ucCodeDescriptionEmpresas_LostFocus);
                xamNumericNumeroFactura.LostFocus += new RoutedEventHandler(xamNumericNumeroFactura_LostFocus);

                vm.initGrid();
            }
            catch (Exception exc)
            {
                // Failures are handed to the view model instead of being thrown. Since loaded is
                // already true, a failed setup is not retried on a later Loaded.
                vm.InformException = exc;
            }
        }
        #endregion

        #region Funciones Internas

        // Teclas de acceso rápido por pantalla.
        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            // Hotkeys reuse the click handlers with a null sender and null arguments.
            switch (e.Key)
            {
                case Key.F2:
                    buttonEditar_Click(null, null);
                    break;
                case Key.F3:
                    // Pressing F3 can happen while the number box still has focus, before its
                    // LostFocus sets the empty value to 0, so the same fallback is applied here.
                    if (xamNumericNumeroFactura.Value == null)
                        vm.NumeroFactura = 0;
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

        // Si dejan el control xamNumericNumeroFactura vacío se rellana el campo con 0.
        private void xamNumericNumeroFactura_LostFocus(object sender, RoutedEventArgs e)
        {
            if (xamNumericNumeroFactura.Value == null)
                vm.NumeroFactura = 0;
        }

        // Al hacer doble clic en el grid real se dispara el evento CellDoubleClickEvent.
        private void GrdMgr_GridDoubleClickRow(object sender, Zalvovex.BrickControl.Presentation.GridManager.GridManager.DoubleClickRowEventArgs e)
        {
            if (CellDoubleClickEvent != null)
            {
                CellDoubleClickEvent(sender, e);
            }
        }

        // Gestión de los clics en los botones de la paginación y cambio de página.
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            // The page index is ignored, and the load passes false where loadFacturasDeVenta
            // passes true.
            vm.loadFacturasVenta(false);
        }

        private void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            // Clears the busy state once the grid manager reports its confirmation as done,
            // including a state set by esperarCargaDatosGlobales.
            vm.IsBusy = false;
        }

        // Gestión en función de los distintos botones.
        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            vm.reloadFacturasVenta();
        }

        private void buttonNueva_Click(object sender, RoutedEventArgs e)
        {
            if (ButtonNuevaClickEvent != null)
            {
                ButtonNuevaClickEvent(sender, e);
            }
        }

        private void buttonEditar_Click(object sender, RoutedEventArgs e)
        {
            if (ButtonEditClickEvent != null)
            {
                ButtonEditClickEvent(sender, e);
            }
        }
        #endregion

        #region Eventos
        private void Grid_CellClicked(object sender, CellClickedEventArgs e)
        {
            // Only the Serie and NroFactura columns hold hyperlinks. Edit fires only when the
            // pointer is over the link itself: a click on the blank part of a Serie cell leaves
            // IsMouseOver false and does nothing.
            if (e.Cell.Column.Key == "Serie" || e.Cell.Column.Key == "NroFactura")
            {
                HyperlinkButton hyperlinkButton = (e.Cell.Control as ContentControl).Content as HyperlinkButton;

                if (hyperlinkButton.IsMouseOver)
                {
                    if (ButtonEditClickEvent != null)
                        ButtonEditClickEvent(this, null);
                }
            }
        }

        // Llamada a la función eliminarFacturasVenta cuando se presiona el botón Quitar.
        private void buttonEliminar_Click(object sender, RoutedEventArgs e)
        {
            // Deleting takes two steps. This call starts it, and confirmarEliminarFacturasVenta
            // runs when the grid manager raises AfterRowsMarkedForDeletion.
            vm.eliminarFacturasVenta();
        }

        // Llamada a la función eliminarFacturasVenta cuando se presiona la tecla Supr o Delete.
        private void Grid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                vm.eliminarFacturasVenta();
            }
        }

        // Al eliminar filas se lanza la eliminación de filas seleccionadas.
        private void GrdMgr_AfterRowsMarkedForDeletion(object sender, EventArgs e)
        {
            vm.confirmarEliminarFacturasVenta();
        }

        // Control para trabajar con el control Serie.
        private void ucCodeDescriptionEmpresas_OnSelect(object sender, EventArgs e)
        {
            isEnabledSerie();
        }

        private void ucCodeDescriptionEmpresas_LostFocus(object sender, RoutedEventArgs e)
        {
            // Serie is re-evaluated on leaving the company field only while it is disabled. If
            // Serie is enabled and the company is cleared, it stays enabled until OnSelect fires.
            if (!ucCodeDescriptionSerie.IsEnabled)
                isEnabledSerie();
        }

        public void esperarCargaDatosGlobales()
        {            
            // Marks the view as busy only when rows will be loaded. loadFacturasDeVenta or
            // ConfirmDone clears the flag later.
            if(UserInfo.CurrentUser.CargarDatosGrid)
                vm.IsBusy = true;            
        }
        #endregion

        #region Interfaz
        public void loadFacturasDeVenta()
        {
            if (UserInfo.CurrentUser.CargarDatosGrid)
            {
                vm.loadFacturasVenta(true);
            }
            else
            {
                // With loading turned off, the busy state is cleared here so the view does not
                // stay blocked.
                vm.IsBusy = false;
            }                
        }
        #endregion

        #region Funciones privadas
        // Control para el control Serie (de momento está implementado para el control de Empresas).
        private void isEnabledSerie()
        {
            // A null, empty or whitespace description disables Serie and leaves any earlier
            // "Empresa" entry in place. Otherwise the selected company is added, or replaces the
            // old entry, in the shared UcCodeDescription Session. The cast throws if the selection
            // is not an EmpresaBCtl.
            if (!string.IsNullOrWhiteSpace(ucCodeDescriptionEmpresas.SelectedDescription))
            {
                ucCodeDescriptionSerie.IsEnabled = true;

                if (!Busquedas.UcCodeDescription.Session.ContainsKey("Empresa"))
                    Busquedas.UcCodeDescription.Session.Add("Empresa", (Zalvovex.Renrerix.Core.Comunes.EmpresaBCtl)ucCodeDescriptionEmpresas.SelectedObject);
                else
                    Busquedas.UcCodeDescription.Session["Empresa"] = (Zalvovex.Renrerix.Core.Comunes.EmpresaBCtl)ucCodeDescriptionEmpresas.SelectedObject;
            }
            else
            {
                ucCodeDescriptionSerie.IsEnabled = false;
            }
        }
        #endregion


        #region Funciones Interfaz
        public FacturaDeVenta getFacturaVentaSeleccionada()
        {
            // These three methods pass straight through to the view model for a host that works
            // with single invoices.
            return vm.getFacturaVentaSeleccionada();
        }

        public void actualizarListado(Zalvovex.Renrerix.Core.Facturacion.FacturaDeVenta facturaDeVenta)
        {
            vm.actualizarListado(facturaDeVenta);                
        }

        public void eliminarDeListado(Zalvovex.Renrerix.Core.Facturacion.FacturaDeVenta facturaDeVenta)
        {
            vm.eliminarDeListado(facturaDeVenta);
        }
        #endregion

        #region Interfaz

        #region Botones en Panel
        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
            try
            {                
                // When a video is registered for this screen, a hyperlink button built in code is
                // clicked through OnClickPublic to open the address in a new window. An address
                // the Uri constructor rejects ends up in the error message box.
                if (BrickControl.Auxiliares.UserInfo.FuncionesVideos != null && ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {                    
                    CustomControls.ZalvovexHyperlinkButton hlb = new CustomControls.ZalvovexHyperlinkButton();
                    hlb.NavigateUri = new Uri(UserInfo.FuncionesVideos[ScreenId]);
                    hlb.TargetName = "_blank";
                    hlb.OnClickPublic();
                }
            }
            catch(Exception exc)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), exc.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
            }
        }
        #endregion

        #region IUserControlManager Members
        /// <summary>
        /// Always reports success and releases nothing, so event subscriptions stay attached.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        public string getName()
        {
            return this.Name;
        }
        #endregion

        #region Funciones regionalización
        public void regionalizar()
        {
            // Public, but it does nothing before the first Loaded has run.
            if (loaded)
            {
                Estilos.Estilizar.recorrerControles(this.Content);
            }
        }
        #endregion
        #endregion
    }
}
