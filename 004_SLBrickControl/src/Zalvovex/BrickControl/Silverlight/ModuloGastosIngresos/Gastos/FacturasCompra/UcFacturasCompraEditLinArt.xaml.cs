/*
 * Edits the lines of a purchase invoice in a grid and hands almost all data work to a view model
 * taken from the control's XAML resources. init must run before the grid is usable: it builds the
 * GridManager, wires the grid and view-model events, and loads the grid columns. The parent screen
 * then feeds header data through objectToScreen and the set methods, and reads results back
 * through screenToObject, getFacturaLineas and isValidFacturaDeCompraLin. Picking a cost centre in
 * a line's combo opens a child window; the asignandoCostos flag stays set until that window
 * closes, so a second window cannot open meanwhile. When ExisteVencimientoPago is set, edits to
 * quantities, prices, discounts, VAT codes and articles are cancelled and line deletion is
 * switched off.
 */
using System;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.PedidosDeCompra;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Utils;
using MidpointRounding = Zalvovex.Renrerix.Utils.MidpointRounding;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.FacturasCompra
{
    public partial class UcFacturasCompraEditLinArt : UserControl, IUserControlManager
    {
        /// <summary>
        /// View model from the "ViewModel" resource; every public method forwards to it, and it
        /// owns the grid manager, the invoice lines and the selected line.
        /// </summary>
        public FacturasCompraEditLinArtViewModel vm;
        /// <summary>
        /// Makes UserControl_Loaded run its work only the first time, and stops regionalizar from
        /// styling controls before that.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Set while a cost-centre child window is open or being handled, so a second combo or
        /// button event does not open another window; cleared in ImputacionCosto_Cerrar or in the
        /// branches of asignarCentroDeCosto that open no window.
        /// </summary>
        private bool asignandoCostos;
        /// <summary>
        /// The line whose price was last turned from VAT-included to net in
        /// Grid_CellExitedEditMode; compared by reference so only that same line object reuses the
        /// stored values.
        /// </summary>
        private FacturaDeCompraLinea lineaPrecioSinIVA;
        /// <summary>
        /// Net price that conversion produced; if the line still holds this value, its gross price
        /// can be rebuilt from it.
        /// </summary>
        private decimal precioSinIVA;
        /// <summary>
        /// VAT code used for that conversion, needed to rebuild the gross price when the line's VAT
        /// code is changed again.
        /// </summary>
        private string codIvaPrecioSinIVA;
        /// <summary>
        /// Null until init has created the grid manager.
        /// </summary>
        public GridManager GrdMgrLineas
        {
            get { return vm.GrdMgr; }
        }
        private string TITLE_INFO = Translator.Translate("Información");
        private string MESSAGE_CANTIDAD_PEDIDO = Translator.Translate("La cantidad recibida acumulada excede al total pedido. ¿Confirma el cambio?");
      
        /// <summary>
        /// Reads the view model from XAML resources and passes it this control's Dispatcher and
        /// ScreenId, then loads the VAT types; the grid itself is not set up until init is called.
        /// </summary>
        public UcFacturasCompraEditLinArt()
        {
            InitializeComponent();

            vm = (FacturasCompraEditLinArtViewModel)Resources["ViewModel"];
            vm.init(this.Dispatcher, this.ScreenId);

            vm.actualizaTiposIVA();
            loaded = false;
            asignandoCostos = false;
        }

        /// <summary>
        /// Must run once before objectToScreen; handlers are attached with +=, so a second call
        /// would make every grid and view-model event run twice.
        /// </summary>
        public void init()
        {
            //GRID
            vm.GrdMgr = new GridManager(xamGridLineas);

            vm.GrdMgr.Grid.InitializeRow += new EventHandler<InitializeRowEventArgs>(Grid_InitializeRow);
            vm.GrdMgr.Grid.CellEnteringEditMode += new EventHandler<BeginEditingCellEventArgs>(Grid_CellEnteringEditMode);
            vm.GrdMgr.Grid.CellEnteredEditMode += new EventHandler<EditingCellEventArgs>(Grid_CellEnteredEditMode);
            vm.GrdMgr.Grid.CellExitedEditMode += new EventHandler<CellExitedEditingEventArgs>(Grid_CellExitedEditMode);
            vm.GrdMgr.Grid.CellClicked += new EventHandler<CellClickedEventArgs>(Grid_CellClicked);
            vm.GrdMgr.CellComboButton_Click += new EventHandler<GridManager.CellEventArgs>(GrdMgr_CellComboButton_Click);
            vm.GrdMgr.CellComboBoxSelectionChanged += new GridManager.CellComboBoxSelectionChangedEventHandler(GrdMgr_CellComboBoxSelectionChanged);

            vm.OnInvalidImputacionDeCosto += new EventHandler(ViewModel_OnInvalidImputacionDeCosto);
            vm.OnCallbackException += new EventHandler(ViewModel_OnException);
            vm.OnAsignacionAnticipo += new EventHandler(ViewModel_OnAsignacionAnticipo);

            vm.initGridLineas();
        }

        /// <summary>
        /// The loaded flag makes styling happen only on the first Loaded event, even if the control
        /// is removed and added to the tree again.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded) return;
                loaded = true;
                regionalizar();
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        /// <summary>
        /// Summary rows and rows with no data are skipped, so the cost-centre and order-link images
        /// are set only on real invoice lines.
        /// </summary>
        private void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                if (e.Row.Data != null && !(e.Row is Infragistics.Controls.Grids.Primitives.SummaryRow))
                {
                    vm.setImgCentroDeCosto(e.Row.Data as FacturaDeCompraLinea);
                    vm.setImgRelacionConPedido(e.Row.Data as FacturaDeCompraLinea);
                }
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }
    
        /// <summary>
        /// The button next to the cost-centre combo reopens the window for the line's current type;
        /// passing false means an advance ("AN") window opens even when another advance line
        /// exists.
        /// </summary>
        private void GrdMgr_CellComboButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (vm.LineaSeleccionada != null)
                {
                    asignarCentroDeCosto(vm.LineaSeleccionada.CentroCosto, false);
                }
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        /// <summary>
        /// Runs only when an item was both added and removed, so a combo getting its first value
        /// does not open a window. Keys are the cost-centre codes; the removed one is kept in
        /// PrevCentroCosto so a refused advance can be put back.
        /// </summary>
        private void GrdMgr_CellComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (e.AddedItems.Count > 0 && vm.LineaSeleccionada != null && e.RemovedItems.Count > 0)
                {
                    vm.PrevCentroCosto = ((KeyValuePair<object, object>)e.RemovedItems[0]).Key.ToString();
                    asignarCentroDeCosto(((KeyValuePair<object, object>)e.AddedItems[0]).Key.ToString(), true);
                }
            }
            catch(Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        /// <summary>
        /// Opens the assignment window for the chosen code: "OB" project, "GP" staff, "AN" supplier
        /// advance; a blank code clears the assignment and other codes do nothing. Each window's
        /// Aceptar sends the result to the view model and its Closed runs ImputacionCosto_Cerrar,
        /// which clears the busy flag.
        /// </summary>
        private void asignarCentroDeCosto(string tipoCentroCosto, bool isComboBoxSelectionChanged)
        {
            // The check and the set happen together, so if the flag is already set the call
            // returns at once and no second window opens.
            lock (this)
            {
                if (asignandoCostos) return;
                asignandoCostos = true;
            }

            switch (tipoCentroCosto)
            {
                case "OB":
                    UcImputacionObraCodeDes ucImpObraCodeDes = new UcImputacionObraCodeDes();
                    ucImpObraCodeDes.Aceptar += new EventHandler(ImputacionCosto_Aceptar);
                    ucImpObraCodeDes.setImpAlmacenVisible();
                    ZalvovexChildWindow impObraCodeDesChildWin = new ZalvovexChildWindow(Translator.Translate("Asignación de proyecto"), ucImpObraCodeDes);
                    impObraCodeDesChildWin.Closed += new EventHandler(ImputacionCosto_Cerrar);
                    impObraCodeDesChildWin.Show();
                    break;
                case "GP":
                    UcImputacionGastoPersonal ucImpGastoPersonal = new UcImputacionGastoPersonal();
                    ucImpGastoPersonal.Aceptar += new EventHandler(ImputacionCosto_Aceptar);
                    ZalvovexChildWindow impGastoPersonalChildWin = new ZalvovexChildWindow(Translator.Translate("Asignación de Personal"), ucImpGastoPersonal);
                    impGastoPersonalChildWin.Closed += new EventHandler(ImputacionCosto_Cerrar); 
                    impGastoPersonalChildWin.Show();
                    break;
                case "AN":
                    // A combo change to "AN" is refused if the invoice already has an advance
                    // line; reopening from the button skips that check.
                    if (!isComboBoxSelectionChanged || !vm.existsLineaConAnticipo())
                    {
                        UcImputacionAnticipo ucImpAnticipo = new UcImputacionAnticipo(vm.LineaSeleccionada);
                        ucImpAnticipo.Aceptar += new EventHandler(ImputacionCosto_Aceptar);
                        ZalvovexChildWindow impAnticipoChildWin = new ZalvovexChildWindow(Translator.Translate("Anticipo a Proveedor"), ucImpAnticipo);
                        impAnticipoChildWin.Closed += new EventHandler(ImputacionCosto_Cerrar);
                        impAnticipoChildWin.Show();
                    }
                    else
                    {
                        // No window opens on this path, so the previous code is restored and the
                        // flag cleared here.
                        vm.LineaSeleccionada.CentroCosto = vm.PrevCentroCosto;
                        asignandoCostos = false;
                        new ChWinZalvovexMessageBox("Información", "Ya existe una línea de factura de tipo Anticipo.", InformMessageType.Information).Show();
                    }
                    break;
                case " ":
                    // A blank code clears the line's assignment only when it came from the combo;
                    // the button on a blank line changes nothing.
                    if (isComboBoxSelectionChanged)
                    {
                        vm.asignarCentroDeCosto(new ResultadoImputacion() { CentroCosto = " " });
                    }
                    asignandoCostos = false;
                    break;
                default:
                    asignandoCostos = false;
                    break;
            }
        }

        /// <summary>
        /// The sender is the result object sent by the assignment control; the view model checks
        /// it, and if it is invalid it raises OnInvalidImputacionDeCosto.
        /// </summary>
        private void ImputacionCosto_Aceptar(object sender, EventArgs e)
        {
            try
            {
                vm.verificarCentroDeCosto(sender as ResultadoImputacion);
            }
            catch(Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        /// <summary>
        /// Runs when any assignment window closes. If it was cancelled, the combo is set back to
        /// match the data the line already has, then focus goes back to the cell and the busy flag
        /// is cleared.
        /// </summary>
        private void ImputacionCosto_Cerrar(object sender, EventArgs e)
        {
            try
            {
                // The active cell's content is expected to be a Grid holding the combo first and,
                // on existing rows, a button second.
                CellControl cellCnt = xamGridLineas.ActiveCell.Control as CellControl;
                ComboBox cboInferior = ((cellCnt.Content as Grid).Children[0]) as ComboBox;
                ZalvovexChildWindow childWin = sender as ZalvovexChildWindow;

                if (childWin != null && childWin.DialogResult == false && vm.LineaSeleccionada != null)
                {
                    // The selection handler is taken off while SelectedIndex changes, or the
                    // restore would reopen an assignment window. Removing a new delegate works
                    // because delegates compare equal by target and method.
                    vm.GrdMgr.CellComboBoxSelectionChanged -= new GridManager.CellComboBoxSelectionChangedEventHandler(GrdMgr_CellComboBoxSelectionChanged);
                    // Priority: nothing assigned gives blank (index 2); then staff (1); then an
                    // advance with type and code (3); then a project or warehouse (0). For
                    // example, a line with GPTrabajador 5 and a project set shows "GP".
                    if (vm.LineaSeleccionada.GPTrabajador < 1 && String.IsNullOrWhiteSpace(vm.LineaSeleccionada.Obra) && String.IsNullOrWhiteSpace(vm.LineaSeleccionada.Almacen) && String.IsNullOrWhiteSpace(vm.LineaSeleccionada.AnticipoTipo) && String.IsNullOrWhiteSpace(vm.LineaSeleccionada.AnticipoCodigo))
                    {
                        cboInferior.SelectedIndex = 2;
                        vm.LineaSeleccionada.CentroCosto = " ";
                    }
                    else if(vm.LineaSeleccionada.GPTrabajador > 0)
                    {
                        cboInferior.SelectedIndex = 1;
                        vm.LineaSeleccionada.CentroCosto = "GP";
                    }
                    else if(!String.IsNullOrWhiteSpace(vm.LineaSeleccionada.AnticipoTipo) && !String.IsNullOrWhiteSpace(vm.LineaSeleccionada.AnticipoCodigo))
                    {
                        cboInferior.SelectedIndex = 3;
                        vm.LineaSeleccionada.CentroCosto = "AN";
                    }
                    else if(!String.IsNullOrWhiteSpace(vm.LineaSeleccionada.Obra) || !String.IsNullOrWhiteSpace(vm.LineaSeleccionada.Almacen))
                    {
                        cboInferior.SelectedIndex = 0;
                        vm.LineaSeleccionada.CentroCosto = "OB";
                    }
                    vm.LineaSeleccionada.PersistenceState = PersistenceStateEnum.Modified;
                    vm.GrdMgr.CellComboBoxSelectionChanged += new GridManager.CellComboBoxSelectionChangedEventHandler(GrdMgr_CellComboBoxSelectionChanged);
                }

                // The add-new row has no button, so focus goes to the combo there and to the
                // button on other rows.
                if (vm.GrdMgr.Grid.ActiveCell.Row is Infragistics.Controls.Grids.Primitives.AddNewRow)
                {
                    cboInferior.Focus();
                }
                else
                {
                    Button btnInferior = ((cellCnt.Content as Grid).Children[1]) as Button;
                    if (btnInferior != null)
                    {
                        btnInferior.Focus();
                    }
                }                
                asignandoCostos = false;
            }
            catch (Exception ex)
            {
                // Errors go to the view model's InformException rather than to a message box, as
                // in the other grid callbacks.
                vm.InformException = ex;
            }
        }
      
        /// <summary>
        /// The view model passes the validation exception as sender. The assignment is cleared with
        /// an empty result while the flag is set and the combo handler is detached, so clearing
        /// opens no window; the message is then shown and focus comes back when it closes.
        /// </summary>
        private void ViewModel_OnInvalidImputacionDeCosto(object sender, EventArgs e)
        {
            try
            {
                if (sender is Exception)
                {
                    asignandoCostos = true;
                    vm.GrdMgr.CellComboBoxSelectionChanged -= new GridManager.CellComboBoxSelectionChangedEventHandler(GrdMgr_CellComboBoxSelectionChanged);
                    vm.asignarCentroDeCosto(new ResultadoImputacion());
                    vm.GrdMgr.CellComboBoxSelectionChanged += new GridManager.CellComboBoxSelectionChangedEventHandler(GrdMgr_CellComboBoxSelectionChanged);
                    asignandoCostos = false;

                    UcZalvovexMessageBox messageBoxInvalidCC = new UcZalvovexMessageBox();
                    messageBoxInvalidCC.OnClosedEvent += new UcZalvovexMessageBox.OnClosed(messageBoxInvalidCC_OnClosedEvent);
                    messageBoxInvalidCC.showChildWindow((sender as Exception).Message);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Gives focus back to the active cost-centre cell after the invalid-assignment message,
        /// using the same combo or button rule as ImputacionCosto_Cerrar.
        /// </summary>
        private void messageBoxInvalidCC_OnClosedEvent(MessageBoxResult result)
        {
            try
            {
                CellControl cellCnt = xamGridLineas.ActiveCell.Control as CellControl;
                ComboBox cboInferior = ((cellCnt.Content as Grid).Children[0]) as ComboBox;
                if (vm.GrdMgr.Grid.ActiveCell.Row is Infragistics.Controls.Grids.Primitives.AddNewRow)
                {
                    cboInferior.Focus();
                }
                else
                {
                    Button btnInferior = ((cellCnt.Content as Grid).Children[1]) as Button;
                    if (btnInferior != null)
                    {
                        btnInferior.Focus();
                    }
                }                
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// After the view model checks every line's cost centre, each row selector is refreshed so
        /// its state shows the new validation results.
        /// </summary>
        public void validarCentrosDeCostos(EmpresaBCtl empresaBCtl)
        {
            vm.validarCentrosDeCostos(empresaBCtl);
            foreach (Infragistics.Controls.Grids.Row row in xamGridLineas.Rows)
            {
                vm.GrdMgr.setRowSelector(row);
            }
        }

        /// <summary>
        /// Passes the view model's advance event to this control's own subscribers with null sender
        /// and arguments.
        /// </summary>
        private void ViewModel_OnAsignacionAnticipo(object sender, EventArgs e)
        {
            if (OnAsignacionAnticipo != null)
                OnAsignacionAnticipo(null, null);
        }

        public void setValoresPorDefecto(FacturaDeCompraLinea facturaDeCompraLinea, string codEmpresa, string monedaEmpresa, int codProveedor, string codIvaProveedor, string nroFactura, DateTime fechaFactura, string monedaOrigen)
        {
            vm.setValoresPorDefecto(facturaDeCompraLinea, codEmpresa, monedaEmpresa, codProveedor, codIvaProveedor, nroFactura, fechaFactura, monedaOrigen);
        }

        public void actualizarValoresClaveEnLineas(EmpresaBCtl empresaBCtl, ProveedorBCtl proveedorBCtl, string nroFactura, DateTime fechaFactura)
        {
            vm.actualizarValoresClaveEnLineas(empresaBCtl, proveedorBCtl, nroFactura, fechaFactura);
        }

        /// <summary>
        /// Works out a line's taxable base when its article, units, price or discount edit ends,
        /// and turns a VAT-included price into a net price when its VAT code edit ends. Only New or
        /// Modified lines are changed.
        /// </summary>
        private void Grid_CellExitedEditMode(object sender, CellExitedEditingEventArgs e)
        {
            try
            {
                if ((e.Cell.Column.Key == "IdArticulo") || (e.Cell.Column.Key == "Unidades") || (e.Cell.Column.Key == "PrecioMonedaOrigen") || (e.Cell.Column.Key == "Descuento"))
                {
                    FacturaDeCompraLinea linea = e.Cell.Row.Data as FacturaDeCompraLinea;
                    if (linea != null)
                    {
                        if (linea.PersistenceState == PersistenceStateEnum.New || linea.PersistenceState == PersistenceStateEnum.Modified)
                        {
                            // Discounts above 100 are capped at 100, so the base cannot go below
                            // zero; for example 120 becomes 100 and the base becomes 0.
                            if (linea.Descuento > 100)
                            {
                                linea.Descuento = 100;
                            }
                            // Base = units × price × (1 − discount/100), rounded to 2 places with
                            // halves away from zero; for example 3 × 10 with 15 gives 25.5, stored
                            // as 25.50.
                            linea.BaseImpOrigen = MathExt.Round(linea.Unidades * linea.PrecioMonedaOrigen * (1 - (linea.Descuento / 100)), 2, MidpointRounding.AwayFromZero);
                        }
                    }
                }
                if(e.Cell.Column.Key == "CodIva")
                {
                    FacturaDeCompraLinea linea = e.Cell.Row.Data as FacturaDeCompraLinea;
                    EmpresaBCtl empresaBCtl = vm.devolverEmpresa();
                    // Only for companies whose purchase prices include VAT and where VAT in
                    // purchases is not a cost: the typed price is then taken as gross and divided
                    // down to net.
                    if (empresaBCtl != null && empresaBCtl.PreciosCompraConIVAIncluido && !empresaBCtl.IVAEnComprasEsCoste && linea != null)
                    {
                        if (linea.PersistenceState == PersistenceStateEnum.New || linea.PersistenceState == PersistenceStateEnum.Modified)
                        {
                            if (linea.PrecioMonedaOrigen != decimal.Zero && !String.IsNullOrWhiteSpace(linea.CodIva))
                            {
                                // Skips the conversion when neither price nor VAT code changed
                                // since the edit began (values saved in
                                // Grid_CellEnteringEditMode), so leaving the cell unchanged does
                                // not divide the price again.
                                if (vm.PrecioOrigenAnterior != linea.PrecioMonedaOrigen || vm.TipoIVAAnterior != linea.CodIva)
                                {
                                    decimal precioConIVA = linea.PrecioMonedaOrigen;
                                    // If this same line still holds the net price made by the last
                                    // conversion, that price is first grossed up with the old
                                    // rate, so a later VAT change starts from the gross price.
                                    if (ReferenceEquals(lineaPrecioSinIVA, linea) && precioSinIVA == linea.PrecioMonedaOrigen && !String.IsNullOrWhiteSpace(codIvaPrecioSinIVA))
                                    {
                                        precioConIVA = linea.PrecioMonedaOrigen * ((vm.devolverTipoIVA(codIvaPrecioSinIVA) / 100) + 1);
                                    }
                                    // Net = gross / (1 + rate/100), rounded to 6 places. For
                                    // example 121 at rate 21 gives 100; changing the code to rate
                                    // 10 rebuilds 121 from 100 and gives 110.
                                    linea.PrecioMonedaOrigen = MathExt.Round(precioConIVA / ((vm.devolverTipoIVA(linea.CodIva) / 100) + 1), 6, MidpointRounding.AwayFromZero);
                                    linea.BaseImpOrigen = MathExt.Round(linea.Unidades * linea.PrecioMonedaOrigen * (1 - (linea.Descuento / 100)), 2, MidpointRounding.AwayFromZero);
                                    // The new price and code become the "previous" values, so a
                                    // later exit with nothing changed does not convert again.
                                    vm.PrecioOrigenAnterior = linea.PrecioMonedaOrigen;
                                    vm.TipoIVAAnterior = linea.CodIva;
                                    lineaPrecioSinIVA = linea;
                                    precioSinIVA = linea.PrecioMonedaOrigen;
                                    codIvaPrecioSinIVA = linea.CodIva;
                                }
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

        public bool ExisteVencimientoPago
        {
            get { return vm.ExisteVencimientoPago; }
        }

        /// <summary>
        /// Line deletion is allowed only while there is no payment due date. The Opening handler is
        /// attached each time this runs and removes itself on first use, so it applies to a single
        /// menu opening.
        /// </summary>
        private void enableDeleteLines()
        {
            vm.GrdMgr.AllowDelete = !vm.ExisteVencimientoPago;
            if (vm.GrdMgr.ContextMenu != null)
            {
                vm.GrdMgr.ContextMenu.Opening += new EventHandler<Infragistics.Controls.Menus.OpeningEventArgs>(GrdMgrContextMenu_Opening);
            }
        }

        /// <summary>
        /// Sets the second context-menu item's enabled state from ExisteVencimientoPago; the code
        /// assumes the menu has at least two items.
        /// </summary>
        private void GrdMgrContextMenu_Opening(object sender, Infragistics.Controls.Menus.OpeningEventArgs e)
        {
            try
            {
                vm.GrdMgr.ContextMenu.Opening -= new EventHandler<Infragistics.Controls.Menus.OpeningEventArgs>(GrdMgrContextMenu_Opening);
                e.Cancel = true;
                (vm.GrdMgr.ContextMenu.Items[1] as Infragistics.Controls.Menus.XamMenuItem).IsEnabled = !vm.ExisteVencimientoPago;
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        /// <summary>
        /// Saves price, VAT code and article before an edit begins so the exit handlers can tell
        /// whether anything really changed. These columns are locked by a payment due date; the
        /// article is also locked on lines linked to a purchase order.
        /// </summary>
        private void Grid_CellEnteringEditMode(object sender, BeginEditingCellEventArgs e)
        {
            try
            {
                if ((e.Cell.Column.Key == "Unidades") || (e.Cell.Column.Key == "PrecioMonedaOrigen") || (e.Cell.Column.Key == "Descuento") || (e.Cell.Column.Key == "CodIva"))
                {
                    e.Cancel = vm.ExisteVencimientoPago;
                    FacturaDeCompraLinea linea = e.Cell.Row.Data as FacturaDeCompraLinea;
                    if (linea != null)
                    {
                        vm.PrecioOrigenAnterior = linea.PrecioMonedaOrigen;
                        vm.TipoIVAAnterior = linea.CodIva;
                        vm.IdArticuloAnterior = linea.IdArticulo;
                    }
                    return;
                }
                if (e.Cell.Column.Key == "IdArticulo")
                {
                    e.Cancel = vm.ExisteVencimientoPago || vm.LineaSeleccionada.isRelacionadaConPedido();
                }
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        /// <summary>
        /// Sizes the pending-orders window from the ActualWidth and ActualHeight of an ancestor
        /// found by a fixed chain of Parent links, minus 10 and 30; if the visual tree is shaped
        /// differently the chain ends in null and the error shows in a message box.
        /// </summary>
        private void RecibirPCompra_Click(object sender, RoutedEventArgs e)
        {
            try 
            {
                if (vm.EnableRecibirPedido)
                {
                    double ancho = ((((((((((((this.Parent as FrameworkElement).Parent as FrameworkElement).Parent as FrameworkElement).Parent as FrameworkElement).Parent as FrameworkElement).Parent as FrameworkElement).Parent as FrameworkElement).Parent as FrameworkElement).Parent as FrameworkElement).Parent as FrameworkElement).Parent as FrameworkElement).ActualWidth) - 10;
                    double alto = ((((((((((((this.Parent as FrameworkElement).Parent as FrameworkElement).Parent as FrameworkElement).Parent as FrameworkElement).Parent as FrameworkElement).Parent as FrameworkElement).Parent as FrameworkElement).Parent as FrameworkElement).Parent as FrameworkElement).Parent as FrameworkElement).Parent as FrameworkElement).ActualHeight) - 30;
                    UcPCompraPendientes ucPCompraPendientes = new UcPCompraPendientes(vm.Empresa.CodEmpresa, vm.Proveedor.Codigo, vm.CodMoneda, ancho, alto);
                    ucPCompraPendientes.OnAceptar += new EventHandler<PCompraPendientesAceptarArgs>(ucPCompraPendientes_OnAceptar);
                    ZalvovexChildWindow ucPCompraPendientesWin = new ZalvovexChildWindow(Translator.Translate("Selección de líneas de Pedidos de Compra con cantidades pendientes de recibir"), ucPCompraPendientes)
                    {
                        HorizontalAlignment = HorizontalAlignment.Right,
                        VerticalAlignment = VerticalAlignment.Center
                    };
                    ucPCompraPendientesWin.Show();
                }
            }
            catch(Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        /// <summary>
        /// The view model builds lines from the chosen order lines; row selectors are refreshed for
        /// the new rows, and subscribers get true as sender to mark that orders were added.
        /// </summary>
        private void ucPCompraPendientes_OnAceptar(object sender, PCompraPendientesAceptarArgs e)
        {
            try
            {
                //GENERAR LAS LÍNEAS DE FACTURA CON CANTIDADES PENDIENTES Y LIGADAS CON LÍNEA DE PEDIDO
                vm.agregarLineasPedidos(e.PCompraPendientesSel);
                foreach (Infragistics.Controls.Grids.Row row in xamGridLineas.Rows)
                {
                    vm.GrdMgr.setRowSelector(row);
                }
                if (OnPedidosRelacionados != null)
                    OnPedidosRelacionados(true, null);
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        /// <summary>
        /// For the article column, a handler added to the code/description editor loads the chosen
        /// article's data, but only when it differs from the last article seen. For units on a line
        /// linked to an order, the value at edit start is kept and checked when the editor loses
        /// focus.
        /// </summary>
        private void Grid_CellEnteredEditMode(object sender, EditingCellEventArgs e)
        {
            try
            {
                if (e.Cell.Column.Key == "IdArticulo") //Artículo de la línea de factura
                {
                    UcCodeDescription ucCodeDescriptionAlmArticulo = e.Editor as UcCodeDescription;
                    if (ucCodeDescriptionAlmArticulo != null)
                    {
                        // A new handler is added each time this cell enters edit mode; the
                        // IdArticuloAnterior check keeps a repeated selection from reloading the
                        // article data.
                        ucCodeDescriptionAlmArticulo.OnSelect += (sender2, e2) =>
                        {
                            AlmArticulo almArticulo = ucCodeDescriptionAlmArticulo.SelectedObject as AlmArticulo;
                            if (almArticulo != null && almArticulo.IdArticulo != vm.IdArticuloAnterior)
                            {
                                vm.IdArticuloAnterior = almArticulo.IdArticulo;
                                vm.setDatosArticulo(almArticulo);
                            }
                        };
                    }
                }
                else if (e.Cell.Column.Key == "Unidades" && vm.LineaSeleccionada != null && vm.LineaSeleccionada.isRelacionadaConPedido()) //Línea de factura relacionada con Pedido
                {
                    FacturaDeCompraLinea facturaDeCompraLinea = vm.LineaSeleccionada;
                    facturaDeCompraLinea.UnidadesPedido_Original = facturaDeCompraLinea.Unidades;

                    if (e.Editor is Infragistics.Controls.Editors.XamNumericInput)
                    {
                        (e.Editor as Infragistics.Controls.Editors.XamNumericInput).LostFocus += new RoutedEventHandler((numSender, numArgs) =>
                            {
                                // Only a real change in units asks the view model to check the
                                // received amount against the order; if it is over, the view model
                                // raises OnSobrepasoUniPedidas.
                                if (facturaDeCompraLinea.UnidadesPedido_Original != facturaDeCompraLinea.Unidades)
                                {
                                    lock(this)
                                    {
                                        // The overrun handler is added just before the check and
                                        // removes itself when it runs, so each check gets at most
                                        // one prompt.
                                        vm.OnSobrepasoUniPedidas += new EventHandler(ViewModel_OnSobrepasoUniPedidas);
                                        vm.verificarCambioUniRecibidas(facturaDeCompraLinea);
                                    }          
                                }
                            });
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// The sender is the line whose received units exceed the order. A Yes/No prompt opens with
        /// the second button focused; any answer but Yes puts back the units saved when the edit
        /// began.
        /// </summary>
        private void ViewModel_OnSobrepasoUniPedidas(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    vm.OnSobrepasoUniPedidas -= new EventHandler(ViewModel_OnSobrepasoUniPedidas);
                    FacturaDeCompraLinea facturaDeCompraLinea = sender as FacturaDeCompraLinea;
                    if (facturaDeCompraLinea == null) return;

                    ChWinZalvovexMessageBox chWinMessage = new ChWinZalvovexMessageBox(TITLE_INFO, MESSAGE_CANTIDAD_PEDIDO, InformMessageType.Information, InformMessageButton.YesNo, ChWinZalvovexMessageBox.FocusButton.Button2);
                    chWinMessage.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate((result) =>
                        {
                            if (result != MessageBoxResult.Yes)
                            {
                                facturaDeCompraLinea.Unidades = facturaDeCompraLinea.UnidadesPedido_Original;
                            }
                        });
                    chWinMessage.Show();
                }
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        /// <summary>
        /// The view model passes an exception as sender when a callback fails; other senders are
        /// ignored.
        /// </summary>
        private void ViewModel_OnException(object sender, EventArgs e)
        {
            if (sender is Exception)
            {
                new UcZalvovexMessageBox().showChildWindow((sender as Exception).Message);
            }
        }

        /// <summary>
        /// Reacts only when the order-link image's hyperlink is under the pointer, so clicks
        /// elsewhere in that cell do nothing.
        /// </summary>
        private void Grid_CellClicked(object sender, CellClickedEventArgs e)
        {
            try
            {
                if (e.Cell.Column.Key == "ImgRelacionConPedido" && (e.Cell.Control.Content as HyperlinkButton).IsMouseOver)
                {
                    if (vm.LineaSeleccionada != null && vm.LineaSeleccionada.isRelacionadaConPedido())
                    {
                        UcEstadoPCompraLinea ucEstadoPCompraLinea = new UcEstadoPCompraLinea(vm.LineaSeleccionada.PCompraEmp, vm.LineaSeleccionada.PCompraTipo, vm.LineaSeleccionada.PCompraId, vm.LineaSeleccionada.PCompraLinea, vm.LineaSeleccionada.IdArticulo, vm.LineaSeleccionada.UmCod, true);
                        ZalvovexChildWindow ucEstadoPCompraLineaWin = new ZalvovexChildWindow(Translator.Translate("Consulta estado de línea de Pedido de Compra"), ucEstadoPCompraLinea);
                        ucEstadoPCompraLineaWin.Closed += (winSender, winArgs) =>
                        {
                            BusinessContainer<FacturaDeCompraLinea> facturaCompraLineas = ucEstadoPCompraLinea.FactLineas;
                            // When the status window closes, a saved line no longer found among
                            // its invoice lines is unlinked from the order; new lines are never
                            // unlinked here. Subscribers then get false as sender.
                            if (vm.LineaSeleccionada.PersistenceState != PersistenceStateEnum.New && facturaCompraLineas.FirstOrDefault((lin) => lin.Equals(vm.LineaSeleccionada)) == null)
                            {
                                vm.LineaSeleccionada.desasociarPedido(false);
                            }

                            if (OnPedidosRelacionados != null)
                                OnPedidosRelacionados(false, null);
                        };
                        ucEstadoPCompraLineaWin.Show();
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Marks the invoice as confirmed in the view model and then reapplies the delete
        /// permission from ExisteVencimientoPago.
        /// </summary>
        public void setFacturaConfirmada()
        {
            vm.setFacturaConfirmada();
            enableDeleteLines();
        }

        /// <summary>
        /// False before init, since there is no grid manager yet to report changes.
        /// </summary>
        public bool existenCambiosEnLineas()
        {
            return vm.GrdMgr != null && vm.GrdMgr.HasDataChanged;
        }

        public BusinessContainer<FacturaDeCompraLinea> getFacturaLineas()
        {
            return vm.FacturaLineas;
        }

        public bool isValidFacturaDeCompraLin(out string error)
        {
            return vm.isValidFacturaDeCompraLin(out error);
        }

        /// <summary>
        /// Only stores the flag; it acts on the next edit attempt and, for deletion, at the next
        /// objectToScreen or setFacturaConfirmada.
        /// </summary>
        public void habilitarEdicion(bool existeVencimientoPago)
        {
            vm.ExisteVencimientoPago = existeVencimientoPago;
        }

        public void setTipoCambio(decimal tipoCambio)
        {
            vm.setTipoCambio(tipoCambio);
        }

        public void setMonedaInfo(string codMoneda)
        {
            vm.CodMoneda = codMoneda;
        }

        public void setEmpresa(EmpresaBCtl empresa)
        {
            vm.Empresa = empresa;
        }

        public void setProveedor(ProveedorBCtl proveedor)
        {
            vm.Proveedor = proveedor;
        }

        public bool existsLineasConPedidos()
        {
            return vm.existsLineasConPedidos();
        }

        /// <summary>
        /// Header values go to the view model first, because loading lines may use them. Lines load
        /// and the delete rule applies only if init has created the grid manager; before that only
        /// the header values are kept.
        /// </summary>
        public void objectToScreen(FacturaDeCompra facturaDeCompra) 
        {
            vm.NroFactura = facturaDeCompra.NroFactura;
            vm.Empresa = facturaDeCompra.EmpresaFacCompra;
            vm.Proveedor = facturaDeCompra.ProveedorFacCompra;
            vm.CodMoneda = facturaDeCompra.MonedaOrigen;
            vm.setTipoCambio(facturaDeCompra.TipoCambio);
            if (vm.GrdMgr != null)
            {
                vm.objectToScreen(facturaDeCompra);
                enableDeleteLines();
            }
        }

        public void screenToObject(ref FacturaDeCompra facturaDeCompra)
        {
            vm.screenToObject(ref facturaDeCompra);
        }

        public event EventHandler OnPedidosRelacionados;

        public event EventHandler OnAsignacionAnticipo;

        #region Métodos privados

        /// <summary>
        /// Depth-first search for the first descendant whose runtime type is exactly the given type
        /// (subclasses do not match); returns null when none is found or the element has no
        /// children.
        /// </summary>
        private object getControl(DependencyObject dependencyObject, Type type)
        {
            object control = null;
            for (Int32 i = 0; i < VisualTreeHelper.GetChildrenCount(dependencyObject); ++i)
            {
                if (VisualTreeHelper.GetChild(dependencyObject, i).GetType() != type)
                    control = getControl(VisualTreeHelper.GetChild(dependencyObject, i), type);
                else
                    control = VisualTreeHelper.GetChild(dependencyObject, i);
                if (control != null)
                    break;
            }
            return control;
        }

        #endregion

        #region IUserControlManager

        /// <summary>
        /// Nothing is released; always reports success to the control manager.
        /// </summary>
        public bool Dispose()
        {  
            return true;
        }

        public String getName()
        {
            return Name;
        }

        #endregion

        #region IPestanyaRegionalizable

        /// <summary>
        /// Regionaliza los controles de la pestaña
        /// </summary>
        public void setFocus()
        {
            buttonRecibirPedidos.Focus();
        }

        /// <summary>
        /// Styles the control's content only after the first Loaded event; earlier calls do
        /// nothing, and UserControl_Loaded calls it itself once loaded.
        /// </summary>
        public void regionalizar()
        {
            if (loaded)
            {
                Estilizar.recorrerControles(Content);
            }
        }

        /// <summary>
        /// Id de pantalla de la configuración de columnas del grid
        /// </summary>
        public string ScreenId { get; set; }

        #endregion

    }
}
