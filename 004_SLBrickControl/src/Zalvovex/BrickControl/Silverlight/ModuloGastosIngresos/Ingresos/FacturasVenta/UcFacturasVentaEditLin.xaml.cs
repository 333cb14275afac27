/*
 * Code-behind for an invoice-line grid: it takes its view model from the "ViewModel" resource,
 * builds a GridManager over xamGridLineas in init, and passes the parent screen's load, save,
 * validation and default-value calls to that view model. Most of the local logic serves the
 * cost-centre column. A combo button click or a combo selection change opens a child window for a
 * project ("OB") or a personnel ("GP") assignment, and the blank option clears the assignment. The
 * asignandoCostos flag stops a second window from opening while one is active, and it is reset
 * when the window closes. When ExisteVencimientoPago is set, quantity, price and tax cells cannot
 * be edited and line deletion is turned off.
 */
using System.Collections.Generic;
using Infragistics.Controls.Grids;
using System.Windows.Media;
using Zalvovex.Renrerix.Core.Facturacion;
using Zalvovex.Renrerix.Core.Comunes;
using System.Windows;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos;
using System.Windows.Controls;
using Zalvovex.Renrerix.Core;
using Utility;
using System;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.Estilos;
using System.Windows.Input;


namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Ingresos.FacturasVenta {
    public partial class UcFacturasVentaEditLin : UserControl {

        public string ScreenId { get; set; }
        /// <summary>
        /// The view model declared as the "ViewModel" resource in XAML. It holds the lines, the
        /// GridManager and the selected line.
        /// </summary>
        private FacturasVentaEditLinViewModel vm;
        /// <summary>
        /// Null until init runs, so callers reading it earlier get null.
        /// </summary>
        public GridManager GrdMgrLineas { get { return vm.GrdMgr; } }
        /// <summary>
        /// Set on the first Loaded event, so UserControl_Loaded does its work only once and
        /// regionalizar styles nothing before then.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// True while a cost-centre window is being opened or is open. asignarCentroDeCosto checks
        /// it to drop re-entrant calls, and ImputacionCosto_Cerrar, the blank case and
        /// ViewModel_OnInvalidImputacionDeCosto clear it.
        /// </summary>
        private bool asignandoCostos;

        public UcFacturasVentaEditLin() {            
            InitializeComponent();            
            // The cast throws if the resource is missing or is of another type.
            vm = (FacturasVentaEditLinViewModel)this.Resources["ViewModel"];
            vm.init(this.Dispatcher, this.ScreenId);
            loaded = false;
            asignandoCostos = false;
        }

        /// <summary>
        /// Must run before objectToScreen, validarCentrosDeCostos, enableDeleteLines and the other
        /// members that use vm.GrdMgr. The grid manager has to exist before handlers are attached
        /// to it and before vm.initGridLineas runs.
        /// </summary>
        public void init() {
            vm.GrdMgr = new GridManager(this.xamGridLineas);
            vm.GrdMgr.Grid.CellEnteringEditMode += new System.EventHandler<Infragistics.Controls.Grids.BeginEditingCellEventArgs>(this.Grid_CellEnteringEditMode);
            vm.GrdMgr.CellComboButton_Click += new EventHandler<GridManager.CellEventArgs>(GrdMgr_CellComboButton_Click);
            vm.GrdMgr.CellComboBoxSelectionChanged += new GridManager.CellComboBoxSelectionChangedEventHandler(GrdMgr_CellComboBoxSelectionChanged);
            vm.OnInvalidImputacionDeCosto += new EventHandler<EventArgs>(ViewModel_OnInvalidImputacionDeCosto);
            vm.initGridLineas();
        }

        void UserControl_Loaded(object sender, RoutedEventArgs e) {
            try {
                if(loaded)
                    return;
                loaded = true;
                this.regionalizar();
            } catch(Exception ex) {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        /// <summary>
        /// Reopens the assignment window for the code the selected line already holds. The false
        /// flag keeps the blank code from clearing the line on a button click.
        /// </summary>
        private void GrdMgr_CellComboButton_Click(object sender, EventArgs e) {
            try {
                if(this.vm.LineaSeleccionada != null)
                    this.asignarCentroDeCosto(this.vm.LineaSeleccionada.CentroCosto, false);
            } catch(Exception ex) {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        private void GrdMgr_CellComboBoxSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            try {                
                // Requiring a removed item skips a selection that has no previous value, so a
                // window opens only when the value changes from an earlier one.
                if(e.AddedItems.Count > 0 && this.vm.LineaSeleccionada != null && e.RemovedItems.Count > 0) {
                    // Combo items are key/value pairs whose key is the cost-centre code. For
                    // example, choosing the "GP" item opens the personnel window.
                    this.asignarCentroDeCosto(((KeyValuePair<object, object>)e.AddedItems[0]).Key.ToString(), true);
                }
            } catch(Exception ex) {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        private void asignarCentroDeCosto(string tipoCentroCosto, bool isComboBoxSelectionChanged) {
            // The check and the set run under one lock, so only one caller goes on to open a
            // window; later callers return until the flag is cleared.
            lock(this) {
                if(asignandoCostos)
                    return;
                asignandoCostos = true;
            }
            switch(tipoCentroCosto) {
                case "OB":
                    #region UcImputacionObraCodeDes
                    UcImputacionObraCodeDes ucImputacionObra = new UcImputacionObraCodeDes(false);
                    ucImputacionObra.Aceptar += new EventHandler(ImputacionCosto_Aceptar);
                    ZalvovexChildWindow cwImputacionObra = new ZalvovexChildWindow(Translator.Translate("Asignación de proyecto"), ucImputacionObra);
                    // Closed fires whether the user accepts or cancels, so it is the place that
                    // resets the flag and restores the combo.
                    cwImputacionObra.Closed += new EventHandler(ImputacionCosto_Cerrar);
                    cwImputacionObra.Show();
                    break;
                #endregion
                case "GP":
                    #region UcImputacionGastoPersonal 
                    UcImputacionGastoPersonal ucImputacionGP = new UcImputacionGastoPersonal();
                    ucImputacionGP.Aceptar += new EventHandler(ImputacionCosto_Aceptar);
                    ZalvovexChildWindow cwImputacionGP = new ZalvovexChildWindow(Translator.Translate("Asignación de Personal"), ucImputacionGP);
                    cwImputacionGP.Closed += new EventHandler(ImputacionCosto_Cerrar);
                    cwImputacionGP.Show();
                    break;
                #endregion
                // The blank code clears the line only when it comes from the combo. The flag is
                // reset at once because no window is opened.
                case " ": //Vacíos
                    if(isComboBoxSelectionChanged)
                        vm.asignarCentroDeCosto(new ResultadoImputacion());

                    asignandoCostos = false;
                    break;
            }
        }

        private void ImputacionCosto_Aceptar(object sender, System.EventArgs e) {
            try {                
                // A sender of any other type reaches the view model as null.
                this.vm.verificarCentroDeCosto(sender as ResultadoImputacion);
            } catch(Exception ex) {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        private void ImputacionCosto_Cerrar(object sender, System.EventArgs e) {
            try {
                // Finds the combo as the first child of the active cell's content. This throws if
                // no cell is active, and the catch then reports the exception and clears the flag.
                ComboBox combo = ((this.xamGridLineas.ActiveCell.Control as Infragistics.Controls.Grids.CellControl).Content as Grid)
                    .Children[0] as ComboBox;

                ZalvovexChildWindow cwHijo = sender as ZalvovexChildWindow;
                if(cwHijo != null) {
                    // On cancel, the combo is reset to match what the line holds. For example,
                    // GPTrabajador 3 with no Obra gives index 1 and "GP", and neither set gives
                    // index 2 and blank.
                    if(cwHijo.DialogResult == false && this.vm.LineaSeleccionada != null) {
                        // Detached so that the programmatic SelectedIndex change does not start
                        // another assignment.
                        this.vm.GrdMgr.CellComboBoxSelectionChanged -= this.GrdMgr_CellComboBoxSelectionChanged;
                        if(this.vm.LineaSeleccionada.GPTrabajador < 1 && (string.IsNullOrWhiteSpace(this.vm.LineaSeleccionada.Obra) )) {
                            combo.SelectedIndex = 2;
                            this.vm.LineaSeleccionada.CentroCosto = " ";
                        } else if(this.vm.LineaSeleccionada.GPTrabajador > 0) {
                            combo.SelectedIndex = 1;
                            this.vm.LineaSeleccionada.CentroCosto = "GP";
                        } else if(!string.IsNullOrWhiteSpace(this.vm.LineaSeleccionada.Obra)) {
                            combo.SelectedIndex = 0;
                            this.vm.LineaSeleccionada.CentroCosto = "OB";
                        }    
                        // Marks the line as changed, because the code was set directly rather than
                        // through the grid editor.
                        this.vm.LineaSeleccionada.PersistenceState = PersistenceStateEnum.Modified;
                        this.vm.GrdMgr.CellComboBoxSelectionChanged += this.GrdMgr_CellComboBoxSelectionChanged;
                    }
                }

                combo.Focus();
                asignandoCostos = false;

            } catch(Exception ex) {
                // Cleared here too, so that a failure does not block every later assignment.
                asignandoCostos = false;
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// The view model raises this with the exception as sender. The line's assignment is
        /// cleared while the combo handler is detached and the flag is raised, so no window opens.
        /// The message is then shown, and when it closes, focus goes back to the combo.
        /// </summary>
        private void ViewModel_OnInvalidImputacionDeCosto(object sender, EventArgs e) {
            try {
                if(sender is Exception) {
                    asignandoCostos = true;
                    this.vm.GrdMgr.CellComboBoxSelectionChanged -= this.GrdMgr_CellComboBoxSelectionChanged;
                    this.vm.asignarCentroDeCosto(new ResultadoImputacion());
                    this.vm.GrdMgr.CellComboBoxSelectionChanged += this.GrdMgr_CellComboBoxSelectionChanged;
                    asignandoCostos = false;

                    UcZalvovexMessageBox ucZalvovexMessageBox = new UcZalvovexMessageBox();
                    ucZalvovexMessageBox.OnClosedEvent += new UcZalvovexMessageBox.OnClosed(messageBoxInvalidCC_OnClosedEvent);
                    ucZalvovexMessageBox.showChildWindow((sender as Exception).Message);
                }
            } catch(Exception ex) {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// After validation, each row's selector is set again through the grid manager.
        /// </summary>
        public void validarCentrosDeCostos(EmpresaBCtl empresaBCtl) {
            this.vm.validarCentrosDeCostos(empresaBCtl);
            foreach(Row row in this.xamGridLineas.Rows)
                vm.GrdMgr.setRowSelector(row);
        }

        public void actualizarValoresPorDefectoEnLineas(EmpresaBCtl empresaBCtl, ClienteTercerosBCtl clienteBCtl, string serie) {
            this.vm.actualizarValoresPorDefectoEnLineas(empresaBCtl, clienteBCtl, serie);
        }

        public void setValoresPorDefecto(FacturaDeVentaLinea facturaDeVentaLinea, string codEmpresa, int codCliente, string codIvaCliente, long nroFactura, DateTime fechaFactura,
            string codSerie) {
            vm.setValoresPorDefecto(facturaDeVentaLinea, codEmpresa, codCliente, codIvaCliente, nroFactura, fechaFactura, codSerie);
        }

        /// <summary>
        /// Delete permission is applied again after the view model records the confirmation.
        /// </summary>
        public void setFacturaConfirmada(long nroFactura) {
            vm.setFacturaConfirmada(nroFactura);
            this.enableDeleteLines();
        }

        public void setTotalLinea(FacturaDeVentaLinea facturaDeVentaLinea) {
            vm.setTotalLinea(facturaDeVentaLinea);
        }

        public bool existenCambiosEnLineas() {
            return (vm.GrdMgr != null && vm.GrdMgr.HasDataChanged);
        }

        public BusinessContainer<FacturaDeVentaLinea> getFacturaLineas() {
            return vm.FacturaLineas;
        }

        public bool isValidFacturaDeVentaLin(out string error) {            
            return vm.isValidFacturaDeVentaLin(out error);
        }

        public void habilitarEdicion(bool existeVencimientoPago) {
            this.vm.ExisteVencimientoPago = existeVencimientoPago;
        }

        public void setTipoCambio(decimal tipoCambio) {
            vm.setTipoCambio(tipoCambio);
        }

        /// <summary>
        /// The exchange rate is applied even before init, but loading lines and delete rules needs
        /// the grid manager, so without it only the rate changes.
        /// </summary>
        public void objectToScreen(FacturaDeVenta facturaDeVenta) {
            this.vm.setTipoCambio(facturaDeVenta.ImpTipoCambio);
            if(vm.GrdMgr != null) {                
                vm.objectToScreen(facturaDeVenta);
                this.enableDeleteLines();                
            }
        }

        public void screenToObject(ref FacturaDeVenta facturaDeVenta) {
            vm.screenToObject(ref facturaDeVenta);
        }

        public bool ExisteVencimientoPago {
            get { return vm.ExisteVencimientoPago; }
        }

        /// <summary>
        /// Deletion is allowed only when ExisteVencimientoPago is false.
        /// </summary>
        private void enableDeleteLines() {
            vm.GrdMgr.AllowDelete = vm.ExisteVencimientoPago ? false : true;

            // The handler removes itself when it runs, so this attaches it for the next opening of
            // the menu.
            if(vm.GrdMgr.ContextMenu != null)
                vm.GrdMgr.ContextMenu.Opening += new EventHandler<Infragistics.Controls.Menus.OpeningEventArgs>(GrdMgrContextMenu_Opening);
        }

        private void GrdMgrContextMenu_Opening(object sender, Infragistics.Controls.Menus.OpeningEventArgs e) {
            try {
                vm.GrdMgr.ContextMenu.Opening -= new EventHandler<Infragistics.Controls.Menus.OpeningEventArgs>(GrdMgrContextMenu_Opening);
                // The menu item at index 1 is enabled only when ExisteVencimientoPago is false.
                e.Cancel = true;
                (vm.GrdMgr.ContextMenu.Items[1] as Infragistics.Controls.Menus.XamMenuItem).IsEnabled = vm.ExisteVencimientoPago ? false : true;
            } catch(Exception ex) {
                vm.InformException = ex;
            }
        }

        private void Grid_CellEnteringEditMode(object sender, Infragistics.Controls.Grids.BeginEditingCellEventArgs e) {
            try {                
                // Only these three columns are locked while ExisteVencimientoPago is true; other
                // cells stay editable.
                if(e.Cell.Column.Key == "Cantidad" ||
                    e.Cell.Column.Key == "PrecioVentaMOrigen" ||
                    e.Cell.Column.Key == "TipoIva")
                    e.Cancel = vm.ExisteVencimientoPago;
            } catch(Exception ex) {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Depth-first search of the visual tree for the first descendant whose exact type equals
        /// type. Subclasses do not match, and null is returned when nothing matches.
        /// </summary>
        private object getControl(DependencyObject dependencyObject, Type type) {
            object retorno = null;

            for(int i = 0; i < VisualTreeHelper.GetChildrenCount(dependencyObject); i++) {            
                if(((DependencyObject)VisualTreeHelper.GetChild(dependencyObject, i)).GetType() != type)
                    retorno = getControl(VisualTreeHelper.GetChild(dependencyObject, i), type);
                else {
                    retorno = VisualTreeHelper.GetChild(dependencyObject, i);
                }
                
                if(retorno != null)
                    break;
            }

            return retorno;
        }

        /// <summary>
        /// Always returns true and releases nothing.
        /// </summary>
        public bool Dispose() {
            return true;
        }

        public string getName() {
            return this.Name;
        }

        public void setFocus() {
            xamGridLineas.Focus();
        }

        /// <summary>
        /// Does nothing until loaded is set, then walks the control's content to apply styles.
        /// </summary>
        public void regionalizar() {
            if(loaded)
                Estilizar.recorrerControles(this.Content);
        }

        /// <summary>
        /// Gives focus back to the active cell's cost-centre combo after the rejection message
        /// closes. A missing active cell is reported through the view model.
        /// </summary>
        private void messageBoxInvalidCC_OnClosedEvent(MessageBoxResult result) {
            try {
                ((((this.xamGridLineas.ActiveCell.Control as Infragistics.Controls.Grids.CellControl).Content as Grid).Children[0] as ComboBox)).Focus();
            } catch(Exception ex) {
                vm.InformException = ex;
            }
        }

        
    }
}
