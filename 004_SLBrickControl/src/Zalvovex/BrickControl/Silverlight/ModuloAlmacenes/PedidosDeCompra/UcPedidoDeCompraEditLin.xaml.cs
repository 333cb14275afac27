/*
 * Code-behind for a user control that edits the lines of a purchase order in an Infragistics grid.
 * It hands data work to a view model taken from the XAML resources. The constructor only loads
 * that view model and its IVA types, so init() must run before lines are shown: it builds the
 * GridManager and wires the grid, menu and view-model events. Cost-centre changes go from the
 * combo or its button through asignarCentroDeCosto, which may open a child window, and the
 * asignandoCostos flag blocks new ones until that window closes. Accepted assignments and new
 * lines store their project, budget, chapter, unit and contract in UcCodeDescription.Session
 * through setRelatedTo. Cell-exit handlers recompute the line amount and take IVA out of prices,
 * and a context-menu item toggles cancellation of the pending quantity on the selected lines.
 */
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Util;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.PresupuestosObra;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Utils;
using System;
using System.Collections.Generic;
using Infragistics.Controls.Editors;
using Infragistics.Controls.Menus;
using Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Infragistics.Collections;
using System.Linq;
using SlBrickControl.Imagenes;
using System.Windows.Media;
using Zalvovex.Renrerix.Core;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.PedidosDeCompra
{
    public partial class UcPedidoDeCompraEditLin : UserControl, IUserControlManager
    {
        /// <summary>
        /// Same instance the XAML bindings use; every data operation of the control goes through
        /// it.
        /// </summary>
        public PedidoDeCompraEditLinViewModel vm;
        private bool loaded;
        /// <summary>
        /// Set in asignarCentroDeCosto and cleared when the assignment window closes, or at once
        /// for the AE, AO and default cases. While it stays true, every later assignment request is
        /// ignored.
        /// </summary>
        private bool asignandoCostos; // Bloquea nuevas asignaciones de costo mientras hay una en curso
        private PedidoDeCompraLin lineaPrecioSinIVA; // Última línea cuyo precio se pasó a sin IVA, ese precio y el IVA con el que se pasó
        private decimal precioSinIVA;
        private string codIvaPrecioSinIVA;
        /// <summary>
        /// Only used as the item's Name; the Opening handler finds the item by its index 1, not by
        /// this name.
        /// </summary>
        private const string MENU_ITEM_POCANCEL = "PO_CANCEL";
        /// <summary>
        /// Replaced, not merged, on every selection change, so it always holds just the rows in the
        /// latest NewSelectedItems.
        /// </summary>
        private List<PedidoDeCompraLin> selectedLines;
        /// <summary>
        /// Raised when the line-state window closes, with the selected line as sender and null
        /// arguments.
        /// </summary>
        public event EventHandler OnRelacionesDeshechas;

        /// <summary>
        /// Null until init() creates the GridManager.
        /// </summary>
        public GridManager GrdMgrLineas
        {
            get
            {
                return vm.GrdMgr;
            }
        }

        /// <summary>
        /// Set by the owner of the control and passed to the line-state window along with the order
        /// date.
        /// </summary>
        public String NroPedido { get; set; }
        public DateTime FechaPedido { get; set; }

        /// <summary>
        /// Translated once, when the control is built.
        /// </summary>
        private string TITLE_INFO = Utility.Translator.Translate("Información");
        private string MESSAGE_CANTIDAD_PEDIDO = Utility.Translator.Translate("La cantidad recibida acumulada excede al total pedido. ¿Confirma?");

        #region Constructors
        public UcPedidoDeCompraEditLin()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates the resource dictionary; taking the
            // resource instance keeps code and bindings on one view model.
            vm = (PedidoDeCompraEditLinViewModel)Resources["ViewModel"];
            vm.init(Dispatcher, ScreenId);
            vm.actualizaTiposIVA();
            
            loaded = false;
            asignandoCostos = false;
        }

        //Inicializaciones necesarias que no se incluye en el constructor por la velocidad de carga que implican
        public void init()
        {
            // Grid de Líneas del panel de líneas
            vm.GrdMgr = new GridManager(xamGridLineas);
            // Grid-level events; the GridManager events below cover combo cells and the context
            // menu.
            vm.GrdMgr.Grid.InitializeRow += Grid_InitializeRow;
            vm.GrdMgr.Grid.RowEnteringEditMode += Grid_RowEnteringEditMode;
            vm.GrdMgr.Grid.CellEnteringEditMode += Grid_CellEnteringEditMode;
            vm.GrdMgr.Grid.CellEnteredEditMode += Grid_CellEnteredEditMode;
            vm.GrdMgr.Grid.CellExitedEditMode += Grid_CellExitedEditMode;
            vm.GrdMgr.Grid.CellClicked += Grid_CellClicked;
            vm.GrdMgr.Grid.SelectedRowsCollectionChanged += Grid_SelectedRowsCollectionChanged;
            vm.GrdMgr.CellComboButton_Click += GrdMgr_CellComboButton_Click;
            vm.GrdMgr.CellComboBoxSelectionChanged += GrdMgr_CellComboBoxSelectionChanged;
            vm.GrdMgr.EndCreateContextMenu += GrdMgr_EndCreateContextMenu;

            // Lets the view model reject a cost centre and have this control move the line to AE.
            vm.OnInvalidAsignacionDeCosto += ViewModel_OnInvalidAsignacionDeCosto;

            // Runs after every handler is attached.
            vm.initGridLineas();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire again when the control re-enters the visual tree, so styling
                // runs only the first time. The flag is set before regionalizar because that
                // method does nothing while loaded is false.
                if (loaded)
                {
                    return;
                }

                loaded = true;
                regionalizar();
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                    ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.OK).Show();
            }
        }
        #endregion


        #region Eventos del panel de líneas
        private void Grid_RowEnteringEditMode(object sender, BeginEditingRowEventArgs e)
        {
            try
            {
                // The editor templates are set again each time a row enters edit mode, from the
                // EditProyecto and EditUnitario resources.
                var columnProyecto = e.Row.Cells["Proyecto"].Column as TemplateColumn;
                var columnUnitario = e.Row.Cells["CodDescrUnitario"].Column as TemplateColumn;

                //Se asignan las plantillas de edición de proyecto y unitario
                columnProyecto.EditorTemplate = Resources["EditProyecto"] as DataTemplate;
                columnUnitario.EditorTemplate = Resources["EditUnitario"] as DataTemplate;

                // The add-new row and rows without data are skipped; only existing lines can push
                // their context.
                if (e.Row.Data != null && !(e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow))
                {
                    var linea = e.Row.Data as PedidoDeCompraLin;
                    if (linea != null)
                    {
                        // For lines assigned to OB or AO, the line's project, budget, chapter,
                        // decomposed item and contract are put in the session before editing
                        // starts.
                        if (linea.Asignacion == "OB" ||
                            linea.Asignacion == "AO")
                        {
                            setRelatedTo(linea.Proyecto, linea.CodPresupuesto, linea.CodCapitulo, linea.CodDescompuesto, linea.CodContrato);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        private void GrdMgr_CellComboButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Reopens the window for the line's current assignment. With
                // isComboBoxSelectionChanged false, the AE and AO cases apply nothing and only
                // clear the guard.
                if (vm.LineaSeleccionada != null)
                {
                    asignarCentroDeCosto(vm.LineaSeleccionada.Asignacion, false);
                }
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        private void GrdMgr_CellComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Se efectúa el cambio del centro de costo si se efectuó la selección de uno de la lista desplegable
                if (e.AddedItems.Count > 0 &&
                    vm.LineaSeleccionada != null && e.RemovedItems.Count > 0)
                {
                    var oldValue = ((KeyValuePair<object, object>)e.RemovedItems[0]).Key.ToString();
                    var newValue = ((KeyValuePair<object, object>)e.AddedItems[0]).Key.ToString();

                    // Only the new code is used.
                    asignarCentroDeCosto(newValue, true);
                }
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        /// <summary>
        /// Check-and-set of the guard under a lock: a second request while one is pending returns
        /// at once. OB and GP open a child window and leave the flag true until
        /// ImputacionCosto_Cerrar runs. AE and AO are applied directly only when they come from a
        /// combo change. For example, picking AO in the combo calls vm.asignarCentroDeCosto with
        /// CentroCosto "AO", but pressing the button on an AO line changes nothing.
        /// </summary>
        private void asignarCentroDeCosto(String tipoAsignacion, Boolean isComboBoxSelectionChanged)
        {
            lock (this)
            {
                if (asignandoCostos)
                {
                    return;
                }

                asignandoCostos = true;
            }

            switch (tipoAsignacion)
            {
                case "OB":
                    var ucImputacionObraCodeDes = new UcImputacionObraCodeDes();

                    // Both windows share the same accept and close handlers, so the OB and GP
                    // paths end in the same way.
                    ucImputacionObraCodeDes.Aceptar += ImputacionCosto_Aceptar;
                    ucImputacionObraCodeDes.setImpAlmacenVisible();

                    var chWinImputacionObraCodeDes = new ZalvovexChildWindow(Utility.Translator.Translate("Asignación de proyecto"), ucImputacionObraCodeDes);
                    chWinImputacionObraCodeDes.Closed += ImputacionCosto_Cerrar;
                    chWinImputacionObraCodeDes.Show();
                    break;

                case "GP":
                    var ucGastoPersonal = new UcImputacionGastoPersonal();

                    ucGastoPersonal.Aceptar += ImputacionCosto_Aceptar;

                    var chWinImputacionGP = new ZalvovexChildWindow(Utility.Translator.Translate("Asignación de Personal"), ucGastoPersonal);
                    chWinImputacionGP.Closed += ImputacionCosto_Cerrar;
                    chWinImputacionGP.Show();
                    break;

                case "AE": // Se emplea cuando se desasignan códigos de obra y se quiere pasar a centro "AE"
                    if (isComboBoxSelectionChanged)
                    {
                        vm.asignarCentroDeCosto(new ResultadoImputacion { CentroCosto = "AE" });
                    }
                    // No window is opened here, so the guard is released immediately.
                    asignandoCostos = false;
                    break;

                case "AO":
                    if (isComboBoxSelectionChanged)
                    {
                        vm.asignarCentroDeCosto(new ResultadoImputacion { CentroCosto = "AO" });
                    }
                    asignandoCostos = false;
                    break;

                default:
                    // Unknown codes change nothing but still release the guard, so later
                    // assignments are not blocked.
                    asignandoCostos = false;
                    break;
            }
        }
        
        private void ImputacionCosto_Aceptar(object sender, EventArgs e)
        {
            try
            {
                // The accept event passes the ResultadoImputacion itself as sender, not the
                // dialog. Any other sender is ignored.
                var resultadoImputacion = sender as ResultadoImputacion;
                if (resultadoImputacion != null)
                {
                    // Checked by the view model, which may raise OnInvalidAsignacionDeCosto,
                    // before its work context is written to the session.
                    vm.verificarCentroDeCosto(resultadoImputacion);
                    setRelatedTo(resultadoImputacion.Obra, resultadoImputacion.Presupuesto,
                                resultadoImputacion.Capitulo, resultadoImputacion.Descompuesto, resultadoImputacion.Contrato);
                }
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        private void ImputacionCosto_Cerrar(object sender, EventArgs e)
        {
            try
            {
                #region Localizar la celda en edición
                // The combo is found by structure: the active cell's CellControl holds a Grid
                // whose first child is the ComboBox. This assumes the active cell is still the
                // assignment cell.
                var container = xamGridLineas.ActiveCell.Control as CellControl;
                var ccContainer = container.Content as Grid;
                var comboBox = ccContainer.Children[0] as ComboBox;
                #endregion

                var chw = sender as ZalvovexChildWindow;
                if (chw != null)
                {
                    // Only an explicit false counts; a null DialogResult does not move the line to
                    // AE.
                    if (chw.DialogResult == false && vm.LineaSeleccionada != null)
                    {
                        // Se traspasa la línea a la línea "AE" si no se ha efectuado ninguna asignación de costo y 
                        // si no lo está la línea en "AE"
                        vm.GrdMgr.CellComboBoxSelectionChanged -= GrdMgr_CellComboBoxSelectionChanged;
                        // A line counts as unassigned when CodTrabajador is below 1 and both
                        // project codes are blank; a line that already has an assignment keeps it.
                        if (vm.LineaSeleccionada.CodTrabajador < 1 &&
                            String.IsNullOrWhiteSpace(vm.LineaSeleccionada.CodProyecto) &&
                            String.IsNullOrWhiteSpace(vm.LineaSeleccionada.CodAlmacenProyecto))
                        {
                            comboBox.SelectedIndex = 2; // Se desasigna el costo o se mantiene la asignación "AE"
                            vm.LineaSeleccionada.Asignacion = "AE";
                        }
                        vm.GrdMgr.CellComboBoxSelectionChanged += GrdMgr_CellComboBoxSelectionChanged;
                    }
                }
                comboBox.Focus();
                // The guard is released on every path, including the catch below, so a failed
                // close cannot block later assignments.
                asignandoCostos = false;
            }
            catch (Exception ex)
            {
                asignandoCostos = false;
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                   ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.OK).Show();
            }
        }

        private void ViewModel_OnInvalidAsignacionDeCosto(object sender, EventArgs e)
        {
            try
            {
                // The view model passes the exception as sender; anything else is ignored.
                if (sender is Exception)
                {
                    // Set during the forced AE assignment so no combo-driven assignment can start
                    // in the middle of it.
                    asignandoCostos = true;
                    // Se traspasa a centro "AE" 
                    vm.GrdMgr.CellComboBoxSelectionChanged -= GrdMgr_CellComboBoxSelectionChanged;
                    vm.asignarCentroDeCosto(new ResultadoImputacion { CentroCosto = "AE" });
                    vm.GrdMgr.CellComboBoxSelectionChanged += GrdMgr_CellComboBoxSelectionChanged;
                    asignandoCostos = false;

                    var messageBoxInvalidCC = new UcZalvovexMessageBox();
                    // The combo is moved only after the user closes the message, in
                    // messageBoxInvalidCC_OnClosedEvent.
                    messageBoxInvalidCC.OnClosedEvent += messageBoxInvalidCC_OnClosedEvent;
                    messageBoxInvalidCC.showChildWindow((sender as Exception).Message);
                }
            }
            catch (Exception ex)
            {
                asignandoCostos = false;
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                   ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.OK).Show();
            }
        }

        private void messageBoxInvalidCC_OnClosedEvent(MessageBoxResult result)
        {
            try
            {
                #region Localizar la celda en edición
                // Same structural lookup as in ImputacionCosto_Cerrar; it relies on the assignment
                // cell still being active.
                var container = xamGridLineas.ActiveCell.Control as CellControl;
                var ccContainer = container.Content as Grid;
                var comboBox = ccContainer.Children[0] as ComboBox;
                #endregion

                // Se traspasa a centro "AE" 
                comboBox.SelectedIndex = 2;
                comboBox.Focus();
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                    ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.OK).Show();
            }
        }

        public void validarCentrosDeCostos(EmpresaBCtl empresaBCtl)
        {
            vm.validarCentrosDeCostos(empresaBCtl);

            // Each row selector is refreshed after the view model's validation.
            foreach (var row in xamGridLineas.Rows)
            {
                vm.GrdMgr.setRowSelector(row);
            }
        }

        private void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                // Summary rows carry no line, so the images are set only for data rows.
                if (e.Row.Data != null && !(e.Row is Infragistics.Controls.Grids.Primitives.SummaryRow))
                {
                    vm.setImgEstadoEntrega(e.Row.Data as PedidoDeCompraLin);
                    vm.setImgAsignacionDeCosto(e.Row.Data as PedidoDeCompraLin);
                }
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        private void Grid_CellClicked(object sender, CellClickedEventArgs e)
        {
            try
            {
                // Clic en estado de línea:
                if (e.Cell.Column.Key == "ImgEstadoEntrega")
                {
                    var hpEstadoEntrega = (e.Cell.Control.Content as HyperlinkButton);
                    if (hpEstadoEntrega.IsMouseOver && vm.LineaSeleccionada != null)
                    {
                        if (vm.LineaSeleccionada.EstadoEntrega == "TP")
                        {
                            return;
                        }
                        // Instanciar control de estado de línea de pedido
                        var ucEstadoPCompraLinea = new UcEstadoPCompraLinea(vm.LineaSeleccionada.CodEmpresa, vm.LineaSeleccionada.TipoDocumento,
                                                                   vm.LineaSeleccionada.NroCorrelativo, vm.LineaSeleccionada.NroLinea,
                                                                   vm.LineaSeleccionada.IdArticulo, vm.LineaSeleccionada.UmCod, false);

                        ucEstadoPCompraLinea.setDatosPCompraLinea(NroPedido, FechaPedido, vm.LineaSeleccionada.FechaEntrega, vm.LineaSeleccionada.Cantidad,
                                                                     vm.LineaSeleccionada.PrecioMonedaOrigen, vm.LineaSeleccionada.Descuento,
                                                                     vm.LineaSeleccionada.ImporteMonedaOrigen, vm.LineaSeleccionada.CantPendCancelada);
                        
                        var chWEstadoPCompraLin = new ZalvovexChildWindow(Utility.Translator.Translate("Consulta estado de línea de Pedido de Compra"), ucEstadoPCompraLinea);
                        // The handler reads vm.LineaSeleccionada when the window closes, not the
                        // line captured when it opened.
                        chWEstadoPCompraLin.Closed += (object winSender, EventArgs winArgs) =>
                        {
                            // Se actualiza el estado de entrega según la línea ([CR] Cantidad Recibida, [PR] Parcialmente Recibida, o [EX] Excedida)
                            if (vm.LineaSeleccionada.EstadoEntrega != "CC")
                            {
                                decimal cantidadPedida = vm.LineaSeleccionada.Cantidad;
                                decimal cantidadRecibida = ucEstadoPCompraLinea.CantRecibida;
                                if (cantidadRecibida == decimal.Zero)
                                {
                                    // [TP] Totalmente Pendiente
                                    vm.LineaSeleccionada.EstadoEntrega = "TP";
                                }
                                else if (cantidadPedida == cantidadRecibida)
                                {
                                    // [CR] Cantidad Recibida
                                    vm.LineaSeleccionada.EstadoEntrega = "CR";
                                }
                                else if (cantidadPedida > cantidadRecibida)
                                {
                                    // [PR] Parcialmente Recibida
                                    vm.LineaSeleccionada.EstadoEntrega = "PR";
                                }
                                else if (cantidadPedida < cantidadRecibida)
                                {
                                    // [EX] Excedida
                                    vm.LineaSeleccionada.EstadoEntrega = "EX";
                                }
                                vm.setImgEstadoEntrega(vm.LineaSeleccionada);
                            }

                            // Como en el control ucEstadoPCompraLinea se pueden modificar los datos del pedido, activamos el evento de actualización del panel de cabecera
                            if (OnRelacionesDeshechas != null)
                            {
                                OnRelacionesDeshechas(vm.LineaSeleccionada, null);
                            }
                        };
                        chWEstadoPCompraLin.Show();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors here go to the view model's InformException instead of a message box.
                vm.InformException = ex;
            }
        }

        private void Grid_CellEnteringEditMode(object sender, BeginEditingCellEventArgs e)
        {
            try
            {
                // Changing the article is cancelled unless the line is totally pending (TP).
                if (e.Cell.Column.Key == "IdArticulo")
                {
                    // Permitir la edición solo si la línea está totalmente pendiente
                    e.Cancel = (vm.LineaSeleccionada.EstadoEntrega != "TP");
                }

                var pedidoDeCompraLin = e.Cell.Row.Data as PedidoDeCompraLin;
                if (pedidoDeCompraLin != null)
                {
                    // Snapshot of price, IVA code and article when editing starts. The IVA
                    // conversion on exit and the article selection handler compare against it.
                    vm.PrecioOrigenAnterior = pedidoDeCompraLin.PrecioMonedaOrigen;
                    vm.TipoIVAAnterior = pedidoDeCompraLin.CodTipoIva;
                    vm.IdArticuloAnterior = pedidoDeCompraLin.IdArticulo;
                }
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        private void Grid_CellEnteredEditMode(object sender, EditingCellEventArgs e)
        {
            try
            {
                // The article editor's OnSelect handler is attached each time the cell enters edit
                // mode.
                if (e.Cell.Column.Key == "IdArticulo")
                {
                    var ucCodeDescriptionAlmArticulo = e.Editor as UcCodeDescription;
                    if (ucCodeDescriptionAlmArticulo != null)
                    {
                        ucCodeDescriptionAlmArticulo.OnSelect += ucCodeDescriptionAlmArticulo_OnSelect;
                    }
                }
                else if (e.Cell.Column.Key == "Cantidad" && vm.LineaSeleccionada != null)
                {
                    var pedidoDeCompraLin = vm.LineaSeleccionada;
                    // The quantity before editing, used to detect a change and to restore it if
                    // the user rejects an overrun.
                    pedidoDeCompraLin.Cantidad_Original = pedidoDeCompraLin.Cantidad;
                    if (e.Editor is Infragistics.Controls.Editors.XamNumericInput)
                    {
                        (e.Editor as Infragistics.Controls.Editors.XamNumericInput).LostFocus += (numSender, numArgs) =>
                        {
                            // The check runs only when the quantity really changed. The handler is
                            // subscribed before verificarCambioEnCantidad so an event raised by
                            // that call reaches it, and it unsubscribes itself.
                            if (pedidoDeCompraLin.Cantidad_Original != pedidoDeCompraLin.Cantidad)
                            {
                                lock (this)
                                {
                                    vm.OnSobrepasoUniPedidas += ViewModel_OnSobrepasoUniPedidas;
                                    vm.verificarCambioEnCantidad(pedidoDeCompraLin);
                                }
                            }
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                    ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.OK).Show();
            }
        }

        private void ViewModel_OnSobrepasoUniPedidas(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    // A one-shot subscription: it is removed first, so each quantity check shows
                    // at most one question.
                    vm.OnSobrepasoUniPedidas -= ViewModel_OnSobrepasoUniPedidas;

                    var pedidoDeCompraLin = sender as PedidoDeCompraLin;

                    if (pedidoDeCompraLin == null)
                    {
                        return;
                    }

                    var messageBox = new ChWinZalvovexMessageBox(TITLE_INFO, MESSAGE_CANTIDAD_PEDIDO, Constantes.InformMessageType.Question,
                                                           Constantes.InformMessageButton.YesNo,
                                                           ChWinZalvovexMessageBox.FocusButton.Yes, false);
                    // Yes keeps the new quantity and marks the line as exceeded (EX); No restores
                    // the quantity saved on entering the cell.
                    messageBox.OnChWinZalvovexMessageBoxClosed += (result) =>
                    {
                        if (result == MessageBoxResult.Yes)
                        {
                            pedidoDeCompraLin.EstadoEntrega = "EX";
                            vm.setImgEstadoEntrega(pedidoDeCompraLin);
                        }
                        else
                        {
                            pedidoDeCompraLin.Cantidad = pedidoDeCompraLin.Cantidad_Original;
                        }
                    };

                    messageBox.Show();
                }
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        private void ViewModel_OnException(object sender, EventArgs e)
        {
            // Shows the message only when the sender is an Exception.
            if (sender is Exception)
            {
                new UcZalvovexMessageBox().showChildWindow(((Exception)sender).Message);
            }
        }

        private void ucCodeDescriptionAlmArticulo_OnSelect(object sender, EventArgs e)
        {
            try
            {
                var almArticulo = (sender as CodeDescription).SelectedObject as AlmArticulo;
                // Reselecting the article already on the line does nothing. Updating
                // IdArticuloAnterior first keeps a repeated OnSelect from applying the data twice.
                if (almArticulo != null && almArticulo.IdArticulo != vm.IdArticuloAnterior)
                {
                    vm.IdArticuloAnterior = almArticulo.IdArticulo;
                    vm.setDatosArticulo(almArticulo);
                }
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                    ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.OK).Show();
            }

        }

        private void ucCodeDescriptionProyecto_OnSelect(object sender, EventArgs e)
        {
            try
            {
                if (vm.LineaSeleccionada != null)
                {
                    var obraBCtl = (sender as CodeDescription).SelectedObject as ObraBCtl;
                    if (obraBCtl != null)
                    {
                        var tpreCod = String.Empty;
                        // Takes the TPreCod of the first budget with ObrTPreCos set; with none,
                        // the code stays an empty string.
                        foreach (var pre in obraBCtl.Presupuestos)
                        {
                            if (pre.ObrTPreCos)
                            {
                                tpreCod = pre.TPreCod;
                                break;
                            }
                        }

                        // Assigns only when the chosen project differs from both the line's
                        // project and its warehouse project.
                        if (vm.LineaSeleccionada.CodProyecto != obraBCtl.Codigo &&
                            vm.LineaSeleccionada.CodAlmacenProyecto != obraBCtl.Codigo)
                        {
                            // Se asigna o modifica el código de obra en línea
                            vm.asignarProyecto(obraBCtl.Codigo, obraBCtl.ObrCodM, tpreCod);

                            // A new project clears the chapter and unit in the session and sets
                            // the contract to 0.
                            setRelatedTo(obraBCtl.Codigo, tpreCod, null, null, 0);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                    ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.OK).Show();
            }
        }

        private void ucCodeDescriptionUnitario_OnSelect(object sender, EventArgs e)
        {
            try
            {
                if (vm.LineaSeleccionada != null)
                {
                    var unitario = (sender as CodeDescription).SelectedObject as AcopiodeNecesidades;
                    // Se asigna la cadena de texto devuelta por la imputación del unitario
                    vm.asignarUnitario(unitario.DescripcionUnitario);
                }
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                    ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.OK).Show();
            }
        }
        #endregion


        #region Relacionar panel Líneas con Presupuestos
        /// <summary>
        /// Each of the five Pedido* keys is added or overwritten, so the session always holds the
        /// last context set. Null codes are stored as null values and the contract as an int.
        /// </summary>
        private void setRelatedTo(string codProyecto, string codPresupuesto, string codCapitulo, string codUnidadObra, int nroContrato)
        {
            // Inserción de datos en sesión
            if (!UcCodeDescription.Session.ContainsKey("PedidoProyecto"))
            {
                UcCodeDescription.Session.Add("PedidoProyecto", codProyecto);
            }
            else
            {
                UcCodeDescription.Session["PedidoProyecto"] = codProyecto;
            }

            if (!UcCodeDescription.Session.ContainsKey("PedidoPresupuesto"))
            {
                UcCodeDescription.Session.Add("PedidoPresupuesto", codPresupuesto);
            }
            else
            {
                UcCodeDescription.Session["PedidoPresupuesto"] = codPresupuesto;
            }

            if (!UcCodeDescription.Session.ContainsKey("PedidoCapitulo"))
            {
                UcCodeDescription.Session.Add("PedidoCapitulo", codCapitulo);
            }
            else
            {
                UcCodeDescription.Session["PedidoCapitulo"] = codCapitulo;
            }

            if (!UcCodeDescription.Session.ContainsKey("PedidoUnidadObra"))
            {
                UcCodeDescription.Session.Add("PedidoUnidadObra", codUnidadObra);
            }
            else
            {
                UcCodeDescription.Session["PedidoUnidadObra"] = codUnidadObra;
            }

            if (!UcCodeDescription.Session.ContainsKey("PedidoContrato"))
            {
                UcCodeDescription.Session.Add("PedidoContrato", nroContrato);
            }
            else
            {
                UcCodeDescription.Session["PedidoContrato"] = nroContrato;
            }
        }
        #endregion

        public void setValoresPorDefecto(Row activeRow, string codEmpresa, string monedaEmpresa, string codIvaProveedor, PedidoDeCompraLin ultPedidoDeCompraLin,
                                         string tipoAsignacion, string codProyecto, string codProyectoUsr, string codPresupuesto)
        {
            // Establecemos los valores por defecto para la línea nueva
            var pedidoDeCompraLinAdding = activeRow.Data as PedidoDeCompraLin;
            // Does nothing unless the active row's data is a purchase order line.
            if (pedidoDeCompraLinAdding != null)
            {
                vm.setValoresPorDefecto(pedidoDeCompraLinAdding, codEmpresa, monedaEmpresa, codIvaProveedor, ultPedidoDeCompraLin,
                                        tipoAsignacion, codProyecto, codProyectoUsr, codPresupuesto);
                // Runs after the view model fills the defaults, so the session gets the new line's
                // project context.
                setRelatedTo(pedidoDeCompraLinAdding.Proyecto, pedidoDeCompraLinAdding.CodPresupuesto,
                            pedidoDeCompraLinAdding.CodCapitulo, pedidoDeCompraLinAdding.CodDescompuesto, pedidoDeCompraLinAdding.CodContrato);
            }
        }

        public void actualizarValoresClaveEnLineas(EmpresaBCtl empresaBCtl)
        {
            vm.actualizarValoresClaveEnLineas(empresaBCtl);
        }

        private void Grid_CellExitedEditMode(object sender, CellExitedEditingEventArgs e)
        {
            try
            {
                // Only lines that are new or modified are recalculated; unchanged loaded lines
                // keep their stored amount.
                if (e.Cell.Column.Key == "Cantidad" || e.Cell.Column.Key == "PrecioMonedaOrigen" || e.Cell.Column.Key == "Descuento")
                {
                    var pedidoDeCompraLin = e.Cell.Row.Data as PedidoDeCompraLin;
                    if (pedidoDeCompraLin != null)
                    {
                        if (pedidoDeCompraLin.PersistenceState == PersistenceStateEnum.New ||
                            pedidoDeCompraLin.PersistenceState == PersistenceStateEnum.Modified)
                        {
                            // Discount is capped at 100; values below 0 are not changed.
                            if (pedidoDeCompraLin.Descuento > 100)
                            {
                                pedidoDeCompraLin.Descuento = 100;
                            }

                            // Amount = quantity × price × (1 − discount/100), rounded to 2
                            // decimals away from zero. For example, 3 × 12.50 × 0.90 = 33.75.
                            pedidoDeCompraLin.ImporteMonedaOrigen = MathExt.Round(pedidoDeCompraLin.Cantidad * pedidoDeCompraLin.PrecioMonedaOrigen * (1 - (pedidoDeCompraLin.Descuento / 100)), 2, Zalvovex.Renrerix.Utils.MidpointRounding.AwayFromZero);
                        }
                    }
                }

                if (e.Cell.Column.Key == "CodTipoIva")
                {
                    var pedidoDeCompraLin = e.Cell.Row.Data as PedidoDeCompraLin;
                    var empresaBCtl = vm.devolverEmpresa();
                    // The price conversion applies only when the company's purchase prices include
                    // IVA and IVA is not a cost.
                    if (empresaBCtl != null && empresaBCtl.PreciosCompraConIVAIncluido && !empresaBCtl.IVAEnComprasEsCoste)
                    {
                        if (pedidoDeCompraLin != null)
                        {
                            if (pedidoDeCompraLin.PersistenceState == PersistenceStateEnum.New ||
                            pedidoDeCompraLin.PersistenceState == PersistenceStateEnum.Modified)
                            {
                                // Needs a non-zero price and an IVA code. It also needs the price
                                // or the code to differ from the snapshot taken on entering the
                                // cell, so leaving the cell unchanged converts nothing.
                                if (pedidoDeCompraLin.PrecioMonedaOrigen != 0 &&
                                    !String.IsNullOrWhiteSpace(pedidoDeCompraLin.CodTipoIva))
                                {
                                    if (vm.PrecioOrigenAnterior != pedidoDeCompraLin.PrecioMonedaOrigen ||
                                        vm.TipoIVAAnterior != pedidoDeCompraLin.CodTipoIva)
                                    {
                                        decimal precioConIVA = pedidoDeCompraLin.PrecioMonedaOrigen;
                                        // If this same line was converted last and its price is
                                        // still the converted one, the gross price is rebuilt with
                                        // the old IVA code first. This keeps a code change from
                                        // taking IVA out twice.
                                        if (ReferenceEquals(lineaPrecioSinIVA, pedidoDeCompraLin) && precioSinIVA == pedidoDeCompraLin.PrecioMonedaOrigen && !String.IsNullOrWhiteSpace(codIvaPrecioSinIVA))
                                        {
                                            precioConIVA = pedidoDeCompraLin.PrecioMonedaOrigen * (vm.devolverTipoIVA(codIvaPrecioSinIVA) / 100 + 1);
                                        }
                                        // Net price = gross / (rate/100 + 1), rounded to 6
                                        // decimals. For example, 121 at 21% gives 100.000000.
                                        // Changing that line to a 10% code rebuilds 100 × 1.21 =
                                        // 121 and gives 110.000000.
                                        pedidoDeCompraLin.PrecioMonedaOrigen = MathExt.Round(precioConIVA / (vm.devolverTipoIVA(pedidoDeCompraLin.CodTipoIva) / 100 + 1), 6, Zalvovex.Renrerix.Utils.MidpointRounding.AwayFromZero);
                                        pedidoDeCompraLin.ImporteMonedaOrigen = MathExt.Round(pedidoDeCompraLin.Cantidad * pedidoDeCompraLin.PrecioMonedaOrigen * (1 - (pedidoDeCompraLin.Descuento / 100)), 2, Zalvovex.Renrerix.Utils.MidpointRounding.AwayFromZero);
                                        // The snapshot and the last-converted fields are updated
                                        // so the next exit compares against the converted values.
                                        vm.PrecioOrigenAnterior = pedidoDeCompraLin.PrecioMonedaOrigen;
                                        vm.TipoIVAAnterior = pedidoDeCompraLin.CodTipoIva;
                                        lineaPrecioSinIVA = pedidoDeCompraLin;
                                        precioSinIVA = pedidoDeCompraLin.PrecioMonedaOrigen;
                                        codIvaPrecioSinIVA = pedidoDeCompraLin.CodTipoIva;
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                    ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.OK).Show();
            }
        }

        private void Grid_SelectedRowsCollectionChanged(object sender, SelectionCollectionChangedEventArgs<SelectedRowsCollection> e)
        {
            try
            {
                // Each entry comes from an as cast on the row data.
                selectedLines = (from r in e.NewSelectedItems
                                 select r.Data as PedidoDeCompraLin).ToList();
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                   ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.OK).Show();
            }
        }

        private void GrdMgr_EndCreateContextMenu(object sender, EventArgs e)
        {
            if (vm.GrdMgr.ContextMenu != null)
            {
                var menuItemCancel = new XamMenuItem()
                {
                    Name = MENU_ITEM_POCANCEL,
                    Header = Utility.Translator.Translate("Cancelar cantidad pendiente de recibir")
                };
                menuItemCancel.Click += menuItemCancel_Click;
                // Inserted at index 1. The Opening handler reads Items[1], so the item must keep
                // that position.
                vm.GrdMgr.ContextMenu.Items.Insert(1, menuItemCancel);
                vm.GrdMgr.ContextMenu.Opening += GrdMgrContextMenu_Opening;
            }
        }

        private void GrdMgrContextMenu_Opening(object sender, Infragistics.Controls.Menus.OpeningEventArgs e)
        {
            try
            {
                var menuItemCancel = vm.GrdMgr.ContextMenu.Items[1] as XamMenuItem;

                // Detección de estados de línea
                if (selectedLines == null || selectedLines.Count == 0)
                {
                    menuItemCancel.IsEnabled = false;
                    menuItemCancel.Icon = null;
                }
                else if (selectedLines.FirstOrDefault(p => p.EstadoEntrega != "TP" &&
                                                           p.EstadoEntrega != "PR" && p.EstadoEntrega != "CC") == null)
                {
                    menuItemCancel.IsEnabled = true;
                    // Only the first selected line decides the mode. If it is already cancelled,
                    // the Tag is S and a click undoes cancellation; otherwise the Tag is N and a
                    // click cancels.
                    if (selectedLines.First().CantPendCancelada)
                    {
                        menuItemCancel.Icon = ImageManager.Instance.crearImagen("General/check-green.png");
                        menuItemCancel.Tag = "S";
                    }
                    else
                    {
                        menuItemCancel.Icon = ImageManager.Instance.crearImagen("General/check-gray.png");
                        menuItemCancel.Tag = "N";
                    }
                }
                else
                {
                    // Tag is cleared so a click on a disabled item does nothing.
                    menuItemCancel.IsEnabled = false;
                    menuItemCancel.Icon = null;
                    menuItemCancel.Tag = null;
                }

            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                   ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.OK).Show();
            }
        }

        private void menuItemCancel_Click(object sender, EventArgs e)
        {
            try
            {
                var menuItemCancel = sender as XamMenuItem;
                // A null Tag, set when the selection is not allowed, leaves everything unchanged.
                if (menuItemCancel != null && menuItemCancel.Tag != null)
                {
                    if (selectedLines != null)
                    {
                        // Marcar o desmarcar la cancelación de la cantidad pendiente
                        var optionSel = menuItemCancel.Tag.ToString();
                        selectedLines.ForEach(pedidoDeCompraLin =>
                        {
                            // Undoing cancellation clears the flag but does not reset the state
                            // here. Cancelling sets the flag and the state CC on every selected
                            // line.
                            if (optionSel == "S")
                            {
                                pedidoDeCompraLin.CantPendCancelada = false;
                            }
                            else
                            {
                                pedidoDeCompraLin.CantPendCancelada = true;
                                pedidoDeCompraLin.EstadoEntrega = "CC";
                            }
                            vm.setImgEstadoEntrega(pedidoDeCompraLin);
                        });

                        // Verificar si el pedido debe ser desconfirmado
                        if (optionSel == "S")
                        {
                            // Only after undoing, the view model rechecks the delivery states of
                            // the affected lines.
                            vm.verificarEstadoEntrega(selectedLines);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                   ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.OK).Show();
            }
        }
        #region Métodos para el control externo
        
        public void setPedidoConfirmado()
        {
            vm.setPedidoConfirmado();
        }

        public bool existenCambiosEnLineas()
        {
            // Returns false before init(), when there is no GridManager yet.
            return (vm.GrdMgr != null && vm.GrdMgr.HasDataChanged);
        }

        public BusinessContainer<PedidoDeCompraLin> getPedidoLineas()
        {
            return vm.PedidoLineas;
        }

        public bool isValidPedidoLineas(out String error)
        {
             return vm.isValidPedidoLineas(out error);
        }

        public void setTipoCambio(decimal tipoCambio)
        {
            vm.setTipoCambio(tipoCambio);
        }

        #endregion
        #region Funciones IUserControlManager

        public void objectToScreen(PedidoDeCompra pedidoDeCompra)
        {
            // The exchange rate is always set, but the grid is filled only once init() has created
            // the GridManager.
            vm.setTipoCambio(pedidoDeCompra.TipoCambio);

            #region Objeto en grid
            if (vm.GrdMgr != null)
            {
                vm.objectToScreen(pedidoDeCompra);
            }
            #endregion
        }

        public void screenToObject(ref PedidoDeCompra pedidoDeCompra)
        {
            #region Grid a objeto

            vm.screenToObject(ref pedidoDeCompra);
            
            #endregion
        }

        /// <summary>
        /// Depth-first search of the visual tree. It matches only the exact runtime type, so
        /// subclasses don't count, and returns the first match or null.
        /// </summary>
        private object getControl(DependencyObject dependencyObject, Type type)
        {
            object resultado = null;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(dependencyObject); i++)
            {
                if (VisualTreeHelper.GetChild(dependencyObject, i).GetType() != type)
                {
                    resultado = this.getControl(VisualTreeHelper.GetChild(dependencyObject, i), type);
                }
                else
                {
                    resultado = VisualTreeHelper.GetChild(dependencyObject, i);
                }

                if (resultado != null)
                {
                    break;
                }
            }
            return resultado;
        }

        public bool Dispose()
        {
            // Releases nothing and always returns true.
            return true;
        }

        public string getName()
        {
            return this.Name;
        }

        public void setFocus()
        {
            xamGridLineas.Focus();
        }

        public void regionalizar()
        {
            // Does nothing until the first Loaded event has run.
            if (loaded)
            {
                Estilizar.recorrerControles(this.Content);
            }
        }

        /// <summary>
        /// Read in the constructor when the view model is initialised.
        /// </summary>
        public string ScreenId { get; set; }
        #endregion

        public void setEmpresaInfo(EmpresaBCtl empresaBCtl)
        {
            vm.setEmpresaInfo(empresaBCtl);
        }

        public bool existeEmpresaBCtl()
        {
            return vm.existeEmpresaBCtl();
        }
    }
}
