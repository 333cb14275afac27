/*
 * Runs the purchase-invoice report screen, with the grid work delegated to a view model that comes
 * from the XAML resources. The first Loaded event fills the filter boxes with default text and
 * attaches a GridManager to the grid, which handles paging, per-row images and clicks on invoice
 * numbers. A search, started by the button or by F3, checks the date range, restarts pagination
 * and asks the view model to load. Each later page change repeats only the load. Clicking an
 * invoice-number link looks up the user's screen permissions and opens that invoice in an edit
 * screen. Any call to showFacturasDeProveedor or showFacturasDeEmpresa has to come before Loaded,
 * because Loaded reads TipoBusqueda to choose the default filter text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Util;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Utils.WCF;
using System.Windows.Input;
using Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.FacturasCompra;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Presentation.Mensajes;
using Zalvovex.Renrerix.Core.ImputacionCostos.Facturas;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.GastosIngresos.Gastos
{
    public partial class UcInfFacturasDeCompra : UserControl, IUserControlManager
    {
        /// <summary>
        /// Set once in the constructor and shared by every handler. Because the XAML creates it,
        /// the show* methods can set filters right after construction.
        /// </summary>
        InfFacturasDeCompraViewModel vm;
        /// <summary>
        /// Each error message replaces this field with a new dialog.
        /// </summary>
        ChWinZalvovexMessageBox messageBox;

        /// <summary>
        /// Set by the first Loaded. It stops a second Loaded from subscribing the handlers again,
        /// and regionalizar does nothing while it is still false.
        /// </summary>
        private bool loaded;

        public UcInfFacturasDeCompra()
        {
            InitializeComponent();
            vm = (InfFacturasDeCompraViewModel)Resources["ViewModel"];
            loaded = false;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded) { return; }
                loaded = true;

                vm.OnMessageError += vm_OnMessageError;

                // A company preset by showFacturasDeEmpresa shows its description. Otherwise the
                // box shows the translated placeholder, and the provider box follows the same
                // rule.
                if (vm.TipoBusqueda == Constants.BUSQUEDA_EMPRESA)
                {
                    objZalvovexTextBoxEmpr.setTextDefault(vm.FiltroEmpresa);
                }
                else
                {
                    objZalvovexTextBoxEmpr.setTextDefault(Translator.Translate("Empresa"));
                }
                if (vm.TipoBusqueda == Constants.BUSQUEDA_PROVEEDOR)
                {
                    objZalvovexTextBoxProv.setTextDefault(vm.FiltroProveedor);
                }
                else
                {
                    objZalvovexTextBoxProv.setTextDefault(Translator.Translate("Proveedor"));
                }
                objZalvovexTextBoxMonO.setTextDefault(Translator.Translate("Moneda Origen"));
                // This runs after loaded has become true, so it does restyle the controls.
                regionalizar();

                
                // Inicializar el GridManager
                vm.GrdMgr = new GridManager(xamWebGridFacturasDeCompra);
                vm.GrdMgr.PagerXamWebGrid = PagerXamWebGrid;
                vm.GrdMgr.PaginationGridManager += GrdMgr_PaginationGridManager;
                // The page size comes from the current user's report row setting.
                vm.GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosInforme;
                vm.GrdMgr.Grid.InitializeRow += Grid_InitializeRow;
                // Cell clicks open invoices, and InitializeRow picks each row's type image.
                vm.GrdMgr.Grid.CellClicked += Grid_CellClicked;
                this.KeyUp += UcInfFacturasDeCompra_KeyUp;

                // init gets the UI Dispatcher before the grid columns are set up.
                vm.init(this.Dispatcher);
                vm.initColumnasGrid();

                
            }
            catch (Exception ex)
            {
                // Exceptions go to the view model's InformException instead of escaping the Loaded
                // handler.
                vm.InformException = ex;
            }
        }

        private void UcInfFacturasDeCompra_KeyUp(object sender, KeyEventArgs e)
        {
            // F3 searches and F9 exports. Both handlers are called with null sender and args,
            // which neither one reads.
            switch (e.Key)
            {
                case Key.F3:
                    button_search_Click(null, null);
                    break;
                case Key.F9:
                    button_export_Click(null, null);
                    break;
            }
        }

        void Grid_CellClicked(object sender, CellClickedEventArgs e)
        {
            // Only a click on the FacturaNumero column with the pointer over its hyperlink opens
            // an invoice. A click elsewhere in that cell does nothing.
            if (e.Cell.Column.Key == "FacturaNumero" && (e.Cell.Control.Content as HyperlinkButton).IsMouseOver)
            {
                KeyValuePair<String, bool> screen = new KeyValuePair<string, bool>();
                NodoFacturaDeCompra fac = vm.GrdMgr.GetSelectedObject() as NodoFacturaDeCompra;
                if (fac != null)
                {
                    // Key is the screen id to open and Value is whether the user has access. When
                    // Value is false, nothing opens.
                    screen = hasAccessToScreen("B060101");
                    if (screen.Value)
                    {
                        // The invoice type maps to the edit screen's type: "O" and "AO" stay as
                        // they are, "RM" becomes "R", and any other type gives an empty string.
                        string tipoFacCompra = string.Empty;
                        if (fac.FacturaTipo == "O")
                        {
                            tipoFacCompra = "O";
                        }
                        else if (fac.FacturaTipo == "AO")
                        {
                            tipoFacCompra = "AO";
                        }
                        else if (fac.FacturaTipo == "RM")
                        {
                            tipoFacCompra = "R";
                        }
                        UcFacturasCompraEdit ucFacCompra = new UcFacturasCompraEdit(tipoFacCompra);
                        ucFacCompra.edicionExterna(screen.Key);
                        // The edit screen is added to the container under the same key given to
                        // edicionExterna, for example "B0601011".
                        ContenedorPantallasManager.addPantalla(ucFacCompra, screen.Key, Translator.Translate("Factura de Compra"));
                        // Type "R" invoices open through the reception editor and all others
                        // through the purchase editor. ProveedorId is turned into an int by
                        // parsing its string form.
                        if (tipoFacCompra == "R")
                        {
                            ucFacCompra.editFacturaDeRecepcion(fac.EmpresaId, "F", int.Parse(fac.ProveedorId.ToString()), fac.FacturaNumero, fac.FacturaFecha);
                        }
                        else
                        {
                            ucFacCompra.editFacturaCompra(fac.EmpresaId, "F", int.Parse(fac.ProveedorId.ToString()), fac.FacturaNumero, fac.FacturaFecha);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the top-level node for the first three characters of screenId, for example "B06"
        /// for "B060101". It then searches that node's children for an active node tagged with the
        /// full id. If the prefix is missing, the result is the default pair, with a null key and
        /// false.
        /// </summary>
        private KeyValuePair<String, bool> hasAccessToScreen(String screenId)
        {
            KeyValuePair<String, bool> result = new KeyValuePair<string, bool>();

            // Si tenemos acceso a la pantalla de facturas de compra (en cualquiera de sus versiones)
            NodoInfoBCtl nodoInfBctl;
            if (UserInfo.Pantallas.TryGetValue(screenId.Substring(0, 3), out nodoInfBctl))
            {
                // Comprobamos si tenemos acceso a esta versión de la pantalla
                NodoInfoBCtl nodoScreenId = null;
                // The loop body is empty. The increment stores the search result for child i and
                // then moves on, so the loop stops at the first child subtree that contains a
                // match or after the last child. With no children, the result stays null.
                for (int i = 0; i < nodoInfBctl.Hijos.Count && nodoScreenId == null; nodoScreenId = getNodoScreenId(screenId, nodoInfBctl.Hijos[i]), i++)
                { }
                // Hasta llegar a que el bloque devuelva true o hasta llegar al final del buble, en cuyo caso retornaría null
                if (nodoScreenId != null)
                {
                    // The key is screenId followed by the found node's Count plus one. For
                    // example, a Count of 0 gives "B0601011".
                    result = new KeyValuePair<string, bool>(screenId + (nodoScreenId.Count + 1), true);
                }
                else
                {
                    // The prefix exists, but no active node under it has this tag.
                    result = new KeyValuePair<string, bool>(screenId, false);
                }
            }
            return result;
        }

        /// <summary>
        /// Retorna el nodo asociado a la pantalla en el caso de que exista y sea activo
        /// </summary>
        private NodoInfoBCtl getNodoScreenId(String screenId, NodoInfoBCtl nodoInfoBCtl)
        {
            NodoInfoBCtl result = null;
            if (nodoInfoBCtl.Tag == screenId && nodoInfoBCtl.IsActivo)
            {
                result = nodoInfoBCtl;
            }
            else
            {
                for (int i = 0; i < nodoInfoBCtl.Hijos.Count && result == null;
                    result = getNodoScreenId(screenId, nodoInfoBCtl.Hijos[i]), i++)
                { }
            }
            return result;
        }

        void vm_OnMessageError(String titulo, String mensaje, Constantes.InformMessageType ventana, Constantes.InformMessageButton button)
        {
            messageBox = new ChWinZalvovexMessageBox(titulo, mensaje, ventana, button);
            messageBox.Show();
        }

        /// <summary>
        /// Delegado que se ejecuta cada vez se pagina en xamWebGridFacturasDeCompra.
        /// </summary>
        void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                vm.loadFacturasDeCompra();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void button_search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                String title = Translator.Translate("Mensaje");
                String msg = string.Empty;
                // Both date pickers must have text first. The range check then compares the view
                // model's filter dates, and equal dates pass.
                if (dtpFechaDesde.ToString().Equals(string.Empty) || dtpFechaHasta.ToString().Equals(string.Empty))
                {
                    msg = Translator.Translate("El ingreso de fechas es obligatorio");
                    vm.procesarMensaje(title, msg, Constantes.InformMessageType.Warning, Constantes.InformMessageButton.Ok);
                }
                else if (vm.FiltroFechaH < vm.FiltroFechaD)
                {
                    msg = Translator.Translate(Mensajes.@get("B0911"));
                    vm.procesarMensaje(title, msg, Constantes.InformMessageType.Warning, Constantes.InformMessageButton.Ok);
                }
                else
                {
                    // A valid search restarts pagination on the grid manager before loading,
                    // whereas a page change only loads.
                    vm.GrdMgr.BeginPagination();
                    vm.loadFacturasDeCompra();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ButtonBuscar_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            // This records which button opened the dialog, so the shared searchGeneric_OnSelected
            // knows which text box to fill. A button name not listed below opens no dialog but
            // still sets ActiveSearch.
            vm.ActiveSearch = button.Name;

            switch (button.Name)
            {
                case "ButtonSearchEmpresa":
                    ChildWinGenericSearch chwinEmpresa = new ChildWinGenericSearch("Empresa");
                    chwinEmpresa.OnSelected += searchGeneric_OnSelected;
                    chwinEmpresa.Show();
                    break;
                case "ButtonSearchProv":
                    ChildWinGenericSearch chwinProv = new ChildWinGenericSearch("Proveedor");
                    chwinProv.OnSelected += searchGeneric_OnSelected;
                    chwinProv.Show();
                    break;
                case "ButtonSearchMoneda":
                    ChildWinGenericSearch chwinMoneda = new ChildWinGenericSearch("Moneda");
                    chwinMoneda.OnSelected += searchGeneric_OnSelected;
                    chwinMoneda.Show();
                    break;

            }

        }

        private void searchGeneric_OnSelected(CodeDescription selected)
        {
            // Only the selected Description is copied into the box. The code part of the selection
            // is not used here.
            switch (vm.ActiveSearch)
            {
                case "ButtonSearchEmpresa":
                    objZalvovexTextBoxEmpr.Text = selected.Description;
                    break;
                case "ButtonSearchProv":
                    objZalvovexTextBoxProv.Text = selected.Description;
                    break;
                case "ButtonSearchMoneda":
                    objZalvovexTextBoxMonO.Text = selected.Description;
                    break;
            }
        }

        private void button_export_Click(object sender, RoutedEventArgs e)
        {
            vm.GrdMgr.ExportExcel();
        }

        private void button_imprimir_Click(object sender, RoutedEventArgs e)
        {
            vm.Imprimir();
        }

        /// <summary>
        /// Presets a locked provider filter. A code of 0 or less is ignored, and whichever show*
        /// method is called last decides TipoBusqueda.
        /// </summary>
        public void showFacturasDeProveedor(int codProveedor, string descrProveedor)
        {
            if (vm != null && codProveedor > 0)
            {
                vm.CodProveedor = codProveedor;
                vm.FiltroProveedor = descrProveedor;
                vm.FiltroProveedorEnabled = false;
                vm.TipoBusqueda = Constants.BUSQUEDA_PROVEEDOR;
            }
        }

        /// <summary>
        /// A null or empty company code leaves the filters unchanged.
        /// </summary>
        public void showFacturasDeEmpresa(string codEmpresa, string descrEmpresa)
        {
            if (vm != null && !String.IsNullOrEmpty(codEmpresa))
            {
                vm.CodEmpresa = codEmpresa;
                vm.FiltroEmpresa = descrEmpresa;
                vm.FiltroEmpresaEnabled = false;
                vm.TipoBusqueda = Constants.BUSQUEDA_EMPRESA;
            }
        }

        /// <summary>
        /// Metodo heredado de IUserControlManager.
        /// </summary>
        public bool Dispose()
        {

            // Returns true without releasing anything.
            return true;
        }

        /// <summary>
        ///  * Implementación de IUserControlManager, método getName.
        /// </summary>
        public String getName()
        {
            return this.Name;
        }

        public void regionalizar()
        {
            // Before the first Loaded this does nothing. After it, all controls under Content are
            // restyled.
            if (loaded)
            {
                //recorremos todos los controles que hay añadidos en el xaml y 
                //buscamos que alguns tengan asignado el atributo traducible.
                Estilos.Estilizar.recorrerControles(this.Content);
            }
        }

        public string ScreenId { get; set; }

        public void cambiarAnimacionTileView()
        {
            
        }

        #region Implementar Color Mensajes

        private void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                // Summary rows and rows without data are skipped, and only invoice rows get a type
                // image.
                if (e.Row.Data != null && !(e.Row is Infragistics.Controls.Grids.Primitives.SummaryRow))
                {
                    vm.setImgTipoFactura(e.Row.Data as NodoFacturaDeCompra);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }      

        #endregion
    }
}
