/*
 * Hosts the editable grid of purchase invoice lines and hands most work to a view model taken from
 * the control's resources, so the parent invoice screen reaches the lines only through the public
 * methods here. After construction, init must run to build the GridManager and hook the grid,
 * combo and view-model events; until then GrdMgr is null. Choosing a cost centre in a line's combo
 * opens a child window for a project or for personnel, and the busy flag asignandoCostos, cleared
 * when that window closes, keeps a second window from opening. When the company enters purchase
 * prices with VAT included, leaving the VAT code cell turns the entered gross amount into a net
 * base.
 */
using Infragistics.Controls.Grids;
using Infragistics.Controls.Menus;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Utils;
using MidpointRounding = Zalvovex.Renrerix.Utils.MidpointRounding;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.FacturasCompra
{
    public partial class UcFacturasCompraEditLin : UserControl, IUserControlManager
    {
        /// <summary>
        /// View model declared as the "ViewModel" resource in XAML; the grid manager, the lines and
        /// the validation state all live there.
        /// </summary>
        private FacturasCompraEditLinViewModel vm;
        /// <summary>
        /// Set by the first Loaded event so that later Loaded events skip restyling; regionalizar
        /// also checks it.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Busy flag while a cost-centre dialog is open or the view model is clearing an invalid
        /// assignment; asignarCentroDeCosto returns at once while it is true.
        /// </summary>
        private bool asignandoCostos;
        /// <summary>
        /// Remembers the line whose base was last converted from gross to net, with that net result
        /// and the VAT code used, so a later VAT code change on the same line can rebuild the gross
        /// amount first.
        /// </summary>
        private FacturaDeCompraLinea lineaBaseSinIVA;
        private decimal baseSinIVA;
        private string codIvaBaseSinIVA;

        /// <summary>
        /// Exposes the view model's grid manager; null until init has run.
        /// </summary>
        public GridManager GrdMgrLineas { get { return vm.GrdMgr; } }

        public string ScreenId { get; set; }

        /// <summary>
        /// The view model is fetched only after InitializeComponent, because that call fills the
        /// resource dictionary. VAT types are loaded here, before any line is shown.
        /// </summary>
        public UcFacturasCompraEditLin()
        {
            InitializeComponent();
            vm = (FacturasCompraEditLinViewModel)this.Resources["ViewModel"];
            vm.init(this.Dispatcher, ScreenId);
            vm.actualizaTiposIVA();
            loaded = false;
            asignandoCostos = false;
            
        }
        /// <summary>
        /// Builds the grid manager over xamGridLineas and subscribes the handlers before
        /// initGridLineas, so rows created while the grid fills already pass through
        /// Grid_InitializeRow.
        /// </summary>
        public void init()
        {   
            vm.GrdMgr = new GridManager(xamGridLineas);

            vm.GrdMgr.Grid.InitializeRow += new EventHandler<InitializeRowEventArgs>(Grid_InitializeRow);
            vm.GrdMgr.Grid.CellEnteringEditMode += new EventHandler<BeginEditingCellEventArgs>(Grid_CellEnteringEditMode);
            vm.GrdMgr.Grid.CellExitedEditMode += new EventHandler<CellExitedEditingEventArgs>(Grid_CellExitedEditMode);
            vm.GrdMgr.CellComboButton_Click +=new EventHandler<GridManager.CellEventArgs>(GrdMgr_CellComboButton_Click);
            vm.GrdMgr.CellComboBoxSelectionChanged += new GridManager.CellComboBoxSelectionChangedEventHandler(GrdMgr_CellComboBoxSelectionChanged);
            vm.OnInvalidImputacionDeCosto += new EventHandler<EventArgs>(ViewModel_OnInvalidImputacionDeCosto);

            vm.initGridLineas();
        }
        /// <summary>
        /// Loaded can fire again each time the control is put back into the visual tree, and the
        /// flag limits the styling pass to the first time. Errors are shown in a message box
        /// instead of leaving the event.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded)
                    return;

                loaded = true;
                this.regionalizar();
            }
            catch (Exception ex)
            {
                (new UcZalvovexMessageBox()).showChildWindow(ex.Message);
            }
        }
        /// <summary>
        /// Summary rows also carry data but are not invoice lines, so only real rows get their
        /// cost-centre image set.
        /// </summary>
        private void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                if (e.Row.Data!=null && !(e.Row is Infragistics.Controls.Grids.Primitives.SummaryRow))
                    vm.setImgCentroDeCosto(e.Row.Data as FacturaDeCompraLinea);
            }
            catch (Exception ex)
            {
                (new UcZalvovexMessageBox()).showChildWindow(ex.Message);
            }
        }
        /// <summary>
        /// Pressing the combo's button reopens the dialog for the cost-centre type the selected
        /// line already has. It passes false so that a blank type clears nothing.
        /// </summary>
        private void GrdMgr_CellComboButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (vm.LineaSeleccionada!= null)
                    this.asignarCentroDeCosto(vm.LineaSeleccionada.CentroCosto, false);
            }
            catch (Exception ex)
            {
                (new UcZalvovexMessageBox()).showChildWindow(ex.Message);
            }
        }
        private void GrdMgr_CellComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Requiring removed items skips the first selection a combo makes when it is
                // filled, so only a change from one value to another opens a dialog. The added
                // item is a key/value pair whose key is the cost-centre code, such as "OB" or
                // "GP".
                if (e.AddedItems.Count > 0 && vm.LineaSeleccionada != null && e.RemovedItems.Count > 0)
                    this.asignarCentroDeCosto(((KeyValuePair<object, object>)e.AddedItems[0]).Key.ToString(), true);
            }
            catch (Exception ex)
            {
                (new UcZalvovexMessageBox()).showChildWindow(ex.Message);
            }
        }
        /// <summary>
        /// The lock makes checking and setting the busy flag a single step, so two calls cannot
        /// both pass the check.
        /// </summary>
        private void asignarCentroDeCosto(string tipoCentroCosto, bool isComboBoxSelectionChanged)
        {
            lock (this)
            {
                if (asignandoCostos)
                    return;

                asignandoCostos = true;
            }

            // For "OB" and "GP" the method returns with the flag still set; ImputacionCosto_Cerrar
            // clears it when the dialog window closes.
            switch (tipoCentroCosto)
            {
                case "OB":
                    UcImputacionObraCodeDes ucObra = new UcImputacionObraCodeDes();
                    ucObra.Aceptar += new EventHandler(this.ImputacionCosto_Aceptar);
                    // ImputacionCosto_Aceptar receives the dialog's result as sender, and
                    // ImputacionCosto_Cerrar restores the combo if the window was cancelled.
                    ZalvovexChildWindow childWindowObra = new ZalvovexChildWindow(Utility.Translator.Translate("Asignación de proyecto"), ucObra);
                    childWindowObra.Closed += new EventHandler(this.ImputacionCosto_Cerrar);
                    childWindowObra.Show();
                    return;

                case "GP":
                    UcImputacionGastoPersonal ucGP = new UcImputacionGastoPersonal();
                    ucGP.Aceptar += new EventHandler(this.ImputacionCosto_Aceptar);
                    ZalvovexChildWindow childWindowGP = new ZalvovexChildWindow(Utility.Translator.Translate("Asignación de Personal"), ucGP);
                    childWindowGP.Closed += new EventHandler(this.ImputacionCosto_Cerrar);
                    childWindowGP.Show();
                    return;
                
                case " ":
                    // Si cambia el valor del combo y se selecciona la opción vacía del CC, se asigna el CC
                    if (isComboBoxSelectionChanged) 
                        vm.asignarCentroDeCosto(new ResultadoImputacion());
                    break;

                default:
                    return;
            }

            // Reached only from the blank case, which needs no dialog, so the flag is released
            // here.
            asignandoCostos = false;
        }
        /// <summary>
        /// The sender is cast to ResultadoImputacion. If the view model rejects it, it raises
        /// OnInvalidImputacionDeCosto, which is handled below.
        /// </summary>
        private void ImputacionCosto_Aceptar(object sender, EventArgs e)
        {
            try
            {
                vm.verificarCentroDeCosto(sender as ResultadoImputacion);
            }
            catch (Exception ex)
            {
                (new UcZalvovexMessageBox()).showChildWindow(ex.Message);
            }
        }
        private void ImputacionCosto_Cerrar(object sender, EventArgs e)
        {
            try
            {
                // The combo is the first child of the Grid inside the active cell's control, so a
                // cell must still be active when the window closes.
                ComboBox cmb = ((xamGridLineas.ActiveCell.Control as CellControl).Content as Grid).Children[0] as ComboBox;
                
                ZalvovexChildWindow childWindow = sender as ZalvovexChildWindow;
                if (childWindow != null)
                {
                    // On cancel the combo is set back to match what the line actually holds. No
                    // worker and no project gives index 2 and a blank code; a worker number above
                    // zero gives index 1 and "GP"; otherwise a project gives index 0 and "OB". A
                    // worker takes precedence when both are set.
                    if (childWindow.DialogResult == false && vm.LineaSeleccionada != null)
                    {
                        // The handler is detached so that setting SelectedIndex does not re-enter
                        // asignarCentroDeCosto and open another dialog. Removing a new delegate
                        // works because delegates with the same target and method compare equal.
                        vm.GrdMgr.CellComboBoxSelectionChanged -= new GridManager.CellComboBoxSelectionChangedEventHandler(GrdMgr_CellComboBoxSelectionChanged);
                        if (vm.LineaSeleccionada.GPTrabajador < 1 && string.IsNullOrWhiteSpace(vm.LineaSeleccionada.Obra))
                        {
                            cmb.SelectedIndex = 2;
                            vm.LineaSeleccionada.CentroCosto = " ";
                        }
                        else if (vm.LineaSeleccionada.GPTrabajador > 0)
                        {
                            cmb.SelectedIndex = 1;
                            vm.LineaSeleccionada.CentroCosto = "GP";
                        }
                        else if (!string.IsNullOrWhiteSpace(vm.LineaSeleccionada.Obra))
                        {
                            cmb.SelectedIndex = 0;
                            vm.LineaSeleccionada.CentroCosto = "OB";
                        }
                        // Marks the line as changed so the restored code is saved with the
                        // invoice.
                        vm.LineaSeleccionada.PersistenceState = PersistenceStateEnum.Modified;
                        vm.GrdMgr.CellComboBoxSelectionChanged += new GridManager.CellComboBoxSelectionChangedEventHandler(GrdMgr_CellComboBoxSelectionChanged);
                    }
                }
                cmb.Focus();
                // Cleared on both the normal and the exception path, so the combo can open dialogs
                // again.
                asignandoCostos = false;
            }
            catch (Exception ex)
            {
                asignandoCostos = false;
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// The view model passes the validation error as sender; any other sender is ignored.
        /// </summary>
        private void ViewModel_OnInvalidImputacionDeCosto(object sender, EventArgs e)
        {
            try 
            {
                if (sender is Exception)
                {
                    // Setting the flag and detaching the combo handler keep the reset below from
                    // starting a new dialog.
                    asignandoCostos = true;
                    vm.GrdMgr.CellComboBoxSelectionChanged -= new GridManager.CellComboBoxSelectionChangedEventHandler(GrdMgr_CellComboBoxSelectionChanged);
                    // An empty ResultadoImputacion clears the line's cost-centre assignment.
                    vm.asignarCentroDeCosto(new ResultadoImputacion());
                    vm.GrdMgr.CellComboBoxSelectionChanged += new GridManager.CellComboBoxSelectionChangedEventHandler(GrdMgr_CellComboBoxSelectionChanged);

                    asignandoCostos = false;

                    // Focus returns to the active combo only after the user closes the message,
                    // through messageBoxInvalidCC_OnClosedEvent.
                    UcZalvovexMessageBox messageBoxInvalidCC = new UcZalvovexMessageBox();
                    messageBoxInvalidCC.OnClosedEvent += new UcZalvovexMessageBox.OnClosed(this.messageBoxInvalidCC_OnClosedEvent);
                    messageBoxInvalidCC.showChildWindow(((Exception)sender).Message);
                }

            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }

        }

        private void messageBoxInvalidCC_OnClosedEvent(MessageBoxResult result)
        {
            try
            {
                ComboBox cmb = ((xamGridLineas.ActiveCell.Control as CellControl).Content as Grid).Children[0] as ComboBox;
                cmb.Focus();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        /// <summary>
        /// After the view model validates every line against the company, each row's selector is
        /// refreshed so that its state shows on screen.
        /// </summary>
        public void validarCentrosDeCostos(EmpresaBCtl empresaBCtl)
        {
            vm.validarCentrosDeCostos(empresaBCtl);
            foreach (Row row in xamGridLineas.Rows)
            {
                vm.GrdMgr.setRowSelector(row);
            }
        }

        public void setValoresPorDefecto(FacturaDeCompraLinea facturaDeCompraLinea, string codEmpresa, string monedaEmpresa, int codProveedor, string codIvaProveedor, string nroFactura, DateTime fechaFactura)
        {
            vm.setValoresPorDefecto(facturaDeCompraLinea, codEmpresa, monedaEmpresa, codProveedor, codIvaProveedor, nroFactura, fechaFactura);
        }
        public void actualizarValoresClaveEnLineas(EmpresaBCtl empresaBCtl, Zalvovex.Renrerix.Core.Terceros.ProveedorBCtl proveedorBCtl, string nroFactura, DateTime fechaFactura)
        {
            vm.actualizarValoresClaveEnLineas(empresaBCtl, proveedorBCtl, nroFactura, fechaFactura);
        }
        /// <summary>
        /// Deletion rights are recomputed after confirming, because they depend on
        /// ExisteVencimientoPago. GrdMgr must exist here, so init must have run.
        /// </summary>
        public void setFacturaConfirmada()
        {
            vm.setFacturaConfirmada();
            enableDeleteLines();
        }
        /// <summary>
        /// Returns false, rather than failing, when the grid has not been built yet.
        /// </summary>
        public bool existenCambiosEnLineas()
        {
            return vm.GrdMgr !=null && vm.GrdMgr .HasDataChanged;
        }
        public BusinessContainer<FacturaDeCompraLinea> getFacturaLineas()
        {
            return vm.FacturaLineas;
        }
        public bool isValidFacturaDeCompraLin(out string error)
        {
            return vm.isValidFacturaDeCompraLin(out error);
        }
        public void habilitarEdicion(bool existeVencimientoPago)
        {
            vm.ExisteVencimientoPago = existeVencimientoPago ;
        }
        public void setTipoCambio(decimal tipoCambio)
        {
            vm.setTipoCambio(tipoCambio);
        }
        /// <summary>
        /// The exchange rate and company are applied even before init; lines are loaded only once
        /// the grid manager exists.
        /// </summary>
        public void objectToScreen(FacturaDeCompra facturaDeCompra)
        {
            vm.setTipoCambio(facturaDeCompra.TipoCambio);
            vm.asignarEmpresa(facturaDeCompra.EmpresaFacCompra);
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

        public bool ExisteVencimientoPago { get { return vm.ExisteVencimientoPago; } }

        /// <summary>
        /// Lines may be deleted only while no payment due date exists. Each call adds one more
        /// Opening subscription when the grid has a context menu.
        /// </summary>
        private void enableDeleteLines()
        {
            vm.GrdMgr.AllowDelete = !vm.ExisteVencimientoPago;
            if (vm.GrdMgr.ContextMenu != null)
                vm.GrdMgr.ContextMenu.Opening += new EventHandler<OpeningEventArgs>(GrdMgrContextMenu_Opening);
        }
        /// <summary>
        /// The handler removes one subscription of itself, cancels this opening and sets the
        /// enabled state of the second menu item from ExisteVencimientoPago.
        /// </summary>
        private void GrdMgrContextMenu_Opening(object sender, OpeningEventArgs e)
        {
            try
            {
                vm.GrdMgr.ContextMenu.Opening -= new EventHandler<OpeningEventArgs>(GrdMgrContextMenu_Opening);
                
                // Se cancela el menú contextual del grid
                e.Cancel = true;

                XamMenuItem xamMenuItem = vm.GrdMgr.ContextMenu.Items[1] as XamMenuItem;
                xamMenuItem.IsEnabled = !vm.ExisteVencimientoPago;
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        /// <summary>
        /// The base and VAT code are saved when either cell starts editing, so
        /// Grid_CellExitedEditMode can tell whether the user changed them.
        /// </summary>
        private void Grid_CellEnteringEditMode(object sender, BeginEditingCellEventArgs e)
        {
            try
            {               
                if (e.Cell.Column.Key == "BaseImpOrigen" || e.Cell.Column.Key == "CodIva")
                {
                    // Editing of these amounts is refused once a payment due date exists.
                    e.Cancel = vm.ExisteVencimientoPago;
                    FacturaDeCompraLinea facturaDeCompraLinea = e.Cell.Row.Data as FacturaDeCompraLinea;
                    if (facturaDeCompraLinea != null)
                    {
                        vm.BaseImponibleOrigenAnterior = facturaDeCompraLinea.BaseImpOrigen;
                        vm.TipoIVAAnterior = facturaDeCompraLinea.CodIva;
                    }
                }
                
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        /// <summary>
        /// Converts a VAT-inclusive amount entered in BaseImpOrigen into a net base. This happens
        /// only on leaving the CodIva cell, only for new or modified lines with a nonzero base and
        /// a code, and only for a company whose purchase prices include VAT and whose purchase VAT
        /// is not a cost.
        /// </summary>
        private void Grid_CellExitedEditMode(object sender, CellExitedEditingEventArgs e)
        {
            try
            {
                if (e.Cell.Column.Key == "CodIva")
                {
                    FacturaDeCompraLinea facturaDeCompraLinea = e.Cell.Row.Data as FacturaDeCompraLinea;
                    EmpresaBCtl empresaBCtl = vm.devolverEmpresa();
                    if (empresaBCtl != null && empresaBCtl.PreciosCompraConIVAIncluido && !empresaBCtl.IVAEnComprasEsCoste)
                    {
                        if (facturaDeCompraLinea != null && ( facturaDeCompraLinea.PersistenceState == PersistenceStateEnum.New ||
                            facturaDeCompraLinea.PersistenceState == PersistenceStateEnum.Modified))
                        {
                            if (facturaDeCompraLinea.BaseImpOrigen != 0 && !string.IsNullOrWhiteSpace(facturaDeCompraLinea.CodIva) )
                            {
                                // Nothing is done if neither the base nor the code changed since
                                // editing began, so leaving the cell again does not divide a
                                // second time.
                                if (vm.BaseImponibleOrigenAnterior != facturaDeCompraLinea.BaseImpOrigen || vm.TipoIVAAnterior != facturaDeCompraLinea.CodIva)
                                {
                                    decimal baseConIVA = facturaDeCompraLinea.BaseImpOrigen;
                                    // If this line's base is still the net value produced last
                                    // time, the gross amount is rebuilt with the old rate before
                                    // dividing. Example: 121 at rate 21 gave 100; switching to
                                    // rate 10 rebuilds 100 × 1.21 = 121 and yields 121 / 1.10 =
                                    // 110.
                                    if (ReferenceEquals(lineaBaseSinIVA, facturaDeCompraLinea) && baseSinIVA == facturaDeCompraLinea.BaseImpOrigen && !string.IsNullOrWhiteSpace(codIvaBaseSinIVA))
                                    {
                                        baseConIVA = facturaDeCompraLinea.BaseImpOrigen * ((vm.devolverTipoIVA(codIvaBaseSinIVA) / 100) + 1);
                                    }
                                    // The rate is treated as a percentage. The result is rounded
                                    // to 2 decimals, with halves rounded away from zero.
                                    facturaDeCompraLinea.BaseImpOrigen = MathExt.Round(baseConIVA / ((vm.devolverTipoIVA( facturaDeCompraLinea.CodIva)/100) + 1), 2, MidpointRounding.AwayFromZero);
                                    // Storing the new values as the previous ones keeps a later
                                    // exit from the cell from converting again.
                                    vm.BaseImponibleOrigenAnterior = facturaDeCompraLinea.BaseImpOrigen;
                                    vm.TipoIVAAnterior = facturaDeCompraLinea.CodIva;
                                    lineaBaseSinIVA = facturaDeCompraLinea;
                                    baseSinIVA = facturaDeCompraLinea.BaseImpOrigen;
                                    codIvaBaseSinIVA = facturaDeCompraLinea.CodIva;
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
        /// <summary>
        /// Depth-first search of the visual tree below dependencyObject for the first element whose
        /// exact type equals type; derived types do not match. Returns null when none is found.
        /// </summary>
        private Object getControl(DependencyObject dependencyObject, Type type)
        {
            Object control = null;

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(dependencyObject); i++)
            {
                if ((VisualTreeHelper.GetChild(dependencyObject, i)).GetType() != type)
                    control = getControl(VisualTreeHelper.GetChild(dependencyObject, i), type);
                else
                    control = VisualTreeHelper.GetChild(dependencyObject, i);

                if (control != null)
                    break;
            }
            return control;
        }
        #region IManager
        /// <summary>
        /// Releases nothing and always reports success.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }
        public string getName()
        {
            return Name;
        }
        public void setFocus()
        {
            xamGridLineas.Focus();
        }

        /// <summary>
        /// Styling is applied only once the control has loaded; earlier calls do nothing.
        /// </summary>
        public void regionalizar()
        {
            if (loaded)
                Estilizar.recorrerControles(this.Content);
        }
        #endregion
    }
}
