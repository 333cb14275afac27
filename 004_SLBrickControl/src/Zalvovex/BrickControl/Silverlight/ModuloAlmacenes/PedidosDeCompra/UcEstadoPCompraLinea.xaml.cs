/*
 * Shows the receipt status of one purchase-order line. The constructor seeds the view model, taken
 * from the XAML resources, with the line's keys, and setDatosPCompraLinea fills the header values.
 * The Loaded handler wires the grid, builds its GridManager and, when the user's CargarDatosGrid
 * setting is on, loads the grid's FacturaDeCompraLinea rows; F3 and the search button reload them
 * on demand. Clicking an invoice-number link or the order-number link opens the matching document
 * screen in the screen container, but only after hasAccessToScreen finds an active menu node for
 * that screen id. Handler exceptions are passed to the view model's InformException instead of
 * escaping.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Browser;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Editors;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Util.Constantes;
using Utility;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Articulos;
using System.Linq;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Utils.WCF;
using Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.FacturasCompra;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.RecepcionDeMateriales;
using Zalvovex.BrickControl.Silverlight.Estilos;


namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.PedidosDeCompra
{
    public partial class UcEstadoPCompraLinea : UserControl, IUserControlManager
    {
        /// <summary>
        /// Obtained from the XAML resources in the constructor; every property and handler below
        /// reads or drives it.
        /// </summary>
        private EstadoPCompraLineaViewModel vm;
        /// <summary>
        /// Set by the first Loaded event; it keeps the grid setup from repeating and gates
        /// regionalizar.
        /// </summary>
        private Boolean loaded;

        private String TITLE_INFO = Translator.Translate("Información");
        private String MESSAGE_SELECT_LINES = Translator.Translate("Debe seleccionar la línea o las líneas de recepción que desea deshacer.");
        
        /// <summary>
        /// Read-only pass-throughs to view-model state for the hosting screen; they read vm, so
        /// they only work once the constructor has run.
        /// </summary>
        public BusinessContainer<FacturaDeCompraLinea> FactLineas
        {
            get
            {
                return vm.FactLineas;
            }
        }

        public decimal CantRecibida
        {
            get
            {
                return vm.CantRecibida;
            }
        }

        public Boolean IsBusy
        {
            get
            {
                return vm.IsBusy;
            }
        }

        #region constructors

        public UcEstadoPCompraLinea(string codEmpresa, string tipoPedido, long idPedido, int nroLinea, long idArticulo, string umCod, Boolean enableNroPedido)
        {
            InitializeComponent();

            // Must follow InitializeComponent, because the ViewModel resource only exists once the
            // XAML has been loaded; the cast throws if the resource is another type.
            this.vm = (EstadoPCompraLineaViewModel)Resources["ViewModel"];
            this.vm.init(this.Dispatcher);

            // The keys are only stored here; nothing is loaded until the Loaded handler, F3 or the
            // search button runs.
            this.loaded = false;
            this.vm.CodEmpresa = codEmpresa;
            this.vm.TipoPedido = tipoPedido;
            this.vm.IdPedido = idPedido;
            this.vm.NroLinea = nroLinea;
            this.vm.IdArticulo = idArticulo;
            this.vm.UmCod = umCod;
            this.vm.NumeroPedidoEnabled = enableNroPedido;
        }

        #endregion

        /// <summary>
        /// Fills the header fields for the line. Received starts at 0 and pending at the ordered
        /// quantity, so a call with cantidad 10 shows 0 received and 10 pending until the view
        /// model changes them.
        /// </summary>
        public void setDatosPCompraLinea(string nroPedido, DateTime fechaPedido, DateTime fechaEntrega, decimal cantidad, decimal precio, decimal descuento, decimal importe, Boolean cancelada)
        {
            this.vm.NumeroPedido = nroPedido;
            this.vm.FechaPedido = fechaPedido;
            this.vm.FechaEntrega = fechaEntrega;
            this.vm.CantPedida = cantidad;
            this.vm.CantRecibida = 0;
            this.vm.CantPendiente = cantidad;
            this.vm.PrecioMonedaOrigen = precio;
            this.vm.Descuento = descuento;
            this.vm.ImporteMonedaOrigen = importe;
            this.vm.PCompraLinCancelada = cancelada;
        }

        #region Dispose, getName and regionalizar methods

        public Boolean Dispose()
        {
            return true;
        }

        public string getName()
        {
            return Name;
        }

        /// <summary>
        /// Walks the control tree with Estilizar only once loaded is true; an earlier call does
        /// nothing.
        /// </summary>
        public void regionalizar()
        {
            if (loaded)
            {
                Estilizar.recorrerControles(Content);
            }
        }
        #endregion

        #region Methods from Events

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire again when the control is re-added to the visual tree; this
                // guard stops the grid handlers from being subscribed twice and the grid from
                // being rebuilt.
                if (this.loaded)
                {
                    return;
                }

                this.loaded = true;

                // loaded is already true at this point, so regionalizar does walk the controls.
                regionalizar();

                this.xamGridPedidos.InitializeRow += new EventHandler<InitializeRowEventArgs>(xamGridPedidos_InitializeRow);
                this.xamGridPedidos.CellClicked += new EventHandler<CellClickedEventArgs>(xamGridPedidos_CellClicked);

                // The GridManager must exist before initGrid runs and before a cell click calls
                // GrdMgr.GetSelectedObject.
                this.vm.GrdMgr = new GridManager(this.xamGridPedidos);
                this.vm.initGrid();
                // With CargarDatosGrid off, the grid stays empty until the user presses F3 or the
                // search button.
                if (UserInfo.CurrentUser.CargarDatosGrid)
                {
                    this.vm.loadEstadoPCompraLinea();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F3:
                    this.vm.loadEstadoPCompraLinea();
                    break;
            }
        }

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            this.vm.loadEstadoPCompraLinea();
        }

        private void xamGridPedidos_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                // Summary rows and rows without data have no FacturaDeCompraLinea, so they are
                // skipped. The two templates are set on the columns, not the cells, so they apply
                // to every row, and each later row reassigns the same templates.
                if (e.Row.Data != null && !(e.Row is Infragistics.Controls.Grids.Primitives.SummaryRow))
                {
                    vm.setImgTipoFactura(e.Row.Data as FacturaDeCompraLinea);
                    ((TemplateColumn)e.Row.Cells["PrecioMonedaOrigen"].Column).ItemTemplate = Resources["DT_Precio"] as DataTemplate;
                    ((TemplateColumn)e.Row.Cells["Descuento"].Column).ItemTemplate = Resources["DT_Descuento"] as DataTemplate;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void DeshacerRecepcion_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only lines with IsSelected true are sent. If no line is selected, or no lines
                // are loaded, an information message is shown and nothing is undone.
                if (vm.FactLineas != null && vm.FactLineas.Count(lin => lin.IsSelected) > 0)
                {
                    vm.deshacerRecepcionPCompra(vm.FactLineas.Where(lin => lin.IsSelected).ToList());
                }
                else
                {
                    new ChWinZalvovexMessageBox(TITLE_INFO, MESSAGE_SELECT_LINES,
                                           InformMessageType.Information, InformMessageButton.Ok).Show();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void xamGridPedidos_CellClicked(object sender, CellClickedEventArgs e)
        {
            try
            {
                // Reacts only to a click on the NroFactura hyperlink itself, because IsMouseOver
                // is false elsewhere in the cell. The line comes from the grid manager's
                // selection, not from e.Cell.
                if (e.Cell.Column.Key == "NroFactura" && ((e.Cell.Control as ContentControl).Content as HyperlinkButton).IsMouseOver)
                {
                    editarDocumentoRelacionado(vm.GrdMgr.GetSelectedObject() as FacturaDeCompraLinea);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Picks the screen by TipoDocumento: F opens the purchase-invoice editor under B060101, A
        /// opens the materials-reception editor under B060103, and any other type does nothing. In
        /// both branches the new screen id goes to edicionExterna and is used as the container key
        /// before the document is loaded.
        /// </summary>
        private void editarDocumentoRelacionado(FacturaDeCompraLinea facturaDeCompraLinea)
        {
            KeyValuePair<String, Boolean> NewScreeanIdAndHasAccessTo;

            if (facturaDeCompraLinea.TipoDocumento == "F")
            {
                NewScreeanIdAndHasAccessTo = hasAccessToScreen("B060101");

                // Without access, nothing opens and no message is shown.
                if (NewScreeanIdAndHasAccessTo.Value)
                {
                    UcFacturasCompraEdit ucFacturasCompraEdit = new UcFacturasCompraEdit("AO");
                    ucFacturasCompraEdit.edicionExterna(NewScreeanIdAndHasAccessTo.Key);
                    ContenedorPantallasManager.addPantalla(ucFacturasCompraEdit, NewScreeanIdAndHasAccessTo.Key, Translator.Translate("Factura de Compra"));
                    ucFacturasCompraEdit.editFacturaCompra(facturaDeCompraLinea.Empresa, facturaDeCompraLinea.TipoDocumento, facturaDeCompraLinea.CodProveedor, facturaDeCompraLinea.NroFactura, facturaDeCompraLinea.FechaFactura);
                }
            }
            else if (facturaDeCompraLinea.TipoDocumento == "A")
            {
                NewScreeanIdAndHasAccessTo = hasAccessToScreen("B060103");

                if (NewScreeanIdAndHasAccessTo.Value)
                {
                    UcRecepcionEdit ucRecepcionEdit = new UcRecepcionEdit();
                    ucRecepcionEdit.edicionExterna(NewScreeanIdAndHasAccessTo.Key);
                    ContenedorPantallasManager.addPantalla(ucRecepcionEdit, NewScreeanIdAndHasAccessTo.Key, Translator.Translate("Recepción de Materiales"));
                    ucRecepcionEdit.editRecepcionDeMateriales(facturaDeCompraLinea.Empresa, facturaDeCompraLinea.TipoDocumento,
                        facturaDeCompraLinea.CodProveedor, facturaDeCompraLinea.NroFactura, facturaDeCompraLinea.FechaFactura, false, false);
                }
            }
        }

        private void NumeroPedido_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The order is opened from the view model's company and order number, not from a
                // grid row.
                KeyValuePair<String, Boolean> NewScreeanIdAndHasAccessTo = hasAccessToScreen("B120104");

                if (NewScreeanIdAndHasAccessTo.Value)
                {
                    UcPedidoDeCompraEdit ucPedidoDeCompraEdit = new UcPedidoDeCompraEdit();
                    ucPedidoDeCompraEdit.edicionExterna(NewScreeanIdAndHasAccessTo.Key);
                    ContenedorPantallasManager.addPantalla(ucPedidoDeCompraEdit, NewScreeanIdAndHasAccessTo.Key, Translator.Translate("Pedido de Compra"));
                    ucPedidoDeCompraEdit.editPedidoDeCompra(this.vm.CodEmpresa, PedidoDeCompra.TIPO_DOC_PEDIDO, this.vm.NumeroPedido);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Looks up the menu group by the id's first three characters (B06 for B060101), then
        /// searches its children depth-first for an active node tagged with the full id. On a
        /// match, the key is the id with the node's Count plus one appended (Count 2 gives
        /// B0601013) and the value is true. With no match it returns the bare id and false. With no
        /// group it returns the default pair: a null key and false.
        /// </summary>
        private KeyValuePair<String, Boolean> hasAccessToScreen(string screenId)
        {
            KeyValuePair<String, Boolean> NewScreenIdAndHasAccess = new KeyValuePair<String, Boolean>();

            NodoInfoBCtl pantallaCab = null;
            if (UserInfo.Pantallas.TryGetValue(screenId.Substring(0, 3), out pantallaCab))
            {
                NodoInfoBCtl nodoBase = null;
                // The loop body is empty. The iterator assigns nodoBase from child i before
                // advancing i, and the condition stops at the first non-null result, so children
                // are tried until one matches.
                for (int i = 0; i < pantallaCab.Hijos.Count && nodoBase == null; nodoBase = getNodoScreenId(screenId, pantallaCab.Hijos[i]), i++) ;

                if (nodoBase != null)
                {
                    NewScreenIdAndHasAccess = new KeyValuePair<String, Boolean>(screenId + (nodoBase.Count + 1).ToString(), true);
                }
                else
                {
                    NewScreenIdAndHasAccess = new KeyValuePair<String, Boolean>(screenId, false);
                }
            }
            return NewScreenIdAndHasAccess;
        }

        /// <summary>
        /// Returns the node itself when its Tag matches and it is active, without searching its
        /// children. Otherwise it returns the first match among its descendants in child order, or
        /// null.
        /// </summary>
        private NodoInfoBCtl getNodoScreenId(string screenId, NodoInfoBCtl nodoInfoBCtl)
        {
            NodoInfoBCtl node = null;
            if (nodoInfoBCtl.Tag == screenId && nodoInfoBCtl.IsActivo)
            {
                node = nodoInfoBCtl;
            }
            else
            {
                for (int i = 0; i < nodoInfoBCtl.Hijos.Count && node == null; node = getNodoScreenId(screenId, nodoInfoBCtl.Hijos[i]), i++) ;
            }

            return node;
        }

        #endregion

        #region IUserControlManager Members

        /// <summary>
        /// Part of IUserControlManager; nothing in this control sets or reads it.
        /// </summary>
        public String ScreenId { get; set; }
    
        #endregion
    }
}
