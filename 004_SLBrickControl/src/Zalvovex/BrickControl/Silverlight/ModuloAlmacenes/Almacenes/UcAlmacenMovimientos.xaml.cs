/*
 * Shows an article's stock movements in one warehouse in a paged grid, and lets the user open the
 * document behind a movement. The constructor takes the view model from the XAML resources, gives
 * it the filter, date range, article and warehouse, wraps the grid in a GridManager and hooks the
 * row, click and paging events. The first Loaded event styles the controls, sets up the grid and
 * loads it. Later reloads come from paging or from loadMovimientosDeArticulo. Clicking a number
 * link picks an edit screen by transaction type, checks the user's access through the screen tree
 * and opens that screen. Exceptions in the handlers are passed to the view model's
 * InformException.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.FacturasCompra;
using Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.RecepcionDeMateriales;
using Zalvovex.Renrerix.Core.Almacenes.Almacenes;
using System.Collections.Generic;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.Renrerix.Utils.WCF;
using Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.TraspasosDeMateriales;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Almacenes
{
    public partial class UcAlmacenMovimientos : UserControl ,IUserControlManager
    {
        /// <summary>
        /// View model taken from the "ViewModel" XAML resource. Every handler reads and updates
        /// state through it.
        /// </summary>
        AlmacenMovimientosViewModel vm;
        /// <summary>
        /// Stays false until the first Loaded event. It stops setup from running twice, and
        /// regionalizar styles nothing while it is false.
        /// </summary>
        bool loaded;
        public string ScreenId { get; set; }

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public UcAlmacenMovimientos(string filtro,
            string rangoFechas,
            DateTime fechaDesde,
            DateTime fechaHasta,
            ArticuloStockInfo articuloStockInfo,
            AlmacenInfo almacenInfo)
        {
            this.InitializeComponent();

            // InitializeComponent must run first so that the Resources dictionary exists. The cast
            // fails if the resource is of another type.
            vm = (AlmacenMovimientosViewModel)this.Resources["ViewModel"];
            vm.init(this.Dispatcher);
            vm.Filtro = filtro;
            vm.FechaDesde = fechaDesde;
            vm.FechaHasta = fechaHasta;
            vm.setRangoFechas(rangoFechas, fechaDesde, fechaHasta);
            vm.ArticuloSeleccionado = articuloStockInfo;
            vm.AlmacenSeleccionado = almacenInfo;

            // Assigned before the handlers are hooked, because the handlers reach the grid and the
            // selected row through vm.GrdMgr.
            vm.GrdMgr = new GridManager(this.xamGridMovimientos);
            vm.GrdMgr.Grid.InitializeRow += new EventHandler<InitializeRowEventArgs>(Grid_InitializeRow);
            vm.GrdMgr.Grid.CellClicked += new EventHandler<CellClickedEventArgs>(Grid_CellClicked);
            vm.GrdMgr.PaginationGridManager += new Zalvovex.BrickControl.Presentation.GridManager.GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
            loaded = false;
        }
        #endregion

        #region Eventos
        /// <summary>
        /// Carga inicial del control
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire again when the control re-enters the visual tree. Returning here
                // keeps the grid from being reinitialised and reloaded.
                if (loaded)
                    return;
                // Set before regionalizar, because regionalizar only styles when loaded is true.
                loaded = true;
                regionalizar();

                // The grid is set up before the first load. The load passes true here and on
                // filter changes, but false when paging.
                vm.initGridMovimientosDeArticulo();
                vm.loadMovimientosDeArticulo(true);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Evento cuando se esta inicializando la fila
        /// </summary>
        void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                // Summary rows and rows without data are skipped. Data of another type reaches
                // setTipoImagen as null because of the as cast.
                if (e.Row.Data != null && !(e.Row is Infragistics.Controls.Grids.Primitives.SummaryRow))
                {
                    vm.setTipoImagen(e.Row.Data as MovimientoArticuloInfo);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Evento cuando se está paginando del grid
        /// </summary>
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                // The PageIndex argument is not passed on. The reload passes false, unlike the
                // first load and filter changes.
                vm.loadMovimientosDeArticulo(false);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        #endregion

        #region Metodos
        /// <summary>
        /// Carga el control con el filtro especificado
        /// </summary>
        public void loadMovimientosDeArticulo(String filtro)
        {
            try
            {
                // The new filter replaces the old one, and the grid is reloaded the same way as on
                // the first load.
                vm.Filtro = filtro;
                vm.loadMovimientosDeArticulo(true);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Evento cuando se hace click sobre una celda
        /// </summary>
        private void Grid_CellClicked(object sender, CellClickedEventArgs e)
        {
            try
            {
                // Only the "Numero" column counts, and only while the pointer is over its
                // hyperlink, so clicks elsewhere in the cell do nothing. If the cell holds no
                // ContentControl with a HyperlinkButton, the exception is caught below.
                if (e.Cell.Column.Key == "Numero" && ((e.Cell.Control as ContentControl).Content as HyperlinkButton).IsMouseOver)
                {
                    KeyValuePair<String, Boolean> result = new KeyValuePair<String, Boolean>();
                    // The movement comes from the grid's selected object, not from the clicked
                    // cell.
                    MovimientoArticuloInfo sel = vm.GrdMgr.GetSelectedObject() as MovimientoArticuloInfo;
                    if (sel != null)
                    {
                        switch (sel.TipoTransaccion)
                        {
                            // INV movements have no screen to open. Unknown types also fall
                            // through without action.
                            case "INV": break;
                            case "FAC":
                            {
                                // When access is granted, result.Key is the screen id with an
                                // instance number added. That key names the new screen in
                                // edicionExterna and addPantalla.
                                result = hasAccessToScreen("B060101");
                                if (result.Value)
                                {
                                    UcFacturasCompraEdit ctrRetorno = new UcFacturasCompraEdit("AO");
                                    ctrRetorno.edicionExterna(result.Key);
                                    ContenedorPantallasManager.addPantalla(ctrRetorno, result.Key, Translator.Translate("Factura de Compra"));
                                    // Int32.Parse throws for a non-numeric ProveedorOrigen. The
                                    // exception reaches the catch after the screen has already
                                    // been added.
                                    ctrRetorno.editFacturaCompra(sel.Empresa, "F", Int32.Parse(sel.ProveedorOrigen), sel.Numero, sel.Fecha);
                                }
                                break;
                            }
                            case "REM":
                            {
                                result = hasAccessToScreen("B060103");
                                if (result.Value)
                                {
                                    UcRecepcionEdit ctrRetorno = new UcRecepcionEdit();
                                    ctrRetorno.edicionExterna(result.Key);
                                    ContenedorPantallasManager.addPantalla(ctrRetorno, result.Key, Translator.Translate("Recepción de Materiales"));
                                    ctrRetorno.editRecepcionDeMateriales(sel.Empresa, "A", Int32.Parse(sel.ProveedorOrigen), sel.Numero, sel.Fecha, false, false);
                                }
                                break;
                            }
                            case "TRA":
                            {
                                result = hasAccessToScreen("B120102");
                                if (result.Value)
                                {
                                    long idTraspaso;
                                    // If Numero is not numeric, TryParse leaves idTraspaso at 0,
                                    // and the screen is asked to edit transfer 0.
                                    Int64.TryParse(sel.Numero, out idTraspaso);
                                    UcTraspasoDeMaterialEdit ctrRetorno = new UcTraspasoDeMaterialEdit();
                                    ctrRetorno.edicionExterna(result.Key);
                                    ContenedorPantallasManager.addPantalla(ctrRetorno, result.Key, Translator.Translate("Traspaso de Material"));
                                    ctrRetorno.editTraspasoDeMaterial(idTraspaso);
                                }
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Saber si el usuario tiene acceso a la pantalla con identificador 'screenId'
        /// </summary>
        /// <param name="screenId">Identificador de la pantalla</param>
        /// <returns>clave: identificador de la pantalla, valor: tiene o no acceso a la pantalla</returns>
        private KeyValuePair<String, Boolean> hasAccessToScreen(String screenId)
        {

            // The default pair has a null Key and Value false. It is returned when the module
            // prefix is not among the user's screens.
            KeyValuePair<String, Boolean> result = new KeyValuePair<String, Boolean>();
            NodoInfoBCtl p;
            // The first three characters pick the module node, so "B060101" looks up "B06". Ids
            // shorter than three characters throw here.
            if (UserInfo.Pantallas.TryGetValue(screenId.Substring(0, 3), out p))
            {
                NodoInfoBCtl ret = null;
                // Each child subtree is searched in order, and the search stops at the first
                // match.
                for (int x = 0; x < p.Hijos.Count && ret == null; x++)
                    ret = getNodoScreenId(screenId, p.Hijos[x]);
                if (ret != null)
                    result = new KeyValuePair<String, Boolean>(screenId + (ret.Count + 1).ToString(), true);
                else
                    result = new KeyValuePair<String, Boolean>(screenId, false);
            }
            return result;
        }

        /// <summary>
        /// Obtiene recursivamente el NodoInfoBCtl con su propiedad Tag igual que screenId
        /// </summary>
        /// <param name="screenId">Tag a buscar</param>
        /// <param name="nodoInfoBCtl">Nodo de partida</param>
        /// <returns>Nodo hallado o null si no se ha encontrado</returns>
        private NodoInfoBCtl getNodoScreenId(String screenId, NodoInfoBCtl nodoInfoBCtl)
        {
            NodoInfoBCtl ret = null;
            // A node matches only if it is active. An inactive node with the same Tag is not
            // returned, but its children are still searched.
            if (nodoInfoBCtl.Tag == screenId && nodoInfoBCtl.IsActivo == true)
                ret = nodoInfoBCtl;
            else
                for (int x = 0; x < nodoInfoBCtl.Hijos.Count && ret == null; x++)
                    ret = getNodoScreenId(screenId, nodoInfoBCtl.Hijos[x]);
            return ret;
        }

        /// <summary>
        /// Devuelve el nombre de la pantalla
        /// </summary>
        /// <returns>Nombre de la pantalla</returns>
        public String getName()
        {
            // Always returns an empty name.
            return string.Empty;
        }

        /// <summary>
        /// Realiza una regionalización de la pantalla dependiendo del idioma activo
        /// </summary>
        public void regionalizar()
        {
            try
            {
                // Does nothing before the first Loaded event. Any styling exception is swallowed.
                if (loaded == true)
                {
                    Estilizar.recorrerControles(this.Content);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Comprueba si se puede cerrar la pantalla, si no hay pendiente de grabar datos
        /// </summary>
        /// <returns>Si se puede cerrar o no</returns>
        public bool Dispose()
        {
            // Always returns true. The screen keeps no unsaved data, so closing is always allowed.
            return true;
        }
        #endregion
    }
}
