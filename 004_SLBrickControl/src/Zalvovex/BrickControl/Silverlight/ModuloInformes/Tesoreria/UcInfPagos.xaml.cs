/*
 * Code-behind for a payments report screen that filters by dates, company, supplier, currency and
 * form of payment. On its first Loaded event it sets the filter boxes' default texts, builds a
 * GridManager over the payments grid and hooks pagination, row initialization, cell clicks and the
 * F3 and F9 keys. It then initializes the view model taken from the XAML resources. A search
 * validates the dates, resets pagination and loads; later page changes reload without a reset.
 * Clicking an invoice number opens the purchase invoice editor when the user can reach that
 * screen. showPagosDeProveedor and showPagosDeEmpresa preset and lock a filter, and they take
 * effect on the default texts only if called before Loaded.
 */
#region

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;

using FirstFloor.Documents;

using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;

using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Presentation.Mensajes;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.FacturasCompra;
using Zalvovex.BrickControl.Silverlight.UserControls;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Util.Constantes;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;

using Zalvovex.Renrerix.Utils.WCF;
using Zalvovex.Renrerix.Core.ImputacionCostos.Facturas;
using Zalvovex.Renrerix.Utils;
#endregion

namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.Tesoreria
{
    public partial class UcInfPagos : UserControl, IUserControlManager
    {
        /// <summary>
        /// Taken from the XAML resource "ViewModel", so the bindings in the markup and this code
        /// work on the same instance.
        /// </summary>
        private InfPagosViewModel vm;
        /// <summary>
        /// Guards against a second Loaded event, which would subscribe every handler again and
        /// replace the GridManager.
        /// </summary>
        bool loaded;

        ChWinZalvovexMessageBox messageBox;

        public UcInfPagos()
        {

            InitializeComponent();

            vm = (InfPagosViewModel)this.Resources["ViewModel"];
            loaded = false;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded)
                {
                    return;
                }

                loaded = true;

                vm.OnMessageError += new InfPagosViewModel.OnMessageErrorHandler(vm_OnMessageError);


                // When the screen was opened for one company or supplier, that description becomes
                // the box's default text instead of the generic label.
                if (vm.TipoBusqueda == Constants.BUSQUEDA_EMPRESA)
                    objZalvovexTextBoxEmpr.setTextDefault(vm.FiltroEmpresa);
                else
                    objZalvovexTextBoxEmpr.setTextDefault(Utility.Translator.Translate("Empresa"));

                if (vm.TipoBusqueda == Constants.BUSQUEDA_PROVEEDOR)
                    objZalvovexTextBoxProv.setTextDefault(vm.FiltroProveedor);
                else
                    objZalvovexTextBoxProv.setTextDefault(Utility.Translator.Translate("Proveedor"));

                objZalvovexTextBoxMon.setTextDefault(Utility.Translator.Translate("Moneda"));
                objZalvovexTextBoxFP.setTextDefault(Utility.Translator.Translate("Forma de Pago"));
                
                // Called after loaded is set, because regionalizar styles the controls only once
                // loaded is true.
                regionalizar();

                // The GridManager is created only here, so vm.GrdMgr is null until the first
                // Loaded event.
                this.vm.GrdMgr = new GridManager(this.xamWebGridPagos);
                this.vm.GrdMgr.PagerXamWebGrid = PagerXamWebGrid;
                this.vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
                this.vm.GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosInforme;

                this.vm.GrdMgr.Grid.InitializeRow += new EventHandler<Infragistics.Controls.Grids.InitializeRowEventArgs>(Grid_InitializeRow);

                this.vm.GrdMgr.Grid.CellClicked +=new EventHandler<CellClickedEventArgs>(Grid_CellClicked);
                this.KeyUp += new KeyEventHandler(UcInfPagos_KeyUp);
                // The view model gets the dispatcher before the flags are reset and the grid is
                // initialized.
                this.vm.init(this.Dispatcher);
                this.vm.DatosAnticipos = false;
                this.vm.CargarSoloDatosAnticipos = false;
                this.vm.CargarSoloDatosAnticiposIsEnabled = false;
                this.vm.initGridPagos();
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }


        /// <summary>
        /// F3 runs the same search as the button and F9 the Excel export; both handlers ignore
        /// their arguments, so nulls are passed.
        /// </summary>
        void UcInfPagos_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F3:
                    button_search_Click(null, null);
                    break;
                case Key.F9:
                    button_export_Click(null, null);
                    break;
                default:
                    break;
            }
        }

        private void vm_OnMessageError(string titulo, string mensaje, InformMessageType ventana, InformMessageButton button)
        {
            this.messageBox = new ChWinZalvovexMessageBox(titulo, mensaje, ventana, button);
            this.messageBox.Show();
        }
        /// <summary>
        /// A page change reloads with false, whereas a new search calls BeginPagination and then
        /// passes true.
        /// </summary>
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                this.vm.loadPagos(false);
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        private void button_search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string titulo = Utility.Translator.Translate("Mensaje");
                string mensaje = String.Empty;

                // The empty check uses the pickers' text, while the order check uses the view
                // model's bound dates; either failure shows an alert and stops the search.
                if (String.IsNullOrEmpty(dtpFechaDesde.Text) || String.IsNullOrEmpty(dtpFechaHasta.Text))
                {
                    mensaje = Utility.Translator.Translate("El ingreso de fechas es obligatorio");
                    this.vm.procesarMensaje(titulo, mensaje, InformMessageType.Alerta,
                                         InformMessageButton.Ok);

                    return;
                }

                DateTime fechaDesde = vm.FiltroFechaD;
                DateTime fechaHasta = vm.FiltroFechaH;
                if (fechaHasta < fechaDesde)
                {
                    mensaje = Utility.Translator.Translate("La fecha desde debe ser menor o igual a la fecha hasta");
                    this.vm.procesarMensaje(titulo, mensaje, InformMessageType.Alerta,
                                         InformMessageButton.Ok);

                    return;
                }
                vm.GrdMgr.BeginPagination();
                this.vm.loadPagos(true);
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// The button name is stored in ActiveSearch so that search_OnSelected, which is shared by
        /// all four search windows, knows which box to fill. A button with an unknown name opens
        /// nothing.
        /// </summary>
        private void ButtonBuscar_Click(object sender, RoutedEventArgs e)
        {
            Button btnBuscar = sender as Button;
            vm.ActiveSearch = btnBuscar.Name;
            switch (btnBuscar.Name)
            {
                case "ButtonSearchEmpresa":

                    ChildWinGenericSearch objChildWinEmpresaSearch = new ChildWinGenericSearch("Empresa");

                    objChildWinEmpresaSearch.OnSelected += new ChildWinGenericSearch.OnSelectedHandler(search_OnSelected);
                    objChildWinEmpresaSearch.Show();
                    break;
                case "ButtonSearchProv":
                    ChildWinGenericSearch objChildWinProvSearch = new ChildWinGenericSearch("Proveedor");

                    objChildWinProvSearch.OnSelected += new ChildWinGenericSearch.OnSelectedHandler(search_OnSelected);
                    objChildWinProvSearch.Show();
                    break;
                case "ButtonSearchMoneda":
                    ChildWinGenericSearch objChildWinSearchMon = new ChildWinGenericSearch("Moneda");
                    objChildWinSearchMon.OnSelected += new ChildWinGenericSearch.OnSelectedHandler(search_OnSelected);
                    objChildWinSearchMon.Show();
                    break;
                case "ButtonSearchFPago":
                    ChildWinGenericSearch objChildWinSearchFPago = new ChildWinGenericSearch("TiposDocumentosCartera");
                    objChildWinSearchFPago.OnSelected += new ChildWinGenericSearch.OnSelectedHandler(search_OnSelected);
                    objChildWinSearchFPago.Show();
                    break;
                default:
                    break;
            }

        }
        /// <summary>
        /// Only the selected description is written into the matching text box; nothing happens if
        /// ActiveSearch matches no case.
        /// </summary>
        void search_OnSelected(CodeDescription selected)
        {
            switch (vm.ActiveSearch)
            {
                case "ButtonSearchEmpresa":
                    this.objZalvovexTextBoxEmpr.Text = selected.Description;
                    break;
                case "ButtonSearchProv":
                    this.objZalvovexTextBoxProv.Text = selected.Description;
                    break;
                case "ButtonSearchMoneda":
                    this.objZalvovexTextBoxMon.Text = selected.Description;
                    break;
                case "ButtonSearchFPago":
                    this.objZalvovexTextBoxFP.Text = selected.Description;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Acts only when the click lands while the pointer is over the hyperlink in a
        /// FacturaNumero cell, so clicks elsewhere in the cell do nothing.
        /// </summary>
        private void Grid_CellClicked(object sender, CellClickedEventArgs e)
        {
            if (e.Cell.Column.Key == "FacturaNumero")
            {
                if ((((ContentControl)e.Cell.Control).Content as HyperlinkButton).IsMouseOver)
                {
                    KeyValuePair<string, bool> opcionScreenId = new KeyValuePair<string, bool>();
                    NodoFacturaDeCompraVencimiento item = vm.GrdMgr.GetSelectedObject() as NodoFacturaDeCompraVencimiento;
                    if (item != null)
                    {
                        // On success the key is the screen id with an instance number appended; on
                        // failure nothing opens and no message is shown.
                        opcionScreenId = hasAccessToScreen("B060101");

                        if (opcionScreenId.Value)
                        {
                            // Maps the row's invoice type to the editor type: "O" and "AO" pass
                            // through, "RM" becomes "R", and any other type leaves an empty
                            // string.
                            string facturaTipo = string.Empty;
                            if (item.FacturaTipo == "O")
                            {
                                facturaTipo = "O";
                            }
                            else if (item.FacturaTipo == "AO")
                            {
                                facturaTipo = "AO";
                            }
                            else if (item.FacturaTipo == "RM")
                            {
                                facturaTipo = "R";
                            }
                            UcFacturasCompraEdit fcEdit = new UcFacturasCompraEdit(facturaTipo);

                            fcEdit.edicionExterna(opcionScreenId.Key);
                            ContenedorPantallasManager.addPantalla(fcEdit, opcionScreenId.Key, Utility.Translator.Translate("Factura de Compra"));

                            // Type "R" opens the record through editFacturaDeRecepcion; every
                            // other type uses editFacturaCompra with the same arguments.
                            if (facturaTipo == "R")
                            {
                                fcEdit.editFacturaDeRecepcion(
                                    item.EmpresaId
                                   , "F"
                                   , int.Parse(item.ProveedorId.ToString())
                                   , item.FacturaNumero
                                   , item.FacturaFecha);
                            }
                            else
                            {
                                fcEdit.editFacturaCompra(
                                                item.EmpresaId
                                               , "F"
                                               , int.Parse(item.ProveedorId.ToString())
                                               , item.FacturaNumero
                                               , item.FacturaFecha);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The first three characters of screenId select the top-level menu node in
        /// UserInfo.Pantallas, and its children are searched depth-first for an active node with
        /// that tag. For example, "B060101" looks up "B06"; a match whose Count is 2 gives
        /// ("B0601013", true). If the node is found but no child matches, the result is (screenId,
        /// false). With no top-level entry the default pair (null, false) is returned. screenId
        /// must have at least three characters.
        /// </summary>
        private KeyValuePair<string, bool> hasAccessToScreen(string screenId)
        {
            KeyValuePair<string, bool> opcion = new KeyValuePair<string, bool>();
            NodoInfoBCtl nodoInfoBCtl;
            string id = screenId.Substring(0, 3);
            if (UserInfo.Pantallas.TryGetValue(id, out nodoInfoBCtl))
            {
                NodoInfoBCtl nodoSl = null;
                for (int i = 0; i < nodoInfoBCtl.Hijos.Count && nodoSl == null; i++)
                {
                    nodoSl = this.getNodoScreenId(screenId, nodoInfoBCtl.Hijos[i]);
                }
                opcion = nodoSl != null
                             ? new KeyValuePair<string, bool>(screenId + (nodoSl.Count + 1), true)
                             : new KeyValuePair<string, bool>(screenId, false); ;
            }
            return opcion;
        }

        /// <summary>
        /// Recursive depth-first search that stops at the first match; a node with the right tag
        /// but not active is skipped, yet its children are still searched.
        /// </summary>
        private NodoInfoBCtl getNodoScreenId(string screenId, NodoInfoBCtl nodoInfoBCtl)
        {
            NodoInfoBCtl nodoSl = null;
            if (nodoInfoBCtl.Tag == screenId && nodoInfoBCtl.IsActivo)
            {
                nodoSl = nodoInfoBCtl;
            }
            else
            {
                for (int i = 0; i < nodoInfoBCtl.Hijos.Count && nodoSl == null; i++)
                {

                    nodoSl = this.getNodoScreenId(screenId, nodoInfoBCtl.Hijos[i]);
                }
            }

            return nodoSl;
        }

        private void button_export_Click(object sender, RoutedEventArgs e)
        {
            this.vm.GrdMgr.ExportExcel();
        }

        private void button_imprimir_Click(object sender, RoutedEventArgs e)
        {
            this.vm.Imprimir();
        }

        #region IUserControlManager Members

        /// <summary>
        /// Releases nothing and always reports success; the grid and key handlers stay attached.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        public string getName()
        {
            return Name;
        }

        /// <summary>
        /// Does nothing before the first Loaded event, so an early call leaves the controls
        /// unstyled.
        /// </summary>
        public void regionalizar()
        {
            if (loaded)
            {
                Estilizar.recorrerControles(Content);
            }
        }

        public string ScreenId { get; set; }

        public void cambiarAnimacionTileView()
        {
            
        }

        #endregion

        /// <summary>
        /// Summary rows and rows without data are skipped; other rows get their invoice-type image
        /// from the view model.
        /// </summary>
        void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                if (e.Row.Data != null && !(e.Row is SummaryRow))
                {
                    vm.setImgTipoFactura(e.Row.Data as NodoFacturaDeCompraVencimiento);
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }

        }

        /// <summary>
        /// Ignored for a code of 0 or less; otherwise it fixes the supplier filter, disables
        /// editing it and marks the search as by supplier, which UserControl_Loaded reads.
        /// </summary>
        public void showPagosDeProveedor(int codProveedor, string descrProveedor)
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
        /// Ignored for a null or empty code; otherwise it fixes the company filter, disables
        /// editing it and marks the search as by company before the screen loads.
        /// </summary>
        public void showPagosDeEmpresa(string codEmpresa, string descrEmpresa)
        {
            if (vm != null && !String.IsNullOrEmpty(codEmpresa))
            {
                vm.CodEmpresa = codEmpresa;
                vm.FiltroEmpresa = descrEmpresa;
                vm.FiltroEmpresaEnabled = false;
                vm.TipoBusqueda = Constants.BUSQUEDA_EMPRESA;
            }
        }
    }
}
