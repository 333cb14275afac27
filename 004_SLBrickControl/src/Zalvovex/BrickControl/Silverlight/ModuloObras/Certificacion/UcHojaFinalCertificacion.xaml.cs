/*
 * Code-behind for a Silverlight user control that edits a certification's final sheet lines and
 * manages the invoice generated from them. The constructor takes the view model from the XAML
 * resources, wraps both grids in grid managers and subscribes to grid, lookup and view-model
 * events. A caller must then call load, which passes the identifiers to vm.initGrid before
 * vm.load, and the view model's EndLoad is relayed through this control's EndLoad. Cell edits are
 * gated by each row's operation, and changed values trigger recalculation. Save, delete, print and
 * lock actions check the invoice's posting date, lock date and month before handing the work to
 * the view model.
 */
using System;
using FirstFloor.Documents.Controls;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Editors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Auxiliares;
using Utility;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Orathor = Zalvovex.Renrerix;



namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion
{
    public partial class UcHojaFinalCertificacion : UserControl
    {
        /// <summary>
        /// Taken from the XAML resources and shared by every handler, so all state about the sheet
        /// and its invoice lives here rather than in this control.
        /// </summary>
        private HojaFinalCertificacionViewModel vm;
        /// <summary>
        /// Every save path sets this to false before saving, and vm_EndSave closes the parent
        /// ChildWindow only when it is true.
        /// </summary>
        private bool _IsClosed;

        /// <summary>
        /// Raised with a null sender and null arguments once the view model reports that loading
        /// has ended.
        /// </summary>
        public event EventHandler EndLoad;

        /// <summary>
        /// Translated once, when the control is constructed.
        /// </summary>
        private string TITULO_SAVE = Translator.Translate("Confirmación");
        private string MENSAJE_SAVE = Translator.Translate("¿Desea guardar los cambios?");
        private bool _IsSave = true;

        #region Constructor

        /// <summary>
        /// InitializeComponent must run first, because both the ViewModel resource and the named
        /// grids and lookups only exist after it.
        /// </summary>
        public UcHojaFinalCertificacion()
        {
            try
            {
                InitializeComponent();
                
                // The cast throws if the resource is missing or has another type, and the catch
                // below then reports it.
                vm = (HojaFinalCertificacionViewModel)Resources["ViewModel"];

                estilizar();

                vm.init(Dispatcher);
                // The grid manager has to be assigned before BeforeRowsDeleted can be subscribed
                // through it.
                vm.GridMgr = new GridManager(grid);
                vm.GridMgr.BeforeRowsDeleted += GridMgr_BeforeRowsDeleted;
                grid.CellEnteringEditMode    += grid_CellEnteringEditMode;
                grid.CellExitedEditMode      += grid_CellExitedEditMode;

                ucCodeDescriptionTipoIva.OnSelect += ucCodeDescriptionTipoIva_OnSelected;
                
                vm.EndLoad                        += vm_EndLoad;
                vm.EndSave                        += vm_EndSave;
                vm.EndGenerarFacturacion          += ViewModel_EndGenerarFacturacion;
                vm.ConfirmarBorradoFact           += ViewModel_ConfirmarBorradoFact;
                // The due-dates grid gets its own manager and its own edit gate,
                // Grid_CellEnteringEditMode, which is separate from the lines grid's gate.
                vm.GrdMgrVencimientos              = new GridManager(xamGridVencimientos);
                vm.GrdMgrVencimientos.Grid.CellEnteringEditMode += Grid_CellEnteringEditMode;
                vm.IsFacturacion                  = true;

                // The posting-date field is shown only for one database-owner client code, and
                // ToUpper makes the match case-insensitive. The save and delete handlers repeat
                // this same test to add the posting-date and current-month checks for that client.
                if (Zalvovex.BrickControl.Auxiliares.UserInfo.ClientePropietarioBaseDeDatos.ToUpper() == "CALNELIN")
                {
                    vm.EsVisibleFechaContabilizacion = Visibility.Visible;
                }
                else
                {
                    vm.EsVisibleFechaContabilizacion = Visibility.Collapsed;
                }

                Zalvovex.Renrerix.Utils.WCF.NodoInfoBCtl nodoPadreModuloFacturacion;
                // The lock permission stays false when the parent screen node or the child screen
                // node is not found.
                if (Zalvovex.BrickControl.Auxiliares.UserInfo.Pantallas.TryGetValue("B06"/*ModuloFacturacion*/, out nodoPadreModuloFacturacion))
                {
                    Zalvovex.Renrerix.Utils.WCF.NodoInfoBCtl nodoHFActualHojaFinalCertificacion = Zalvovex.BrickControl.Auxiliares.UserInfo.getNodoScreenId("B060202"/*hojaFinalCertificacion*/, nodoPadreModuloFacturacion);
                    if (nodoHFActualHojaFinalCertificacion != null)
                    {
                        // The loop does not stop at the first match, and any permission whose id
                        // converts to 22 sets the flag. Convert.ToInt32 throws on a non-numeric
                        // id, and the catch reports that error.
                        foreach (Zalvovex.Renrerix.Core.Seguridad.RolPermisoEspecial per in nodoHFActualHojaFinalCertificacion.PermisosEspeciales)
                        {
                            if (Convert.ToInt32(per.IdPermiso) == 22/*PermisoBloqueoFactura*/)
                            {
                                vm.UsuarioTienePermisoEspecialBloqueo = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // If the resource lookup failed, vm may still be null here, so errors are sent to
                // the shared helper rather than to vm.InformException.
                Zalvovex.BrickControl.Presentation.Util.NotifyErrorsHelper.NotifyException(ex);
            }
        }

        #endregion

        #region Métodos públicos

        /// <summary>
        /// The print button is shown only when esFactura is true. initGrid receives the work,
        /// budget, certification number and precision before load runs.
        /// </summary>
        public void load(string obra, string presupuesto, int certificacion, int precision, bool esFactura)
        {
            try
            {
                if (esFactura)
                {
                    buttonImprimir.Visibility = Visibility.Visible;
                }
                else
                {
                    buttonImprimir.Visibility = Visibility.Collapsed;
                }

                vm.initGrid(obra, presupuesto, certificacion, precision);
                vm.load();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        public void estilizar()
        {
            Estilos.Estilizar.recorrerControles(Content);
        }

        #endregion

        #region Miembros privados && Métodos asociados

        /// <summary>
        /// If the sender is not a CodeDescription, t is null and the resulting exception goes to
        /// InformException. If the selected object is not a TipoIva, loadIva receives null.
        /// </summary>
        void ucCodeDescriptionTipoIva_OnSelected(object sender, EventArgs e)
        {
            try
            {
                Busquedas.CodeDescription t = sender as Busquedas.CodeDescription;
                vm.loadIva(t.SelectedObject as Zalvovex.Renrerix.Core.Comunes.TipoIva);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Any numeric line editor that loses focus triggers a full recalculation of the budget
        /// total.
        /// </summary>
        private void lineXamWebEditor_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                vm.recalcularTotalPresupuesto();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Rules for entering edit on the lines grid. The Linea column can never be edited. Row 1
        /// also locks Linea1, Operacion, Linea2, Porcentaje and Total. Other rows are gated by
        /// their Operacion value, and an unknown operation adds no further limit.
        /// </summary>
        void grid_CellEnteringEditMode(object sender, BeginEditingCellEventArgs e)
        {
            try
            {
                if (e.Cell != null)
                {
                    Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones.HojaFinalCertificacion fcert = ((Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones.HojaFinalCertificacion)e.Cell.Row.Data);

                    string key = e.Cell.Column.Key;

                    if (key == "Linea")
                        e.Cancel = true;

                    if (fcert.Linea == 1)
                    {
                        key = e.Cell.Column.Key;

                        if (key == "Linea1" ||
                           key == "Operacion" ||
                           key == "Linea2" ||
                           key == "Porcentaje" ||
                           key == "Total")
                            e.Cancel = true;
                    }
                    else
                    {
                        key = fcert.Operacion;
                        switch (key)
                        {
                            // Percentage rows take Linea1 and Porcentaje, so Linea2 and Total are
                            // locked. Linea2 is zeroed whenever any cell of the row enters edit,
                            // even when that edit is cancelled.
                            case "%":
                                key = e.Cell.Column.Key;
                                if (key == "Linea2" || key == "Total")
                                    e.Cancel = true;

                                fcert.Linea2 = 0;

                                break;
                            // Rows with this operation take only Total. Porcentaje, Linea1 and
                            // Linea2 are locked and reset to 0. For example, entering the Literal
                            // cell of such a row clears all three.
                            case "|":
                                key = e.Cell.Column.Key;
                                if (key == "Porcentaje" || key == "Linea1" || key == "Linea2")
                                    e.Cancel = true;

                                fcert.Porcentaje = 0;
                                fcert.Linea1 = 0;
                                fcert.Linea2 = 0;
                                break;
                            // Arithmetic rows combine Linea1 and Linea2, so their Porcentaje and
                            // computed Total cannot be typed.
                            case "*":
                            case "-":
                            case "+":
                            case "/":
                                key = e.Cell.Column.Key;
                                if (key == "Porcentaje" || key == "Total")
                                    e.Cancel = true;
                                break;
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
        /// Only the columns that feed a line's result trigger recalculation. Editing Literal, for
        /// example, leaves the totals as they are.
        /// </summary>
        private void grid_CellExitedEditMode(object sender, CellExitedEditingEventArgs e)
        {
            try
            {
                if (e.Cell != null)
                {
                    string key = e.Cell.Column.Key;

                    if (key == "Operacion" ||
                        key == "Linea1" ||
                        key == "Porcentaje" ||
                        key == "Linea2" ||
                        key == "Total")
                        vm.recalcularTotales();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// The selected rows' data is gathered into one container so that vm.delete can check
        /// references across all of them together.
        /// </summary>
        private void GridMgr_BeforeRowsDeleted(object sender, GridManager.CancellableRowsEventArgs e)
        {
            try
            {
                Zalvovex.Renrerix.Core.BusinessContainer<Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones.HojaFinalCertificacion> lineas = new Zalvovex.Renrerix.Core.BusinessContainer<Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones.HojaFinalCertificacion>();

                foreach (Row row in e.Rows)
                {
                    lineas.Add((Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones.HojaFinalCertificacion)row.Data);
                }

                // When vm.delete returns false, e.Cancel keeps every selected row in the grid and
                // a warning explains that lines are still referenced.
                if (!vm.delete(lineas))
                {
                    e.Cancel = true;

                    ChWinZalvovexMessageBox msgbox = new ChWinZalvovexMessageBox(
                                                                        Translator.Translate("Información")
                                                                        , Translator.Translate("No es posible borrar las líneas seleccionadas, alguna de las mismas es referenciada por otra Línea o por el cálculo de Hoja Final.")
                                                                        , Util.Constantes.InformMessageType.Warning
                                                                        , Util.Constantes.InformMessageButton.Ok);
                    msgbox.Show();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// For the special client, saving is refused when a posting date is set, then when a lock
        /// date is set, and then when an existing invoice is dated before the first day of the
        /// current UTC month. The other clients check only the lock date. Each path that reaches
        /// vm.save first records whether a tax type and a payment method are selected.
        /// </summary>
        private void buttonGuardar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
               
                if (Zalvovex.BrickControl.Auxiliares.UserInfo.ClientePropietarioBaseDeDatos.ToUpper() == "CALNELIN")
                {
                    // NullValueGenexus is the date used to mean "no date", so any other value
                    // means the invoice has been posted.
                    if (vm.FechaContabilizacion != Orathor.Utils.DateUtil.NullValueGenexus)
                    {
                        DateTime fcon = vm.FechaContabilizacion;
                        MessageBox.Show("Factura contabilizada no se puede modificar");
                    }
                    else
                    {
                        if (vm.FechaBloqueo != Orathor.Utils.DateUtil.NullValueGenexus)
                        {
                            DateTime fb = vm.FechaBloqueo;
                            MessageBox.Show("Factura bloqueada no se puede modificar");
                        }
                        else
                        {                            
                            if (vm.ExisteFacturaDeCert)
                            {
                                //Verificar que la fecha de factura NO sea anterior a la fecha comienzo
                                DateTime fechacomienzo = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, 1);
                                // fechacomienzo is midnight on the first day of the current UTC
                                // month. An invoice dated on the last day of the previous month
                                // falls before it, so the save is refused. An invoice dated today
                                // passes.
                                if (vm.FacturaDeCertFecha < fechacomienzo)
                                {
                                    MessageBox.Show("Factura período anterior no se puede modificar");
                                }
                                else
                                {
                                    _IsClosed = false;

                                    // The view model receives these flags instead of reading the
                                    // lookups, so they must be set before vm.save.
                                    vm.bIvaOK = ucCodeDescriptionTipoIva.existsSelectedCode();
                                    vm.FormaPagoOk = ucCodeDescriptionFormaPago.existsSelectedCode();

                                    vm.save();
                                }
                            }
                            else
                            {
                                _IsClosed = false;

                                vm.bIvaOK = ucCodeDescriptionTipoIva.existsSelectedCode();
                                vm.FormaPagoOk = ucCodeDescriptionFormaPago.existsSelectedCode();

                                vm.save();
                            }
                        }
                    }
                }
                else
                {                    
                    if (vm.FechaBloqueo != Orathor.Utils.DateUtil.NullValueGenexus)
                    {
                        DateTime fb = vm.FechaBloqueo;
                        
                        MessageBox.Show("Factura bloqueada no se puede modificar");
                    }
                    else
                    {
                        _IsClosed = false;

                        vm.bIvaOK = ucCodeDescriptionTipoIva.existsSelectedCode();
                        vm.FormaPagoOk = ucCodeDescriptionFormaPago.existsSelectedCode();

                        vm.save();
                    }
                }

            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        

        /// <summary>
        /// Printing requires that vm.hasDataChanged reports no unsaved changes. An existing invoice
        /// is printed at once. Otherwise the invoice is generated first, and printing continues in
        /// ViewModel_EndGenerarFacturacion.
        /// </summary>
        private void buttonImprimir_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!vm.hasDataChanged())
                {
                    if (vm.ExisteFacturaDeCert)
                    {
                        imprimirFacturaDeCert();
                    }
                    else
                    {
                        vm.bIvaOK = ucCodeDescriptionTipoIva.existsSelectedCode();
                        vm.FormaPagoOk = ucCodeDescriptionFormaPago.existsSelectedCode();

                        vm.generarFacturaCertificacion();
                    }
                }
                else
                {
                    ChWinZalvovexMessageBox msgbox = new ChWinZalvovexMessageBox(
                                                                        "Información"
                                                                        , Translator.Translate("Antes de emitir la factura se debe guardar la información actual.")
                                                                        , Util.Constantes.InformMessageType.Warning
                                                                        , Util.Constantes.InformMessageButton.Ok);
                    msgbox.Show();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        

        /// <summary>
        /// value is the message shown when generation fails. On success, locking is enabled only
        /// for users with the special lock permission, and then the invoice is printed.
        /// </summary>
        void ViewModel_EndGenerarFacturacion(string value)
        {
            if (vm.IsFacturaOk)
            {
                if (vm.UsuarioTienePermisoEspecialBloqueo)
                {
                    vm.EstaHabilitadoBloqueo = true;
                }

                imprimirFacturaDeCert();
            }
            else
            {
                ChWinZalvovexMessageBox msgbox = new ChWinZalvovexMessageBox(
                                                                    "Información"
                                                                    , value
                                                                    , Util.Constantes.InformMessageType.Warning
                                                                    , Util.Constantes.InformMessageButton.Ok);

                msgbox.Show();
            }
        }

        /// <summary>
        /// Opens the template printing window for the current work, budget and certification, dated
        /// with the certification measurement's date.
        /// </summary>
        private void imprimirFacturaDeCert()
        {
            UserControls.UcImprimirPlantillas plantillas = new UserControls.UcImprimirPlantillas();
            plantillas.initFacturaCertificacion(vm.Obra, vm.Presupuesto, vm.Certificacion, vm.MedicionCert.Fecha);

            ZalvovexChildWindow cw = new ZalvovexChildWindow(Translator.Translate("Imprimir Factura de Certificación"), plantillas);
            cw.Show();
        }





        /// <summary>
        /// Runs when the view model asks to delete the certification's invoice. The same
        /// posting-date, lock-date and month rules as saving apply, and deletion happens only after
        /// a Yes/No confirmation that focuses No.
        /// </summary>
        private void ViewModel_ConfirmarBorradoFact(object sender, EventArgs e)
        {
            try
            {
                if (Zalvovex.BrickControl.Auxiliares.UserInfo.ClientePropietarioBaseDeDatos.ToUpper() == "CALNELIN")
                {
                    if (vm.FechaContabilizacion != Orathor.Utils.DateUtil.NullValueGenexus)
                    {
                        DateTime fcon = vm.FechaContabilizacion;
                        MessageBox.Show("Factura contabilizada no se puede borrar");
                    }
                    else
                    {
                        if (vm.FechaBloqueo != Orathor.Utils.DateUtil.NullValueGenexus)
                        {
                            DateTime fb = vm.FechaBloqueo;
                            MessageBox.Show("Factura bloqueada no se puede borrar");
                        }
                        else
                        {
                            //Verificar que la fecha de factura NO sea anterior a la fecha comienzo
                            DateTime fechacomienzo = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, 1);
                            if (vm.FacturaDeCertFecha < fechacomienzo)
                            {
                                MessageBox.Show("Factura período anterior no se puede borrar");
                            }
                            else
                            {
                                ChWinZalvovexMessageBox ms = new ChWinZalvovexMessageBox(
                                                                                "Confirmación"
                                                                                , Translator.Translate("¿Confirma la eliminación de la Factura de Certificación?")
                                                                                , Util.Constantes.InformMessageType.Question
                                                                                , Util.Constantes.InformMessageButton.Yes_No
                                                                                , ChWinZalvovexMessageBox.FocusButton.No, false);

                                // vm.borrarFacturaDeCert runs only when the closed dialog reports
                                // OK. Any other result leaves the invoice as it is.
                                ms.OnChWinZalvovexMessageBoxClosed += (result) =>
                                {
                                    if (result == System.Windows.MessageBoxResult.OK)
                                    {
                                        vm.borrarFacturaDeCert();
                                    }
                                };

                                ms.Show();
                            }
                        }
                    }
                }
                else
                {
                    if (vm.FechaBloqueo != Orathor.Utils.DateUtil.NullValueGenexus)
                    {
                        DateTime fb = vm.FechaBloqueo;
                        MessageBox.Show("Factura bloqueada no se puede borrar");
                    }
                    else
                    {
                        ChWinZalvovexMessageBox ms = new ChWinZalvovexMessageBox(
                                                                        "Confirmación"
                                                                        , Translator.Translate("¿Confirma la eliminación de la Factura de Certificación?")
                                                                        , Util.Constantes.InformMessageType.Question
                                                                        , Util.Constantes.InformMessageButton.Yes_No
                                                                        , ChWinZalvovexMessageBox.FocusButton.No, false);

                        ms.OnChWinZalvovexMessageBoxClosed += (result) =>
                        {
                            if (result == System.Windows.MessageBoxResult.OK)
                            {
                                vm.borrarFacturaDeCert();
                            }
                        };

                        ms.Show();
                    }
                }

                   
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #endregion

        #region Métodos asociados

        /// <summary>
        /// After vm.addNuevaLinea, the last grid row is taken as the new line and its Literal cell
        /// is opened for typing.
        /// </summary>
        private void addButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                vm.addNuevaLinea();

                if (vm.GridMgr.Grid.Rows != null && vm.GridMgr.Grid.Rows.Count > 0)
                {
                    Cell cell = vm.GridMgr.Grid.Rows[vm.GridMgr.Grid.Rows.Count - 1].Cells["Literal"] as Cell;
                    if (cell != null)
                        vm.GridMgr.Grid.EnterEditMode(cell);
                }
            }
            catch (Exception ex)
            {
                // The false argument is passed to the helper here, unlike the constructor's call.
                Zalvovex.BrickControl.Presentation.Util.NotifyErrorsHelper.NotifyException(ex, false);
            }
        }

        void vm_EndLoad(object sender, EventArgs e)
        {
            if (EndLoad != null)
                EndLoad(null, null);
        }
      
       

        /// <summary>
        /// The work is moved onto vm.UiThread before the parent window is touched. The window
        /// closes only when _IsClosed is true.
        /// </summary>
        void vm_EndSave(object sender, EventArgs e)
        {
            try
            {
                vm.UiThread.BeginInvoke(new System.Action(() =>
                {
                    if (_IsClosed)
                        ((ChildWindow)this.Parent).DialogResult = true;
                }));
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Selecting all text on focus makes typing replace the current number instead of adding to
        /// it.
        /// </summary>
        private void lineXamWebEditor_GotFocus(object sender, RoutedEventArgs e)
        {
            XamNumericInput editor = sender as XamNumericInput;
            editor.SelectAll();
        }

        /// <summary>
        /// In the due-dates grid, the document type of a line cannot be changed once
        /// vm.existeVencimientoPagoEnLinea reports a payment for it. Errors are shown in a message
        /// box instead of through InformException.
        /// </summary>
        void Grid_CellEnteringEditMode(object sender, BeginEditingCellEventArgs e)
        {
            try
            {
                string key = e.Cell.Column.Key;

                if (key == "IdTipoDocumento")
                {
                    e.Cancel = vm.existeVencimientoPagoEnLinea();
                }
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// For a new invoice, the first Checked event only clears EsFacturaNueva and asks nothing.
        /// For an existing invoice that has no lock date, the user is asked to confirm the lock.
        /// </summary>
        private void ckbBloqueado_Checked(object sender, RoutedEventArgs e)
        {
            if (!vm.EsFacturaNueva)
            {
                if (vm.FechaBloqueo == Orathor.Utils.DateUtil.NullValueGenexus)
                {                     
                    ChWinZalvovexMessageBox ms = new ChWinZalvovexMessageBox(
                                                        "Bloqueo de Factura"
                                                        , "¿Desea bloquear la factura actual?"
                                                        , Util.Constantes.InformMessageType.Question
                                                        , Util.Constantes.InformMessageButton.Yes_No_Cancel
                                                        , ChWinZalvovexMessageBox.FocusButton.No, false);

                    ms.OnChWinZalvovexMessageBoxClosed += OnMessageBoxClosedBloquear;
                    ms.Show();
                }
            }
            else
            {
                vm.EsFacturaNueva = false;
            }
        }

        /// <summary>
        /// Yes stamps the current UTC time as the lock date and then locks the invoice. No sets
        /// FacturaEstaBloqueada back to false. Cancel changes nothing.
        /// </summary>
        private void OnMessageBoxClosedBloquear(System.Windows.MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case System.Windows.MessageBoxResult.Yes:

                        if (result == System.Windows.MessageBoxResult.Yes)
                        {
                            vm.FechaBloqueo = DateTime.UtcNow;                            
                            vm.bloquearFacturaDeVenta();
                        }
                        break;
                    case System.Windows.MessageBoxResult.No:
                        vm.FacturaEstaBloqueada = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// The user is asked to confirm unlocking only when a lock date is set.
        /// </summary>
        private void ckbBloqueado_Unchecked(object sender, RoutedEventArgs e)
        {
            if (vm.FechaBloqueo != Orathor.Utils.DateUtil.NullValueGenexus)
            {                 
                ChWinZalvovexMessageBox ms = new ChWinZalvovexMessageBox(
                                                            "Desbloqueo de Factura"
                                                            , "¿Desea desbloquear la factura actual?"
                                                            , Util.Constantes.InformMessageType.Question
                                                            , Util.Constantes.InformMessageButton.Yes_No_Cancel
                                                            , ChWinZalvovexMessageBox.FocusButton.No, false);

                ms.OnChWinZalvovexMessageBoxClosed += OnMessageBoxClosedDesbloquear;
                ms.Show();
            }
        }

        /// <summary>
        /// Yes resets the lock date to the "no date" value and then unlocks the invoice. No sets
        /// FacturaEstaBloqueada back to true. Cancel changes nothing.
        /// </summary>
        private void OnMessageBoxClosedDesbloquear(System.Windows.MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case System.Windows.MessageBoxResult.Yes:

                        if (result == System.Windows.MessageBoxResult.Yes)
                        {
                            vm.FechaBloqueo = Orathor.Utils.DateUtil.NullValueGenexus;                            
                            vm.desbloquearFacturaDeVenta();
                        }
                        break;
                    case System.Windows.MessageBoxResult.No:
                        vm.FacturaEstaBloqueada = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        

        
    }
}
