/*
 * Shows received-material purchase invoices in an Infragistics grid, and hands the data work to a
 * RecepcionListViewModel taken from the control's resources. The constructor initialises that view
 * model with the dispatcher and screen id. The first Loaded event then attaches a GridManager to
 * the grid and pager, subscribes to the grid's events and calls initGrid. Search, delete and
 * paging go straight to the view model, while new, edit and double-click are raised as public
 * events for the hosting screen to handle. The host reads the selection, updates or removes rows,
 * and starts loading depending on the user's CargarDatosGrid setting.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Util;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Utils;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.RecepcionDeMateriales
{
    public partial class UcRecepcionList : UserControl , IUserControlManager
    {
        /// <summary>
        /// Every handler and public method below goes through this view model, so it must be set
        /// before Loaded fires.
        /// </summary>
        private RecepcionListViewModel vm;
        /// <summary>
        /// Guards the one-time wiring in UserControl_Loaded; regionalizar also does nothing until
        /// this is true.
        /// </summary>
        private Boolean loaded;
        public event EventHandler<GridManager.DoubleClickRowEventArgs> CellDoubleClickEvent;
        public event EventHandler<RoutedEventArgs> ButtonNuevaClickEvent;
        public event EventHandler<RoutedEventArgs> ButtonEditClickEvent;

        public UcRecepcionList(string screenId)
        {
            InitializeComponent();
            ScreenId = screenId;
            vm = (RecepcionListViewModel)Resources["ViewModel"];
            vm.init(Dispatcher, ScreenId);
            loaded = false;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire again when the control re-enters the visual tree; without this
                // guard every grid handler would be subscribed twice and each delete or page
                // change would run twice.
                if (loaded) { return; }
                loaded = true;

                // Called after loaded is set, because regionalizar skips styling while loaded is
                // false.
                regionalizar();

                // The tutorial is offered only when the video map has an entry for this screen id;
                // the tooltip is translated in both cases.
                if (UserInfo.FuncionesVideos != null && ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    vm.TutorialAvailable = true;
                    vm.TutorialTooltip = Utility.Translator.Translate(Constants.VIDEOTUTORIAL_DISPONIBLE);
                }
                else
                {
                    vm.TutorialAvailable = false;
                    vm.TutorialTooltip = Utility.Translator.Translate(Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                }
                
                // The grid handlers below reach the grid through vm.GrdMgr, so it is assigned
                // before they are subscribed and before initGrid.
                vm.GrdMgr = new GridManager(xamGridRecepciones);
                vm.GrdMgr.PagerXamWebGrid = xamWebGridPager;
                    
                //Events
                vm.GrdMgr.Grid.KeyDown += new KeyEventHandler(Grid_KeyDown);
                vm.GrdMgr.Grid.InitializeRow += new EventHandler<InitializeRowEventArgs>(Grid_InitializeRow);
                vm.GrdMgr.Grid.CellClicked += new EventHandler<CellClickedEventArgs>(Grid_CellClicked);
                vm.GrdMgr.GridDoubleClickRow += new GridManager.GridDoubleClickRowEventHandler(GrdMgr_GridDoubleClickRow);
                vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
                vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);
                vm.GrdMgr.AfterRowsMarkedForDeletion += new EventHandler(GrdMgr_AfterRowsMarkedForDeletion);
            
                // Runs after all subscriptions so the handlers are already attached when the grid
                // is initialised.
                vm.initGrid();
            }
            catch (Exception ex)
            {
                // Failures are reported through the view model instead of propagating out of the
                // Loaded handler.
                vm.InformException = ex;
            }
        }

        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            // Function keys reuse the button handlers with null sender and args, so subscribers to
            // ButtonEditClickEvent and ButtonNuevaClickEvent can receive nulls.
            switch (e.Key)
            {
                case Key.F2:
                    buttonEditar_Click(null, null);
                    break;

                case Key.F3:
                    buttonSearch_Click(null, null);
                    break;

                case Key.F4:
                    buttonNuevo_Click(null, null);
                    break;

                case Key.F7:
                    buttonEliminar_Click(null, null);
                    break;

                default:
                    break;
            }
        }

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            // Clears any previous error before a new search.
            vm.InformException = null;

            if (!isCompraTipoOk())
            {
                return;
            }

            actualizarFiltroTipo();
            
            vm.reloadRecepcionesDeMateriales();
        }

        private Boolean isCompraTipoOk()
        {
            Boolean result = true;

            // An ErrorType of "Ok" or empty counts as valid; any other value cancels the search.
            if (ucCodeDescriptionTipo.vm.ErrorType != "Ok" && ucCodeDescriptionTipo.vm.ErrorType != string.Empty)
            {
                result = false;
            }

            return result;
        }

        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            // Page changes reload with false, unlike the initial load in
            // loadRecepcionesDeMaterial, which passes true; the page index itself is not read
            // here.
            vm.loadRecepcionesDeMateriales(false);
        }

        public void esperarCargaDatosGlobales()
        {
            // Pairs with loadRecepcionesDeMaterial: the busy flag set here is cleared there when
            // grid loading is disabled.
            if (UserInfo.CurrentUser.CargarDatosGrid)
            {
                vm.IsBusy = true;
            }
        }

        public void loadRecepcionesDeMaterial()
        {
            if (UserInfo.CurrentUser.CargarDatosGrid)
            {
                vm.loadRecepcionesDeMateriales(true);
            } else
            {
                vm.IsBusy = false;
            }
        }

        private void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                // Summary rows and rows without data are skipped; the cast uses as, so data of
                // another type reaches setImgTipoFactura as null.
                if (e.Row.Data != null && !(e.Row is SummaryRow))
                {
                    vm.setImgTipoFactura(e.Row.Data as FacturaDeCompra);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void buttonNuevo_Click(object sender, RoutedEventArgs e)
        {
            if (null != ButtonNuevaClickEvent)
            {
                ButtonNuevaClickEvent(sender, e);
            }
        }

        private void Grid_CellClicked(object sender, CellClickedEventArgs e)
        {
            if (e.Cell.Column.Key == "NroFactura")
            {
                // Edit is raised only while the pointer is over the invoice-number hyperlink, so
                // clicks elsewhere in the cell do nothing; it passes this as sender and null args.
                var content = e.Cell.Control.Content as HyperlinkButton;

                if (content.IsMouseOver && null != ButtonEditClickEvent)
                {
                    ButtonEditClickEvent(this, null);
                }
            }
        }

        private void buttonEditar_Click(object sender, RoutedEventArgs e)
        {
            if (null != ButtonEditClickEvent)
            {
                ButtonEditClickEvent(sender, e);
            }
        }

        private void GrdMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            if (null != CellDoubleClickEvent)
            {
                CellDoubleClickEvent(sender, e);
            }
        }

        private void buttonEliminar_Click(object sender, RoutedEventArgs e)
        {
            // The button, F7 and the grid's Delete key all start the same deletion.
            vm.eliminarRecepcionesDeMateriales();
        }

        private void Grid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                vm.eliminarRecepcionesDeMateriales();
            }
        }

        private void GrdMgr_AfterRowsMarkedForDeletion(object sender, EventArgs e)
        {
            // Once rows are marked, the view model asks for confirmation; GrdMgr_ConfirmDone then
            // clears the busy flag.
            vm.confirmarEliminarRecepcionDeMateriales();
        }

        private void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            vm.IsBusy = false;
        }

        /// <summary>
        /// Thin pass-throughs that let the host read the selected invoice and keep the list in step
        /// after its own edits.
        /// </summary>
        public FacturaDeCompra getRecepcionDeMaterialesSel()
        {
            return vm.getRecepcionDeMaterialesSel();
        }

        public void actualizarListado(FacturaDeCompra recepcionDeMateriales)
        {
            vm.actualizarListado(recepcionDeMateriales);
        }

        public void eliminarDeListado(FacturaDeCompra recepcionDeMateriales)
        {
            vm.eliminarDeListado(recepcionDeMateriales);
        }

        public void actualizarFiltroTipo()
        {
            try
            {
                // The type filter is cleared only when the selector text is blank; non-blank text
                // leaves the current type info unchanged.
                if (String.IsNullOrWhiteSpace(ucCodeDescriptionTipo.AutoCompleteBoxControl.Text))
                {
                    vm.setCompraTipoInfo(null);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Nothing is released; it just reports success to the menu manager.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        public string getName()
        {
            return Name;
        }

        public void regionalizar()
        {
            // Restyles every child control through Estilizar, but only after the first Loaded.
            if (loaded)
            {
                Estilizar.recorrerControles(Content);
            }
        }

        public string ScreenId { get; set; }

        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens this screen's video link in a new window by triggering a hyperlink button;
                // a malformed address is shown in an error message box rather than through the
                // view model.
                if (UserInfo.FuncionesVideos != null && ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    ZalvovexHyperlinkButton hyperlinkButton = new ZalvovexHyperlinkButton();
                    hyperlinkButton.NavigateUri = new Uri(UserInfo.FuncionesVideos[ScreenId]);
                    hyperlinkButton.TargetName = "_blank";
                    hyperlinkButton.OnClickPublic();
                }
            }
            catch (Exception ex)
            {
                new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.ERROR, Constantes.InformMessageButton.OK).Show();
            }
        }
    }
}
