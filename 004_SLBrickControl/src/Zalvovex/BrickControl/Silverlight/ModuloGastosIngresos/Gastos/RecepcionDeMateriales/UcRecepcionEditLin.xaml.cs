/*
 * Provides the line-editing grid of a material receipt, where each row is a FacturaDeCompraLinea
 * and nearly all data work is delegated to the RecepcionEditLinViewModel taken from the control's
 * resources. The constructor only obtains and prepares the view model, and init() must run after
 * it to wrap xamGridLineas in a GridManager, attach the grid and view-model handlers and build the
 * grid lines; objectToScreen loads lines only once that GridManager exists. Grid edit events
 * record the price, IVA code and article at edit start, recompute the taxable base, convert
 * VAT-inclusive prices to net, and lock cells when the receipt is invoiced and editing is not
 * allowed. Cost-centre assignment opens child windows under the asignandoCostos flag, which the
 * close, cancel and error paths clear again. Other child windows add lines from pending purchase
 * orders or from entry/exit movements and then raise OnPedidosRelacionados.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.PedidosDeCompra;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Core.Terceros;
using Utility;
using Infragistics.Controls.Editors;
using Infragistics.Controls.Menus;
using Infragistics.Collections;
using Infragistics.Controls.Menus.Primitives;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.RecepcionDeMateriales
{
    public partial class UcRecepcionEditLin : UserControl, IUserControlManager
    {
        #region Variables
        /// <summary>
        /// View model read from the XAML resource "ViewModel" in the constructor; every public
        /// method of this control forwards to it, and its GrdMgr stays null until init() runs.
        /// </summary>
        public RecepcionEditLinViewModel vm;

        // Indica si el control ya ha sido cargado.
        bool loaded;

        // Indica si se está en proceso de asignar el centro de costes a una línea.
        bool asignandoCostos;

        // Última línea cuyo precio se pasó a sin IVA, ese precio y el IVA con el que se pasó.
        FacturaDeCompraLinea lineaPrecioSinIVA;
        decimal precioSinIVA;
        string codIvaPrecioSinIVA;
        #endregion


        #region Ctor & Init
        public UcRecepcionEditLin()
        {
            InitializeComponent();
            // The resource exists only after InitializeComponent has parsed the XAML, so this cast
            // must follow that call.
            vm = (RecepcionEditLinViewModel)this.Resources["ViewModel"];

            // The view model receives the UI dispatcher here, together with whatever ScreenId
            // holds at construction time.
            vm.init(this.Dispatcher, ScreenId);
            vm.actualizaTiposIVA();
            loaded = false;

            asignandoCostos = false;
        }

        /// <summary>
        /// Second initialisation step, separate from the constructor: it creates the GridManager
        /// and subscribes the grid and view-model handlers. Until it runs, GrdMgrLineas is null,
        /// existenCambiosEnLineas returns false and objectToScreen loads no lines.
        /// </summary>
        public void init()
        {
            vm.GrdMgr = new GridManager(xamGridLineas);
            vm.GrdMgr.Grid.InitializeRow += Grid_InitializeRow;
            vm.GrdMgr.Grid.CellEnteringEditMode += Grid_CellEnteringEditMode; //Para bloquear columnas en caso de venir de una recepcion
            vm.GrdMgr.Grid.CellEnteredEditMode += Grid_CellEnteredEditMode; //Detecta cuándo se selecciona el artículo del combobox
            vm.GrdMgr.Grid.CellExitedEditMode += Grid_CellExitedEditMode; //para cargar los centros de costes
            vm.GrdMgr.Grid.CellClicked += Grid_CellClicked;  // Reaccionar al clic en la celda que descrimina la relación con un pedido de compra existente
            vm.GrdMgr.CellComboButton_Click += GrdMgr_CellComboButton_Click;
            vm.GrdMgr.CellComboBoxSelectionChanged += GrdMgr_CellComboBoxSelectionChanged;
            vm.OnInvalidImputacionDeCosto += ViewModel_OnInvalidImputacionDeCosto;
            vm.OnCallbackException += ViewModel_OnException;

            // Runs after every handler has been attached.
            vm.initGridLineas();
        }
        #endregion

        #region Métodos - Handler

        /// <summary>
        /// Loaded can fire more than once for the same control, so the flag makes the styling pass
        /// run only the first time. Exceptions are shown in an error box and are not rethrown.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded) return;
                // The flag is set before regionalizar because that method does nothing while
                // loaded is false.
                loaded = true;

                this.regionalizar();
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok).Show();
            }
        }

        /// <summary>
        /// For every data row, except summary rows, asks the view model to set the cost-centre
        /// image and the purchase-order link image of that line.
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
        /// The combo button reopens the assignment dialog for the line's current cost centre. It
        /// passes false, so when the current code is blank this path only releases the flag and
        /// does not clear the assignment.
        /// </summary>
        private void GrdMgr_CellComboButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (vm.LineaSeleccionada != null)
                {
                    this.asignarCentroDeCosto(vm.LineaSeleccionada.CentroCosto, false);
                }
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        /// <summary>
        /// Acts only when the selection has both an added and a removed item, so a selection with
        /// no previous value is ignored. The added item is a KeyValuePair whose key is the
        /// cost-centre code.
        /// </summary>
        private void GrdMgr_CellComboBoxSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                if (e.AddedItems.Count > 0 && vm.LineaSeleccionada != null && e.RemovedItems.Count > 0)
                {
                    this.asignarCentroDeCosto(((KeyValuePair<object, object>)e.AddedItems[0]).Key.ToString(), true);
                }
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        /// <summary>
        /// Dispatches on the cost-centre code. "OB" opens the project dialog and "GP" opens the
        /// personnel dialog, and both leave asignandoCostos set until the window's Closed handler
        /// runs. " " clears the line's assignment only when it comes from a combo change, and any
        /// other code just releases the flag.
        /// </summary>
        private void asignarCentroDeCosto(string tipoCentroCosto, bool isComboBoxSelectionChanged)
        {
            // Check-and-set under a lock, so a second request that arrives while a dialog is still
            // open returns here and does nothing.
            lock (this)
            {
                if (asignandoCostos) return;
                asignandoCostos = true;
            }

            switch (tipoCentroCosto)
            {
                case "OB":
                    UcImputacionObraCodeDes ucImputacionObraCodeDes = new UcImputacionObraCodeDes();
                    ucImputacionObraCodeDes.Aceptar += ImputacionCosto_Aceptar;
                    ucImputacionObraCodeDes.setImpAlmacenVisible();
                    ZalvovexChildWindow cw = new ZalvovexChildWindow(Translator.Translate("Asignación de proyecto"), ucImputacionObraCodeDes);
                    cw.Closed += ImputacionCosto_Cerrar;
                    cw.Show();
                    break;

                case "GP":
                    UcImputacionGastoPersonal ucImputacionGastoPersonal = new UcImputacionGastoPersonal();
                    ucImputacionGastoPersonal.Aceptar += this.ImputacionCosto_Aceptar;
                    ZalvovexChildWindow cwGP = new ZalvovexChildWindow(Translator.Translate("Asignación de Personal"), ucImputacionGastoPersonal);
                    cwGP.Closed += ImputacionCosto_Cerrar;
                    cwGP.Show();
                    break;

                // Blank code: the view model receives a result whose CentroCosto is " ". Nothing
                // is opened, so the flag is released at once.
                case " ":
                    if (isComboBoxSelectionChanged)
                    {
                        vm.asignarCentroDeCosto(new ResultadoImputacion() { CentroCosto = " " });
                    }
                    this.asignandoCostos = false;
                    break;

                default:
                    this.asignandoCostos = false;
                    break;
            }
        }

        /// <summary>
        /// The assignment dialog passes its ResultadoImputacion as the sender. Checking and
        /// applying it is left to the view model, and exceptions are shown in a message box.
        /// </summary>
        private void ImputacionCosto_Aceptar(object sender, EventArgs e)
        {
            try
            {
                vm.verificarCentroDeCosto(sender as ResultadoImputacion);
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        /// <summary>
        /// Runs when either assignment dialog closes. The combo is taken from the active cell, so
        /// that cell is expected to hold the cost-centre combo. When the dialog was cancelled
        /// (DialogResult false, not null), the combo and CentroCosto are set back to match what the
        /// line actually holds.
        /// </summary>
        private void ImputacionCosto_Cerrar(object sender, EventArgs e)
        {
            try
            {
                //Si se ha producido un error al verificar los datos, el combo del centro de coste se quedará posicionado en el centro de coste intentado.
                ComboBox cb = ((Grid)((CellControl)this.xamGridLineas.ActiveCell.Control).Content).Children[0] as ComboBox;

                ZalvovexChildWindow scw = (sender as ZalvovexChildWindow);

                if (scw != null && scw.DialogResult == false && vm.LineaSeleccionada != null)
                {
                    // The selection handler is detached while SelectedIndex is set, so the
                    // programmatic change does not call asignarCentroDeCosto and open another
                    // dialog.
                    vm.GrdMgr.CellComboBoxSelectionChanged -= GrdMgr_CellComboBoxSelectionChanged;

                    // Priority order: with no worker and no project the line becomes blank (index
                    // 2); a worker wins over a project, so GPTrabajador 5 with Obra "X" gives "GP"
                    // (index 1); a project alone gives "OB" (index 0).
                    if (vm.LineaSeleccionada.GPTrabajador < 1 && String.IsNullOrWhiteSpace(vm.LineaSeleccionada.Obra))
                    {
                        cb.SelectedIndex = 2;
                        vm.LineaSeleccionada.CentroCosto = " ";
                    }

                    else if (vm.LineaSeleccionada.GPTrabajador > 0)
                    {
                        cb.SelectedIndex = 1;
                        vm.LineaSeleccionada.CentroCosto = "GP";
                    }

                    else if (!string.IsNullOrWhiteSpace(vm.LineaSeleccionada.Obra))
                    {
                        cb.SelectedIndex = 0;
                        vm.LineaSeleccionada.CentroCosto = "OB";
                    }

                    // The restored line is marked as Updated.
                    vm.LineaSeleccionada.PersistenceState = PersistenceStateEnum.Updated;
                    vm.GrdMgr.CellComboBoxSelectionChanged += GrdMgr_CellComboBoxSelectionChanged;
                }

                cb.Focus();
                // The flag is cleared whatever the dialog result, and again in the catch block, so
                // a failure here does not leave cost-centre assignment blocked.
                this.asignandoCostos = false;
            }
            catch (Exception ex)
            {
                this.asignandoCostos = false;
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok).Show();
            }
        }

        /// <summary>
        /// The view model reports an invalid cost centre by passing an Exception as the sender;
        /// senders of other types are ignored. The line's assignment is reset with an empty
        /// ResultadoImputacion while the flag is held and the combo handler is detached, so the
        /// reset does not open a dialog. The message is then shown, and closing it refocuses the
        /// combo.
        /// </summary>
        private void ViewModel_OnInvalidImputacionDeCosto(object sender, EventArgs e)
        {
            try
            {
                if (sender is Exception)
                {
                    this.asignandoCostos = true;
                    vm.GrdMgr.CellComboBoxSelectionChanged -= GrdMgr_CellComboBoxSelectionChanged;
                    vm.asignarCentroDeCosto(new ResultadoImputacion());
                    vm.GrdMgr.CellComboBoxSelectionChanged += GrdMgr_CellComboBoxSelectionChanged;

                    asignandoCostos = false;
                    UcZalvovexMessageBox ucZalvovexMessageBoxInvalidCC = new UcZalvovexMessageBox();
                    ucZalvovexMessageBoxInvalidCC.OnClosedEvent += messageBoxInvalidCC_OnClosedEvent;
                    ucZalvovexMessageBoxInvalidCC.showChildWindow((sender as Exception).Message);
                }
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok).Show();
            }
        }

        /// <summary>
        /// Returns focus to the combo inside the active cell, reached through the same content path
        /// that ImputacionCosto_Cerrar uses.
        /// </summary>
        private void messageBoxInvalidCC_OnClosedEvent(MessageBoxResult result)
        {
            try
            {
                ((ComboBox)((Grid)((CellControl)this.xamGridLineas.ActiveCell.Control).Content).Children[0]).Focus();
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok).Show();
            }
        }

        /// <summary>
        /// After the view model checks the lines against the company, every row selector is
        /// refreshed so each row shows its current validation state.
        /// </summary>
        public void validarCentrosDeCostos(EmpresaBCtl empresaBCtl)
        {
            vm.validarCentrosDeCostos(empresaBCtl);

            foreach (Row row in this.xamGridLineas.Rows)
            {
                vm.GrdMgr.setRowSelector(row);
            }
        }
        #endregion

        #region Métodos - Habituales

        /// <summary>
        /// Forwards the receipt header defaults for a line to the view model.
        /// </summary>
        public void setValoresPorDefecto(FacturaDeCompraLinea recepcionDeMaterialesLin, string codEmpresa, string monedaEmpresa, int codProveedor, string codIvaProveedor, string nroRecepcion, DateTime fechaRecepcion)
        {
            vm.setValoresPorDefecto(recepcionDeMaterialesLin, codEmpresa, monedaEmpresa, codProveedor, codIvaProveedor, nroRecepcion, fechaRecepcion);
        }
        /// <summary>
        /// Forwards the header key values (company, supplier, receipt number, date and movement
        /// class) to the view model.
        /// </summary>
        public void actualizarValoresClaveEnLineas(EmpresaBCtl empresaBCtl, ProveedorBCtl proveedorBCtl, string nroRecepcion, DateTime fechaRecepcion, string claseMovimiento)
        {
            vm.actualizarValoresClaveEnLineas(empresaBCtl, proveedorBCtl, nroRecepcion, fechaRecepcion, claseMovimiento);
        }
        #endregion

        #region Métodos de Validaciones, Habilitar/Deshabilitar Controles

        /// <summary>
        /// Handles two cases when a cell leaves edit mode. Article, units, price or discount
        /// recompute the taxable base, and the IVA code converts a VAT-inclusive price to a net
        /// price. Only lines in the New or Modified state are touched.
        /// </summary>
        private void Grid_CellExitedEditMode(object sender, Infragistics.Controls.Grids.CellExitedEditingEventArgs e)
        {
            try
            {
                //Modifica Base imponible Origen
                if (e.Cell.Column.Key == "IdArticulo" || e.Cell.Column.Key == "Unidades" || e.Cell.Column.Key == "PrecioMonedaOrigen" || e.Cell.Column.Key == "Descuento")
                {
                    FacturaDeCompraLinea recepcionDeMateriales = e.Cell.Row.Data as FacturaDeCompraLinea;
                    if (recepcionDeMateriales != null)
                    {
                        if (recepcionDeMateriales.PersistenceState == PersistenceStateEnum.New || recepcionDeMateriales.PersistenceState == PersistenceStateEnum.Modified)
                        {
                            // Discounts above 100 are clamped to 100, so the discount factor never
                            // goes below zero.
                            if (recepcionDeMateriales.Descuento > 100)
                                recepcionDeMateriales.Descuento = 100;

                            // Base = units × price × (1 − discount/100), rounded to 2 decimals
                            // away from zero; for example, 3 × 10.505 × 0.9 = 28.3635 gives 28.36.
                            recepcionDeMateriales.BaseImpOrigen = Zalvovex.Renrerix.Utils.MathExt.Round((recepcionDeMateriales.Unidades * recepcionDeMateriales.PrecioMonedaOrigen * (1 - (recepcionDeMateriales.Descuento / 100))), 2, Zalvovex.Renrerix.Utils.MidpointRounding.AwayFromZero);
                        }
                    }
                }

                //Confirmación de los valores de precio unitario de origen y IVA
                if (e.Cell.Column.Key == "CodIva")
                {
                    FacturaDeCompraLinea recepcionDeMateriales = e.Cell.Row.Data as FacturaDeCompraLinea;
                    EmpresaBCtl empresaBCtl = this.vm.devolverEmpresa();
                    // The conversion applies only when the company enters purchase prices with IVA
                    // included and IVA on purchases is not a cost.
                    if (empresaBCtl != null && empresaBCtl.PreciosCompraConIVAIncluido && !empresaBCtl.IVAEnComprasEsCoste && recepcionDeMateriales != null)
                    {
                        if (recepcionDeMateriales.PersistenceState == PersistenceStateEnum.New || recepcionDeMateriales.PersistenceState == PersistenceStateEnum.Modified)
                        {
                            if (recepcionDeMateriales.PrecioMonedaOrigen != 0 && !String.IsNullOrWhiteSpace(recepcionDeMateriales.CodIva))
                            {
                                // The values compared here were recorded in
                                // Grid_CellEnteringEditMode (or by the last conversion), so
                                // entering and leaving the IVA cell without a change does not
                                // divide the price a second time.
                                if (vm.PrecioOrigenAnterior != recepcionDeMateriales.PrecioMonedaOrigen || vm.TipoIVAAnterior != recepcionDeMateriales.CodIva)
                                {
                                    decimal precioConIVA = recepcionDeMateriales.PrecioMonedaOrigen;
                                    // When the same line still holds exactly the net price
                                    // produced last time, that price is first grossed up with the
                                    // previous IVA code, so switching codes starts again from the
                                    // original gross price.
                                    if (ReferenceEquals(lineaPrecioSinIVA, recepcionDeMateriales) && precioSinIVA == recepcionDeMateriales.PrecioMonedaOrigen && !String.IsNullOrWhiteSpace(codIvaPrecioSinIVA))
                                    {
                                        // For example, 121 at 21% was stored as 100; switching to
                                        // 10% first restores 100 × 1.21 = 121, then 121 / 1.10
                                        // gives 110.
                                        precioConIVA = recepcionDeMateriales.PrecioMonedaOrigen * ((vm.devolverTipoIVA(codIvaPrecioSinIVA) / 100) + 1);
                                    }
                                    // The net price keeps 6 decimals, and the base is then
                                    // recomputed from it with 2 decimals.
                                    recepcionDeMateriales.PrecioMonedaOrigen = Zalvovex.Renrerix.Utils.MathExt.Round((precioConIVA / ((vm.devolverTipoIVA(recepcionDeMateriales.CodIva) / 100) + 1)), 6, Zalvovex.Renrerix.Utils.MidpointRounding.AwayFromZero);
                                    recepcionDeMateriales.BaseImpOrigen = Zalvovex.Renrerix.Utils.MathExt.Round((recepcionDeMateriales.Unidades * recepcionDeMateriales.PrecioMonedaOrigen * (1 - (recepcionDeMateriales.Descuento / 100))), 2, Zalvovex.Renrerix.Utils.MidpointRounding.AwayFromZero);

                                    // The new values become the reference for the next exit and
                                    // for the regross rule above.
                                    vm.PrecioOrigenAnterior = recepcionDeMateriales.PrecioMonedaOrigen;
                                    vm.TipoIVAAnterior = recepcionDeMateriales.CodIva;
                                    lineaPrecioSinIVA = recepcionDeMateriales;
                                    precioSinIVA = recepcionDeMateriales.PrecioMonedaOrigen;
                                    codIvaPrecioSinIVA = recepcionDeMateriales.CodIva;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok).Show();
            }
        }

        /// <summary>
        /// When the receipt is invoiced and editing is not allowed, the add-new row is removed;
        /// deletion is allowed in every other case. Each call subscribes the context-menu Opening
        /// handler once more.
        /// </summary>
        private void enableGridActions()
        {
            if (!this.vm.PermitirEdicion && this.vm.IsRecepcionFacturada)
            {
                this.vm.GrdMgr.Grid.AddNewRowSettings.AllowAddNewRow = AddNewRowLocation.None;
            }

            this.vm.GrdMgr.AllowDelete = this.vm.PermitirEdicion || !this.vm.IsRecepcionFacturada;

            // si hay alguna recepción facturada no se pueden gestionar líneas
            if (this.vm.GrdMgr.ContextMenu != null)
                this.vm.GrdMgr.ContextMenu.Opening += GrdMgrContextMenu_Opening;
        }

        /// <summary>
        /// The handler unsubscribes itself on the first call and cancels that opening. It then
        /// enables item 1 of the menu under the same rule as AllowDelete, which is PermitirEdicion
        /// or not invoiced.
        /// </summary>
        private void GrdMgrContextMenu_Opening(object sender, OpeningEventArgs e)
        {
            try
            {
                this.vm.GrdMgr.ContextMenu.Opening -= GrdMgrContextMenu_Opening;   // lanza el evento dos veces!
                e.Cancel = true;
                XamMenuItem childDeleteMenuButton = this.vm.GrdMgr.ContextMenu.Items[1] as XamMenuItem;
                childDeleteMenuButton.IsEnabled = (!this.vm.PermitirEdicion && this.vm.IsRecepcionFacturada ? false : true);
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// For units, price, discount and IVA, editing is cancelled when the receipt is invoiced
        /// and not editable. The line's current price, IVA code and article are recorded even if
        /// editing is cancelled, and CellExitedEditMode and the article selection handler compare
        /// against them.
        /// </summary>
        private void Grid_CellEnteringEditMode(object sender, Infragistics.Controls.Grids.BeginEditingCellEventArgs e)
        {
            try
            {
                if (e.Cell.Column.Key == "Unidades" || e.Cell.Column.Key == "PrecioMonedaOrigen" || e.Cell.Column.Key == "Descuento" || e.Cell.Column.Key == "CodIva")
                {
                    e.Cancel = !this.vm.PermitirEdicion && this.vm.IsRecepcionFacturada;

                    FacturaDeCompraLinea recepcionDeMaterial = e.Cell.Row.Data as FacturaDeCompraLinea;
                    if (recepcionDeMaterial != null)
                    {
                        this.vm.PrecioOrigenAnterior = recepcionDeMaterial.PrecioMonedaOrigen;
                        this.vm.TipoIVAAnterior = recepcionDeMaterial.CodIva;
                        this.vm.IdArticuloAnterior = recepcionDeMaterial.IdArticulo;
                    }
                }
                else if (e.Cell.Column.Key == "IdArticulo")
                {
                    // The article cell is also locked when the selected line is linked to a
                    // purchase order.
                    e.Cancel = (!this.vm.PermitirEdicion && this.vm.IsRecepcionFacturada) || vm.LineaSeleccionada.isRelacionadaConPedido()/*cancelar cambio artículo si se está modificando una cantidad de una línea asociada a un pedido*/;
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Devuelve el contenedor situado el número de niveles indicado por encima del control.
        /// </summary>
        private FrameworkElement getContenedor(int niveles)
        {
            FrameworkElement contenedor = this;
            for (int i = 0; i < niveles; i++)
            {
                contenedor = (FrameworkElement)contenedor.Parent;
            }
            return contenedor;
        }

        /// <summary>
        /// Manejador del evento CLICK sobre el botón de imputar pendientes de servir en pedidos de compra
        /// Despliega la lista de líneas con pedidos pendientes de servir.
        /// </summary>
        private void RecibirPCompra_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.vm.EnableRecibirPedido)
                {
                    // Obtiene el tamaño disponible en la ventana
                    double widthAvailable = this.getContenedor(11).ActualWidth - 10;

                    double heightAvailable = this.getContenedor(11).ActualHeight - 30;

                    UcPCompraPendientes ucPCompraPendientes = new UcPCompraPendientes(this.vm.Empresa.CodEmpresa, this.vm.Proveedor.Codigo, this.vm.CodMoneda, widthAvailable, heightAvailable);
                    ucPCompraPendientes.OnAceptar += this.ucPCompraPendientes_OnAceptar;
                    new ZalvovexChildWindow(Translator.Translate("Selección de líneas de Pedidos de Compra con cantidades pendientes de recibir"), ucPCompraPendientes)
                    {
                        HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                        VerticalAlignment = System.Windows.VerticalAlignment.Center
                    }.Show();
                }
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        /// <summary>
        /// Manejador del evento disparado cuando se aceptan las líneas de pedidos de compra con pendientes de servir
        /// </summary>
        private void ucPCompraPendientes_OnAceptar(object sender, PCompraPendientesAceptarArgs e)
        {
            try
            {
                // Agrega las líneas al grid.
                vm.agregarLineasPedidos(e.PCompraPendientesSel);

                // Inicializa el estado visual de las líneas del grid principal
                foreach (Row row in this.xamGridLineas.Rows)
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
        /// Manejador del evento CLICK sobre el botón de generación de lineas de la recepciónn a partir de líneas
        /// de salidas de material o entradas de mercancía
        /// </summary>
        private void GenerarLineas_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.vm.EnableRecibirPedido)
                {
                    // The whole phrase is built before translation, so Translate receives either
                    // the "entrada" text (class "E") or the "salida" text (any other class).
                    string titulo = "Selección de líneas de " + (this.vm.ClaseMovimiento == "E" ? "entrada" : "salida");
                    // Obtiene el tamaño disponible en la ventana
                    double widthAvailable = this.getContenedor(11).ActualWidth - 10;

                    double heightAvailable = this.getContenedor(11).ActualHeight - 30;

                    ZalvovexChildWindow ucaux;
                    if (this.vm.ClaseMovimiento == "S")
                    {
                        UcGenerarLineasEntradaSalida ucGenerarLineasEntradaSalida = new UcGenerarLineasEntradaSalida(widthAvailable, heightAvailable);
                        ucGenerarLineasEntradaSalida.OnAceptar += this.ucGenerarLineasEntradaSalida_OnAceptar;
                        ucGenerarLineasEntradaSalida.objectToScreen(this.vm.Empresa, this.vm.DelegacionOriCodigo, string.Empty, this.vm.CodMoneda, this.vm.FechaRecepcion,this.vm.Proveedor,this.vm.NroRecepcion);

                        ucaux = new ZalvovexChildWindow(Translator.Translate(titulo), ucGenerarLineasEntradaSalida);
                        ucaux.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                        ucaux.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                    }
                    else
                    {
                        UcSeleccionarRecepcionDeMaterialesADarEntrada ucGenerarLineasEntradaSalida = new UcSeleccionarRecepcionDeMaterialesADarEntrada(this.vm.Empresa, this.vm.DelegacionOriCodigo, string.Empty, this.vm.CodMoneda);
                        ucGenerarLineasEntradaSalida.OnAceptar += this.ucGenerarLineasEntradaSalida_OnAceptar;
                        
                        ucaux = new ZalvovexChildWindow(Translator.Translate(titulo), ucGenerarLineasEntradaSalida);
                        ucaux.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                        ucaux.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                    }

                    ucaux.Show();
                }
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        /// <summary>
        /// Manejador del evento disparado cuando se aceptan las líneas de salidas de material o entradas de mercancías
        /// </summary>
        private void ucGenerarLineasEntradaSalida_OnAceptar(object sender, EntradasalidaArgs e)
        {
            try
            {
                // Agrega las líneas al grid.
                vm.agregarLineasEntradaSalidas(e.LineasEntradaSalidaSeleccionadas);

                setValidLineasEntradaSalida();

                if (OnPedidosRelacionados != null)
                    OnPedidosRelacionados(true, null);
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        /// <summary>
        /// For each row, the add-new row is checked with IsValidAddError and its cancel hint, and
        /// other rows with IsValid. In an invalid row, every cell with an error whose content is a
        /// UcCodeDescription receives that column's broken rules, and the row selector is then
        /// refreshed. Errors go to vm.InformException.
        /// </summary>
        private void setValidLineasEntradaSalida()
        {
            try
            {
                // Inicializa el estado visual de las líneas del grid principal
                foreach (Row row in this.xamGridLineas.Rows)
                {
                    BusinessObject businessObjectRow = row.Data as BusinessObject;

                    if (!(row is Infragistics.Controls.Grids.Primitives.AddNewRow ? businessObjectRow.IsValidAddError("(ESC para Cancelar)") : businessObjectRow.IsValid()))
                    {
                        for (int i = 0; i < row.Cells.Count; i++)
                        {
                            string key = row.Cells[i].Column.Key;
                            if (!String.IsNullOrWhiteSpace((row.Data as BusinessObject).GetError(key)) && row.Cells[i].Control != null && (row.Cells[i].Control as CellControl).Content is UcCodeDescription)
                            {
                                ((row.Cells[i].Control as CellControl).Content as UcCodeDescription).setCustomError(businessObjectRow.GetListBrokenRules(key));
                            }
                        }
                    }

                    vm.GrdMgr.setRowSelector(row);
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }


        /// <summary>
        /// In the article cell, a selection handler is attached to the code/description editor each
        /// time edit mode is entered. Selecting the article already recorded in IdArticuloAnterior
        /// does nothing. Otherwise the article data is loaded, with the current
        /// BuscandoUltimoPrecioArticulo delegate passed along (null when nothing is subscribed).
        /// </summary>
        private void Grid_CellEnteredEditMode(object sender, Infragistics.Controls.Grids.EditingCellEventArgs e)
        {
            try
            {
                if (e.Cell.Column.Key == "IdArticulo")
                {
                    UcCodeDescription ucCodeDescriptionAlmArticulo = e.Editor as UcCodeDescription;
                    if (ucCodeDescriptionAlmArticulo != null)
                    {
                        ucCodeDescriptionAlmArticulo.OnSelect += (sender2, e2) =>
                        {
                            AlmArticulo almArticulo = ucCodeDescriptionAlmArticulo.SelectedObject as AlmArticulo;
                            if (almArticulo != null && almArticulo.IdArticulo != this.vm.IdArticuloAnterior)
                            {
                                this.vm.IdArticuloAnterior = almArticulo.IdArticulo;
                                this.vm.setDatosArticulo(almArticulo, this.BuscandoUltimoPrecioArticulo);
                            }
                        };
                    }
                }
                else if (e.Cell.Column.Key == "Unidades")
                {
                    /*Guardar el valor de Unidades cuando se entra en modo de edición*/
                    /* si el registro de la celda es de una línea relacionada con un pedido*/
                    /*  - guardar su cantidad de unidades para después ser comparada con la cantidad Cantidad de Unidades modificada*/
                    FacturaDeCompraLinea recepcionDeMaterial = vm.LineaSeleccionada;
                    if (recepcionDeMaterial != null && recepcionDeMaterial.isRelacionadaConPedido())
                    {
                        // For a line linked to an order, the units value at edit start is stored
                        // on the line. When the numeric editor loses focus with a different value,
                        // the view model checks the new quantity against what is still pending on
                        // the order.
                        recepcionDeMaterial.UnidadesPedido_Original = recepcionDeMaterial.Unidades;

                        if (e.Editor is XamNumericInput)
                        {
                            (e.Editor as XamNumericInput).LostFocus += delegate(object numSender, RoutedEventArgs numArgs)
                            {
                                if (recepcionDeMaterial.UnidadesPedido_Original != recepcionDeMaterial.Unidades)
                                {
                                    //en caso de modificación de la cantidad de unidades recibidas en la línea y se comprueba si supera el pendiente de recibir en los pedidos asociados a esa línea
                                    lock (this)
                                    {
                                        // The handler is subscribed before the check so that a
                                        // raise during the call is handled; the handler removes
                                        // itself on its first call.
                                        vm.OnSobrepasoUniPedidas += ViewModel_OnSobrepasoUniPedidas;
                                        vm.verificarCambioUniRecibidas(recepcionDeMaterial);
                                    }
                                }
                            };
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// The sender is the line whose received quantity exceeds the order. The user is asked to
        /// confirm, with No focused, and any answer other than Yes restores the units stored at
        /// edit start.
        /// </summary>
        private void ViewModel_OnSobrepasoUniPedidas(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    vm.OnSobrepasoUniPedidas -= ViewModel_OnSobrepasoUniPedidas;
                    FacturaDeCompraLinea recepcionDeMaterial = sender as FacturaDeCompraLinea;

                    if (recepcionDeMaterial == null)
                        return;

                    ChWinZalvovexMessageBox chWinZalvovexMessageBox = new ChWinZalvovexMessageBox(TITLE_INFO,
                                                                                    MESSAGE_CANTIDAD_PEDIDO,
                                                                                    InformMessageType.Question,
                                                                                    InformMessageButton.YesNo, ChWinZalvovexMessageBox.FocusButton.NoButton);
                    chWinZalvovexMessageBox.OnChWinZalvovexMessageBoxClosed += delegate(MessageBoxResult result)
                    {
                        if (result != MessageBoxResult.Yes)
                            recepcionDeMaterial.Unidades = recepcionDeMaterial.UnidadesPedido_Original;
                    };
                    chWinZalvovexMessageBox.Show();
                }
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        /// <summary>
        /// Instance field initializers run before the constructor body, so these texts are
        /// translated once for each control instance.
        /// </summary>
        private string TITLE_INFO = Translator.Translate("Información");
        private string MESSAGE_CANTIDAD_PEDIDO = Translator.Translate("La cantidad recibida acumulada excede al total pedido. ¿Confirma el cambio?");

        /// <summary>
        /// Exceptions from view-model callbacks arrive as the sender and are shown in a message
        /// box; senders of any other type are ignored.
        /// </summary>
        private void ViewModel_OnException(object sender, EventArgs e)
        {
            if (sender is Exception)
            {
                new UcZalvovexMessageBox().showChildWindow((sender as Exception).Message);
            }
        }

        /// <summary>
        /// Reacts only when the click falls on the hyperlink inside the order-link image cell, and
        /// opens the order-line status window for a line linked to an order. On close, a line that
        /// is not new and is missing from the window's FactLineas is unlinked from its order, and
        /// the parent is then told to refresh its order-related controls.
        /// </summary>
        private void Grid_CellClicked(object sender, CellClickedEventArgs e)
        {
            try
            {
                if (e.Cell.Column.Key == "ImgRelacionConPedido" && ((e.Cell.Control as System.Windows.Controls.ContentControl).Content as HyperlinkButton).IsMouseOver)
                {
                    /*Abrir ventana para consultar el estado de las líneas del pedido*/
                    FacturaDeCompraLinea recepcionDeMaterial = vm.LineaSeleccionada;
                    if (recepcionDeMaterial != null)
                    {
                        if (recepcionDeMaterial.isRelacionadaConPedido())
                        {
                            UcEstadoPCompraLinea ucEstadoPCompraLinea = new UcEstadoPCompraLinea(recepcionDeMaterial.PCompraEmp, recepcionDeMaterial.PCompraTipo, recepcionDeMaterial.PCompraId, recepcionDeMaterial.PCompraLinea, recepcionDeMaterial.IdArticulo, recepcionDeMaterial.UmCod, true);
                            ZalvovexChildWindow cw = new ZalvovexChildWindow(Translator.Translate("Consulta estado de línea de Pedido de Compra"), ucEstadoPCompraLinea);
                            cw.Closed += delegate(object winSender, EventArgs winArgs)
                            {
                                //si se ha hecho alguna modificación se desasocia todas hasta la próxima búsqueda
                                BusinessContainer<FacturaDeCompraLinea> recepcionDeMaterialLinea = ucEstadoPCompraLinea.FactLineas;

                                // The selected line is read again when the window closes, so the
                                // check applies to whatever line is selected at that moment.
                                if (vm.LineaSeleccionada.PersistenceState != PersistenceStateEnum.New
                                   && recepcionDeMaterialLinea.FirstOrDefault(lin => lin.Equals(vm.LineaSeleccionada)) == null)
                                {
                                    vm.LineaSeleccionada.desasociarPedido(false);
                                }

                                if (OnPedidosRelacionados != null)
                                    OnPedidosRelacionados(false, null); //le comunica a recepcion de materialescab si existen pedidos para actulizar el estado de los controles relacionados con los pedidos

                            };
                            cw.Show();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
         }
#endregion


        #region Properties
        /// <summary>
        /// Null until init() has created the GridManager.
        /// </summary>
        public GridManager GrdMgrLineas
        {
            get { return vm.GrdMgr; }
        }

        #endregion

        #region Evento
        /// <summary>
        /// Passed to the view model when an article is selected.
        /// </summary>
        public event EventHandler<EventArgs> BuscandoUltimoPrecioArticulo;
        /// <summary>
        /// Raised with a boxed bool as the sender and null arguments: true after lines are added,
        /// false after the order-status window closes.
        /// </summary>
        public event EventHandler OnPedidosRelacionados;
        #endregion

        #region Public

        /// <summary>
        /// Comprueba si se están confirmando automáticamente líneas sobre una recepción de material ya confirmada.
        /// </summary>
        public void setRecepcionConfirmada()
        {
            this.vm.setRecepcionConfirmada();
        }

        /// <summary>
        /// Returns false before init(); afterwards it reports the GridManager's data-changed flag.
        /// </summary>
        public bool existenCambiosEnLineas()
        {
            return this.vm.GrdMgr != null && this.vm.GrdMgr.HasDataChanged;
        }

        public BusinessContainer<FacturaDeCompraLinea> getRecepcionLineas()
        {
            return this.vm.RecepcionLineas;
        }

        /// <summary>
        /// Comprueba si existen líneas relacionadas con pedidos de compra
        /// </summary>
        /// <returns></returns>
        public bool existsLineasConPedidos()
        {
            return this.vm.existsLineasConPedidos();
        }

        public bool isValidRecepcionDeMaterialesLin(out string error)
        {
            return this.vm.isValidRecepcionDeMaterialesLin(out error);
        }

        public void setTipoCambio(decimal tipoCambio)
        {
            this.vm.setTipoCambio(tipoCambio);
        }

        /// <summary>
        /// Se establece la moneda de origen
        /// </summary>
        /// <param name="monedaOrigen"></param>
        public void setMonedaOrigen(string monedaOrigen)
        {
            this.vm.setMonedaOrigen(monedaOrigen);
        }

        /// <summary>
        /// Column visibility is recalculated after the company changes, since the view model's
        /// ShowHideColumns runs right after the assignment.
        /// </summary>
        public void setEmpresa(EmpresaBCtl empresa)
        {
            this.vm.Empresa = empresa;
            this.vm.ShowHideColumns();
        }

        public void setProveedor(ProveedorBCtl proveedor)
        {
            this.vm.Proveedor = proveedor;
        }

        public bool PermitirEdicion
        {
            get { return this.vm.PermitirEdicion; }
            set { this.vm.PermitirEdicion = value; }
        }

        public void setDelegacionOrigen(int delegacionOrigen)
        {
            this.vm.DelegacionOriCodigo = delegacionOrigen;
        }
        
        /// <summary>
        /// Header values are always copied into the view model. A non-blank FacturaDeRecepcionNro
        /// marks the receipt as invoiced, so "  " counts as not invoiced. Lines, grid permissions
        /// and column visibility are applied only when the GridManager exists, and the permissions
        /// run after the lines are loaded.
        /// </summary>
        public void objectToScreen(FacturaDeCompra recepcionDeMateriales)
        {
            this.vm.NroRecepcion = recepcionDeMateriales.NroFactura;
            this.vm.Empresa = recepcionDeMateriales.EmpresaFacCompra;
            this.vm.Proveedor = recepcionDeMateriales.ProveedorFacCompra;
            this.vm.CodMoneda = recepcionDeMateriales.MonedaOrigen;
            this.vm.setTipoCambio(recepcionDeMateriales.TipoCambio);
            this.vm.IsRecepcionFacturada = !String.IsNullOrWhiteSpace(recepcionDeMateriales.FacturaDeRecepcionNro);
            this.vm.setGenerarLineasInfo(recepcionDeMateriales.ClaseMovimiento);

            if (vm.GrdMgr != null)
            {
                this.vm.objectToScreen(recepcionDeMateriales);
                this.enableGridActions();
                this.vm.ShowHideColumns();
            }
        }
        /// <summary>
        /// The edited lines are written back through the view model into the caller's receipt.
        /// </summary>
        public void screenToObject(ref FacturaDeCompra recepcionDeMateriales)
        {
            this.vm.screenToObject(ref recepcionDeMateriales);
        }

        public void setGenerarLineasTexto(string claseMovimiento)
        {
            this.vm.setGenerarLineasInfo(claseMovimiento);
        }
        #endregion

        #region Métodos IUserControlManager
        /// <summary>
        /// Releases nothing and always reports success.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        public string getName()
        {
            return this.Name;
        }

        public void setFocus()
        {
            // Initial focus goes to the receive-orders button.
            buttonRecibirPedidos.Focus();
        }

        /// <summary>
        /// Styles the content only after the first Loaded event; calls made before then do nothing.
        /// </summary>
        public void regionalizar()
        {
            if (loaded)
            {
                Estilizar.recorrerControles(this.Content);
            }
        }

        /// <summary>
        /// Auto-property read by the constructor when it initialises the view model.
        /// </summary>
        public string ScreenId
        {
            get;
            set;
        }
        #endregion
    }
}
