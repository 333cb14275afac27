/*
 * Handles the events of the budget-node grid and keeps the view model and side panels in step with
 * it. When a cell enters edit mode, the code cancels the edit according to node type (Capitulo,
 * Descompuesto, Unitario), column key and persistence state. For some columns it also snapshots
 * the old Unidades or PrecioCosto value into shared fields. When the cell leaves edit mode it
 * compares the new value with that snapshot and then updates the unitary detail panel and
 * rendimientos, replaces measurement lines, or asks the user through yes/no boxes whose callbacks
 * read the same fields. Other handlers keep vm.NodoActivo, SelectedNodos and vm.IsBusy current,
 * renumber order after deletes and reorders, open search windows, and use flagRecalculoTotales to
 * report the end of a totals recalculation.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Layouts;
using Infragistics.Controls.Menus;
using Infragistics.Controls.Schedules;
using Zalvovex.BrickControl.Presentation;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Util;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    public partial class UcPresupuestos : UserControl, IUserControlManager
    {
        /// <summary>
        /// Sets e.Cancel to lock cells by node type, column key and PersistenceState. For some
        /// editable columns it also records the value before editing, which CellExitedEditMode
        /// later compares against. Exceptions are reported through vm.InformException and are not
        /// rethrown to the grid.
        /// </summary>
        private void GridNodosPresupuesto_CellEnteringEditMode(object sender, BeginEditingCellEventArgs e)
        {
            try
            {
                if (e.Cell == null)
                    return;
                // An explicit cast, so row data that is not a NodoPresupuesto throws and is
                // handled by the catch below.
                var nodoP = (NodoPresupuesto)e.Cell.Row.Data;
                if (nodoP == null)
                    return;
                // A child of a partida or of a disabled parent is itself marked Disabled and
                // cannot be edited. Entering any of its cells passes the disabled state down one
                // level.
                if (nodoP.Padre.IsPartida || nodoP.Padre.Disabled)
                {
                    nodoP.Disabled = true;
                    e.Cancel = true;
                    return;
                }
                switch (nodoP.TipoNodo)
                {
                    // For chapters, Codigo stays editable only while PersistenceState is
                    // Unchanged, and every listed column is always locked; unlisted columns remain
                    // editable.
                    case TipoNodoPres.Capitulo:
                        switch (e.Cell.Column.Key)
                        {
                            //No se puede modificar el código.
                            case "Codigo":
                                //Solo se puede modificar en modo alta.
                                if (nodoP.PersistenceState != PersistenceStateEnum.Unchanged)
                                    e.Cancel = true;
                                break;
                            case "Imagen":
                            case "Subcontrata":
                            case "CodigoContrato":
                            case "Estado":
                            case "UnidadMedida":
                            case "Unidades":
                            case "PrecioCosto":
                            case "PrecioVenta":
                            case "TotalCosto":
                            case "TotalVenta":
                            case "ProdDiaria":
                            case "NumeroLinea":
                                //No se puede modificar
                                e.Cancel = true;
                                break;
                            default:
                                break;
                        }
                        break;
                    // Decompuesto nodes use two column sets: in the Unchanged state Codigo stays
                    // editable and no old values are recorded, otherwise Codigo is locked and the
                    // old PrecioCosto and Unidades are stored.
                    case TipoNodoPres.Descompuesto:
                        if (nodoP.PersistenceState == PersistenceStateEnum.Unchanged)
                        {
                            switch (e.Cell.Column.Key)
                            {
                                case "Imagen":
                                case "Subcontrata":
                                case "TotalCosto":
                                case "TotalVenta":
                                    //No se puede modificar.
                                    e.Cancel = true;
                                    break;
                                case "Estado":
                                    // Estado is locked only when the element is a Descompuesto
                                    // whose Tipo is not "1"; if the element is not a Descompuesto,
                                    // the cell stays editable.
                                    if ((nodoP.Elemento is Descompuesto) && ((nodoP.Elemento as Descompuesto).Tipo != "1"))
                                    {
                                        e.Cancel = true;
                                    }
                                    break;
                                default:
                                    //OK
                                    break;
                            }
                        }
                        else
                        {
                            switch (e.Cell.Column.Key)
                            {
                                case "Codigo":
                                    e.Cancel = true;
                                    break;
                                case "PrecioVenta":
                                    // PrecioVenta is locked for Descompuesto elements of Tipo "2"
                                    // and left editable for any other Tipo.
                                    if ((nodoP.Elemento is Descompuesto) && ((Descompuesto)nodoP.Elemento).Tipo == "2")
                                    {
                                        e.Cancel = true;
                                    }
                                    break;
                                case "Imagen":
                                case "Subcontrata":
                                case "TotalCosto":
                                case "TotalVenta":
                                    //No se puede modificar.
                                    e.Cancel = true;
                                    break;
                                case "PrecioCosto":
                                    // Unboxing needs the cell value to be a decimal; a null value
                                    // throws and ends in the catch. Only the value is stored here,
                                    // and the exit handler takes the node from the grid selection
                                    // instead.
                                    OldPrecioCostoValue = (decimal)e.Cell.Value;
                                    break;
                                case "Unidades":
                                    // Stores both the node and its old quantity, so
                                    // CellExitedEditMode can tell whether Unidades really changed.
                                    OldUnidadesNodo = ((CellBase)e.Cell).Row.Data as NodoPresupuesto;
                                    OldUnidadesValue = (decimal)e.Cell.Value;
                                    break;
                                case "Estado":
                                    if ((nodoP.Elemento is Descompuesto) && (nodoP.Elemento as Descompuesto).Tipo != "1") e.Cancel = true;
                                    break;
                                default:
                                    //OK
                                    break;
                            }
                        }
                        break;
                    // Unitario nodes lock the same column list in both states, except that Codigo
                    // is locked only when the node is not Unchanged.
                    case TipoNodoPres.Unitario:
                        if (nodoP.PersistenceState == PersistenceStateEnum.Unchanged)
                        {
                            switch (e.Cell.Column.Key)
                            {
                                case "Imagen":
                                case "CodigoContrato":
                                case "Subcontrata":
                                case "PrecioVenta":
                                case "TotalCosto":
                                case "TotalVenta":
                                case "NumeroLinea":
                                case "Estado":
                                case "ProdDiaria":
                                    //No se puede modificar.
                                    e.Cancel = true;
                                    break;
                                default:
                                    //OK
                                    break;
                            }
                        }
                        else
                        {
                            switch (e.Cell.Column.Key)
                            {
                                case "Codigo":
                                case "Imagen":
                                case "CodigoContrato":
                                case "Subcontrata":
                                case "PrecioVenta":
                                case "TotalCosto":
                                case "TotalVenta":
                                case "NumeroLinea":
                                case "Estado":
                                case "ProdDiaria":
                                    //No se puede modificar.
                                    e.Cancel = true;
                                    break;
                                case "Unidades":
                                    // Cancel is assigned straight from IsPorcentual, so a
                                    // non-porcentual Unitario leaves the cell editable.
                                    if (nodoP.Elemento is Unitario)
                                    {
                                        e.Cancel = ((Unitario)nodoP.Elemento).IsPorcentual;
                                    }
                                    //Como podrían modificarla (aunque esté bloqueada) la almacenamos antes.
                                    OldUnidadesNodo = nodoP;
                                    OldUnidadesValue = (decimal)e.Cell.Value;
                                    break;
                                case "PrecioCosto":
                                    // Stores the node and the cost before editing; the exit
                                    // handler compares the new cost with this value to decide
                                    // whether to prompt.
                                    OldPrecioCostoNodo = nodoP;
                                    OldPrecioCostoValue = (decimal)e.Cell.Value;
                                    break;
                                case "UnidadMedida":
                                    //Como esté autodescompuesto no se puede modificar la "Unidad de Medida"
                                    if (nodoP.Elemento is Unitario)
                                    {
                                        // Same rule as for Unidades: only porcentual Unitario
                                        // elements lock this cell.
                                        e.Cancel = ((Unitario)nodoP.Elemento).IsPorcentual;
                                    }
                                    break;
                                default:
                                    //OK
                                    break;
                            }
                        }
                        break;
                }
            }
            catch (Exception excep)
            {
                // Errors are surfaced through the view model and not rethrown to the grid.
                vm.InformException = excep;
            }
        }

        /// <summary>
        /// Styles PrecioCosto cells of Descompuesto nodes from application resources, choosing
        /// among four styles: partida or not, and Tipo "1" or any other Tipo. Other columns and
        /// node types keep their current style.
        /// </summary>
        private void GridNodosPresupuesto_CellControlAttached(object sender, CellControlAttachedEventArgs e)
        {
            try
            {
                if (e.Cell == null) return;
                var nodoP = (NodoPresupuesto)e.Cell.Row.Data;
                if (nodoP == null) return;
                string code = e.Cell.Column.Key;
                switch (code)
                {
                    case "PrecioCosto":
                        if (nodoP.IsPartida)
                        {
                            switch (nodoP.TipoNodo)
                            {
                                case TipoNodoPres.Descompuesto:
                                    // Example: a partida Descompuesto of Tipo "1" gets
                                    // CellStyleUnidadObraPartida; the same element outside a
                                    // partida gets CellStyleUnidadObra.
                                    if ((nodoP.Elemento as Descompuesto).Tipo == "1")
                                    {
                                        ((CellBase)e.Cell).Style = Application.Current.Resources["CellStyleUnidadObraPartida"] as Style;
                                    }
                                    else
                                    {
                                        ((CellBase)e.Cell).Style = Application.Current.Resources["CellStyleDescompuestoPartida"] as Style;
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            switch (nodoP.TipoNodo)
                            {
                                case TipoNodoPres.Descompuesto:
                                    if ((nodoP.Elemento as Descompuesto).Tipo == "1")
                                    {
                                        ((CellBase)e.Cell).Style = Application.Current.Resources["CellStyleUnidadObra"] as Style;
                                    }
                                    else
                                    {
                                        ((CellBase)e.Cell).Style = Application.Current.Resources["CellStyleDescompuesto"] as Style;
                                    }
                                    break;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception excp)
            {
                vm.InformException = excp;
            }
        }

        /// <summary>
        /// Runs after an edit ends. It compares the new value with the snapshot taken in
        /// CellEnteringEditMode and applies the change or asks the user, depending on column,
        /// element type and persistence state.
        /// </summary>
        private void GridNodosPresupuesto_CellExitedEditMode(object sender, CellExitedEditingEventArgs e)
        {
            try
            {
                // Rows without data, or whose data is not a NodoPresupuesto, are ignored here
                // rather than raising an exception.
                if (e.Cell == null || e.Cell.Row == null || e.Cell.Row.Data == null || !(e.Cell.Row.Data is NodoPresupuesto))
                {
                    return;
                }
                var nodoP = (NodoPresupuesto)e.Cell.Row.Data;
                if (nodoP == null)
                    return;
                string code = e.Cell.Column.Key;
                switch (code)
                {
                    // A non-empty code typed on an Unchanged node is handed to vm.procesarCodigo;
                    // empty codes and nodes in other states are left alone.
                    case "Codigo":
                        if (e.Cell.Value != null)
                        {
                            string codigo = e.Cell.Value.ToString();
                            if (nodoP.PersistenceState == PersistenceStateEnum.Unchanged &&
                                    !string.IsNullOrEmpty(codigo))
                            {
                                vm.procesarCodigo(codigo);
                            }
                        }
                        break;
                    case "PrecioCosto":
                        if (e.Cell.Value != null)
                        {
                            // Any real cost change first passes the edited row's node to
                            // vm.setPartida. Example: snapshot 10.00 and new 12.50 calls it; new
                            // 10.00 does not.
                            if ((decimal)e.Cell.Value != OldPrecioCostoValue)
                            {
                                vm.setPartida(nodoP);
                            }
                        }
                        if ((e.Cell.Value != null) && vm.Datos != null && vm.Datos.GridManagerNodosPresupuesto != null)
                        {
                            // The node is taken again from the grid manager's current selection
                            // and overwrites the stored field, so everything below works on the
                            // selected row.
                            OldPrecioCostoNodo = vm.Datos.GridManagerNodosPresupuesto.GetSelectedObject() as NodoPresupuesto;
                            //Si se cambia el precioCoste de un elemento ya almacenado preguntaremos si se desea volver a calcular los rendimientos.
                            if (OldPrecioCostoNodo != null && OldPrecioCostoNodo.PersistenceState != PersistenceStateEnum.Unchanged && (decimal)e.Cell.Value != OldPrecioCostoValue)
                            {
                                // Only Unitario elements are handled further; for other elements a
                                // changed cost only reaches vm.setPartida above.
                                if (OldPrecioCostoNodo.Elemento is Unitario)
                                {
                                    //Si quiere actualizar los rendimientos habrá que guardar los cambios para volver a calcular.
                                    Unitario uni = OldPrecioCostoNodo.Elemento as Unitario;
                                    // A prompt is shown only when the detail panel's PrecioBase
                                    // differs from the old cost. Example: old cost 8 with panel
                                    // base 8 skips the prompt: the base becomes the new cost, the
                                    // panel reloads and rendimientos are recalculated at once.
                                    if (ucDatosUnitario.PrecioBase != OldPrecioCostoValue)
                                    {
                                        var msgBox = new ChWinZalvovexMessageBox(TITLE_INFO, MESSAGE_PRECIOCOSTE,
                                                            Constantes.InformMessageType.MESSAGE_INFORMATION,
                                                            Constantes.InformMessageButton.MESSAGE_BUTON_YESNO,
                                                            ChWinZalvovexMessageBox.FocusButton.FocusedButtonNo);
                                        msgBox.OnChWinZalvovexMessageBoxClosed +=
                                            (result) =>
                                            {
                                                // Yes takes the new cost as base price, resets
                                                // depreciation and adjustment factors to 1, reloads
                                                // the panel and recalculates rendimientos. No
                                                // restores the node's cost from the panel's
                                                // PrecioCoste. Either way the node is marked
                                                // Modified and the grid manager confirms.
                                                if (result == MessageBoxResult.Yes)
                                                {
                                                    uni.PrecioBase = OldPrecioCostoNodo.PrecioCosto;
                                                    uni.FactorDepreciacion = 1;
                                                    uni.FactorAjuste = 1;
                                                    ucDatosUnitario.setNodoUnitario(
                                                        OldPrecioCostoNodo, vm.Datos.DigitosCantidad,
                                                        vm.Datos.DigitosPCosto);
                                                    vm.actualizarRendimientos(true);
                                                }
                                                else
                                                {
                                                    OldPrecioCostoNodo.PrecioCosto = ucDatosUnitario.PrecioCoste;
                                                }
                                                OldPrecioCostoNodo.PersistenceState = PersistenceStateEnum.Modified;
                                                vm.Datos.GridManagerNodosPresupuesto.Confirm();
                                            };
                                        msgBox.Show();
                                        // The dialog answers later, so this break ends the handler
                                        // at once. The lambda reads the OldPrecioCostoNodo field
                                        // when the dialog closes, not when it was created.
                                        break;
                                    }
                                    uni.PrecioBase = OldPrecioCostoNodo.PrecioCosto;
                                    ucDatosUnitario.setNodoUnitario(OldPrecioCostoNodo, vm.Datos.DigitosCantidad,
                                                                    vm.Datos.DigitosPCosto);
                                    vm.actualizarRendimientos(true);
                                }
                            }
                            else
                            {
                                // Reached when the node is Unchanged or the cost did not change.
                                // Only Unchanged nodes holding a Unitario are synced: base price,
                                // panel contents and the panel header with code and description.
                                if (OldPrecioCostoNodo != null && OldPrecioCostoNodo.PersistenceState == PersistenceStateEnum.Unchanged)
                                {
                                    if ((OldPrecioCostoNodo.Elemento as Unitario) != null)
                                    {
                                        (OldPrecioCostoNodo.Elemento as Unitario).PrecioBase = OldPrecioCostoNodo.PrecioCosto;
                                        ucDatosUnitario.setNodoUnitario(OldPrecioCostoNodo, vm.Datos.DigitosCantidad,
                                                                    vm.Datos.DigitosPCosto);
                                        //Actualizamos el nombre del header
                                        PanelLineasDeMedicion.Header = Utility.Translator.Translate("Datos adicionales") + ": [" + OldPrecioCostoNodo.Codigo + "] " + OldPrecioCostoNodo.Descripcion;
                                    }
                                }
                            }
                        }
                        break;
                    case "Unidades":
                        // Mirrors the PrecioCosto flow for quantities: the selected node is
                        // re-read and its new value is checked against OldUnidadesValue.
                        if ((e.Cell.Value != null) && vm.Datos != null && vm.Datos.GridManagerNodosPresupuesto != null)
                        {
                            OldUnidadesNodo = vm.Datos.GridManagerNodosPresupuesto.GetSelectedObject() as NodoPresupuesto;
                            if (OldUnidadesNodo != null)
                            {
                                //Si se cambia la cantidad de un elemento ya almacenado preguntaremos si se desea volver a calcual los rendimientos.
                                if (OldUnidadesNodo.PersistenceState != PersistenceStateEnum.Unchanged && (decimal)e.Cell.Value != OldUnidadesValue)
                                {
                                    if (OldUnidadesNodo.Elemento is Descompuesto)
                                    {
                                        Descompuesto descomp = (OldUnidadesNodo.Elemento as Descompuesto);
                                        // Only Descompuesto elements of Tipo "1" have measurement
                                        // lines handled here; other Tipo values get no follow-up.
                                        if (descomp != null && descomp.Tipo == "1")
                                        {
                                            //Mostramos las lineas de medición si hay alguna
                                            nuevoValorIntroducidoLineaMedicion = (decimal)e.Cell.Value;
                                            var lineasMedicion = ucLineasDeMedicion.LineasMedicion;
                                            // && binds tighter than ||, so lines are replaced
                                            // without asking when the value is unchanged, the list
                                            // is null or empty, or it holds a single line without
                                            // dimensions. Example: one line with dimensions, or
                                            // two lines, shows the confirmation box.
                                            if (nuevoValorIntroducidoLineaMedicion == OldUnidadesValue || (lineasMedicion == null || lineasMedicion.Count <= 1 &&
                                                                                !(lineasMedicion.Count == 1 && lineasMedicion[0].tieneDimensiones())))
                                            {
                                                vm.sustituirLineasMedicion(OldUnidadesNodo, nuevoValorIntroducidoLineaMedicion);
                                            }
                                            else
                                            {
                                                ChWinZalvovexMessageBox msgBoxSustituirLineasMedicion = new ChWinZalvovexMessageBox(
                                                                        Utility.Translator.Translate("Información"),
                                                                        Utility.Translator.Translate("La cantidad introducida no coincide\ncon la almacenada.\n¿Desea confirmar el cambio?"),
                                                                        Constantes.InformMessageType.MESSAGE_INFORMATION,
                                                                        Constantes.InformMessageButton.MESSAGE_BUTON_YESNO);
                                                // The named handler reads OldUnidadesNodo,
                                                // OldUnidadesValue and the stored new value, so
                                                // these fields must not change before the user
                                                // answers.
                                                msgBoxSustituirLineasMedicion.OnChWinZalvovexMessageBoxClosed += msgBoxSustituirLineasMedicion_OnClosedEvent;
                                                msgBoxSustituirLineasMedicion.Show();
                                            }
                                        }
                                    }
                                    else if (OldUnidadesNodo.Elemento is Unitario)
                                    {
                                        //Si quiere actualizar los rendimientos habrá que guardar los cambios para volver a calcular.
                                        Unitario uni = OldUnidadesNodo.Elemento as Unitario;
                                        // Unitario quantities prompt only when the panel's
                                        // Cantidad differs from the old Unidades; otherwise the
                                        // new quantity is applied and rendimientos are
                                        // recalculated directly.
                                        if (ucDatosUnitario.Cantidad != OldUnidadesValue)
                                        {
                                            var msgBox = new ChWinZalvovexMessageBox(TITLE_INFO, MESSAGE_RENDIMIENTO,
                                                                Constantes.InformMessageType.MESSAGE_INFORMATION,
                                                                Constantes.InformMessageButton.MESSAGE_BUTON_YESNO,
                                                                ChWinZalvovexMessageBox.FocusButton.FocusedButtonNo);
                                            msgBox.OnChWinZalvovexMessageBoxClosed +=
                                                (result) =>
                                                {
                                                    // Yes makes the new Unidades the element's Cantidad,
                                                    // with Desperdicio 0 and Producido 1, then reloads
                                                    // the panel and recalculates. No sets Unidades back
                                                    // to the panel's Rendimiento. Both paths mark the
                                                    // node Modified and confirm.
                                                    if (result == MessageBoxResult.Yes)
                                                    {
                                                        uni.Cantidad = OldUnidadesNodo.Unidades;
                                                        uni.Desperdicio = 0;
                                                        uni.Producido = 1;
                                                        ucDatosUnitario.setNodoUnitario(OldUnidadesNodo, vm.Datos.DigitosCantidad, vm.Datos.DigitosPCosto);
                                                        vm.actualizarRendimientos(true);
                                                    }
                                                    else
                                                    {
                                                        OldUnidadesNodo.Unidades = ucDatosUnitario.Rendimiento;
                                                    }

                                                    OldUnidadesNodo.PersistenceState = PersistenceStateEnum.Modified;
                                                    vm.Datos.GridManagerNodosPresupuesto.Confirm();
                                                };
                                            msgBox.Show();
                                            // Leaves the switch right after showing the dialog;
                                            // the lambda finishes the update once the dialog
                                            // closes.
                                            break;
                                        }
                                        uni.Cantidad = OldUnidadesNodo.Unidades;
                                        ucDatosUnitario.setNodoUnitario(OldUnidadesNodo, vm.Datos.DigitosCantidad, vm.Datos.DigitosPCosto);
                                        vm.actualizarRendimientos(true);
                                    }
                                }
                                else if (OldUnidadesNodo != null && OldUnidadesNodo.PersistenceState == PersistenceStateEnum.Unchanged && OldUnidadesNodo.Elemento is Unitario)
                                {
                                    (OldUnidadesNodo.Elemento as Unitario).Cantidad = OldUnidadesNodo.Unidades;
                                    ucDatosUnitario.setNodoUnitario(OldUnidadesNodo, vm.Datos.DigitosCantidad, vm.Datos.DigitosPCosto);
                                    //Actualizamos el nombre del header
                                    PanelLineasDeMedicion.Header = Utility.Translator.Translate("Datos adicionales") + ": [" + OldUnidadesNodo.Codigo + "] " + OldUnidadesNodo.Descripcion;
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (System.Exception excep)
            {
                vm.InformException = excep;

            }
        }

        /// <summary>
        /// Callback of the measurement-line box. Yes replaces the lines of OldUnidadesNodo with the
        /// stored new value; any other answer writes OldUnidadesValue back to the node's Unidades.
        /// </summary>
        private void msgBoxSustituirLineasMedicion_OnClosedEvent(MessageBoxResult result)
        {
            try
            {
                if (result == MessageBoxResult.Yes)
                {
                    vm.sustituirLineasMedicion(OldUnidadesNodo, nuevoValorIntroducidoLineaMedicion);
                }
                else
                {
                    OldUnidadesNodo.Unidades = OldUnidadesValue;
                }
            }
            catch (System.Exception excep)
            {
                vm.InformException = excep;
            }
        }

        //Handler de importaciones y creaciones de presupuesto.
        void msgBoxImportarPresupuesto_OnClosedEvent(MessageBoxResult result)
        {
            try
            {
                // Only a Yes answer starts the import; any other answer does nothing.
                if (result == MessageBoxResult.Yes)
                {
                    importar();
                }
            }
            catch (Exception excep)
            {
                vm.InformException = excep;
            }
        }

        void windowImprimirPresupuesto_Closed(object sender, EventArgs e)
        {
            try
            {
                // The view model is reloaded after the print window closes, whatever the result of
                // that window.
                vm.refrescar();
            }
            catch (Exception excep)
            {
                vm.InformException = excep;
            }
        }


        private void GridNodosPresupuesto_SelectedRowsCollectionChanged(object sender,
            SelectionCollectionChangedEventArgs<SelectedRowsCollection> e)
        {
            try
            {
                // SelectedNodos is cleared and refilled from e.NewSelectedItems in their order;
                // the cast throws for row data that is not a NodoPresupuesto.
                SelectedNodos.Clear();
                foreach (var row in e.NewSelectedItems)
                {
                    SelectedNodos.Add((NodoPresupuesto)row.Data);
                }
            }
            catch (Exception excep)
            {
                vm.InformException = excep;
            }
        }

        private void GridNodosPresupuesto_CellClicked(object sender, CellClickedEventArgs e)
        {
            try
            {
                // Clicking the row already handled does nothing, so the side panels reload only
                // when the clicked row index changes. Example: clicking row 3 twice reloads once.
                // vm_EndNavegar resets oldIndex to -1, so the next click always reloads.
                if (e.Cell != null && oldIndex != e.Cell.Row.Index && e.Cell.Row.Data != null)
                {
                    oldIndex = e.Cell.Row.Index;
                    vm.NodoActivo = (NodoPresupuesto)e.Cell.Row.Data;
                    EditDetallesAdicionales(vm.NodoActivo);
                    EditDescripcionLarga(vm.NodoActivo);
                }
            }
            catch (Exception excep)
            {
                vm.InformException = excep;
            }
        }

        private void GridNodosPresupuesto_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                //Ni siquiera funcionaba el comando en este caso.
                if (vm.UseAuxPanes)
                {
                    // Arrow keys move the selection without a click, so on key release the active
                    // node and both panels are refreshed from the grid manager's selection, and
                    // only while aux panes are in use.
                    if (e.Key == Key.Up || e.Key == Key.Down)
                    {
                        vm.NodoActivo = vm.Datos.GridManagerNodosPresupuesto.GetSelectedObject() as NodoPresupuesto;
                        EditDetallesAdicionales(vm.NodoActivo);
                        EditDescripcionLarga(vm.NodoActivo);
                    }
                }
            }
            catch (Exception excep)
            {
                vm.InformException = excep;

            }
        }

        #region GridManagerNodosPresupuesto : Eventos del gestor de grids
        void GridMgrNodosPresupuesto_BeforeRowsDeleted(object sender, GridManager.CancellableRowsEventArgs e)
        {
            // Marks the view model busy before deletion; AfterRowsDeleted or ConfirmDone clears
            // the flag.
            vm.IsBusy = true;
        }

        void GridMgrNodosPresupuesto_AfterRowsDeleted(object sender, ObservableCollection<Row> e)
        {
            try
            {
                vm.IsBusy = false;
                // After rows are deleted, the remaining nodes are renumbered through
                // vm.actualizarOrden.
                vm.actualizarOrden();
            }
            catch (Exception excep)
            {
                vm.InformException = excep;
            }
        }

        /// <summary>
        /// Clears the busy flag once the grid manager's confirm has finished.
        /// </summary>
        void GridMgrNodosPresupuesto_ConfirmDone(object sender, EventArgs e)
        {
            vm.IsBusy = false;

        }

        void GridManagerNodosPresupuesto_AfterReordering(object sender, GridManager.AfterReorderingEventArgs e)
        {
            try
            {
                vm.actualizarOrden();
                // After renumbering, the unitary panel is loaded with the moved row's node;
                // RowMoved must be a Row, or the cast fails and the catch reports it.
                ucDatosUnitario.setNodoUnitario((e.RowMoved as Row).Data as NodoPresupuesto,
                                                            vm.Datos.DigitosCantidad,
                                                            vm.Datos.DigitosPCosto);
            }
            catch (Exception excep)
            {
                vm.InformException = excep;
            }
        }

        #endregion
        #region Evento botones
        /// <summary>
        /// Opens a search window that matches the selected node's type. Descompuesto searches also
        /// get the price-database code and project type, Unitario searches get an empty string in
        /// that slot. Results return through the Aceptar handlers attached here, and other node
        /// types open nothing.
        /// </summary>
        private void EditCodigoTextButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // An explicit cast; a selected object of another type throws and is reported
                // through the catch.
                var nodoP = (NodoPresupuesto)vm.Datos.GridManagerNodosPresupuesto.GetSelectedObject();
                if (nodoP == null) return;
                switch (nodoP.TipoNodo)
                {
                    case TipoNodoPres.Descompuesto:
                        UcBusquedaDescompuestos ucBusquedaDescomp = new UcBusquedaDescompuestos();
                        ucBusquedaDescomp.Aceptar += ucBusquedaDescomp_Aceptar;
                        ucBusquedaDescomp.init(ModoPantalla.Presupuestos, vm.Datos.CodigoObra, vm.Datos.CodigoPresupuesto, vm.Datos.CodigoBaseDatosPreciosEnProyecto, ((Presupuesto)vm.Datos.PresupuestoSelected).ObrMonPC, vm.Datos.CodigoTipoProyecto);
                        ZalvovexChildWindow childWinDescomp = new ZalvovexChildWindow(Utility.Translator.Translate("Búsqueda de Tarea"), ucBusquedaDescomp);
                        childWinDescomp.Show();
                        break;
                    case TipoNodoPres.Unitario:
                        UcBusquedaUnitarios ucBusquedaUnitarios = new UcBusquedaUnitarios();
                        ucBusquedaUnitarios.Aceptar += ucBusquedaUnitarios_Aceptar;
                        ucBusquedaUnitarios.init(ModoPantalla.Presupuestos, vm.Datos.CodigoObra, vm.Datos.CodigoPresupuesto, string.Empty, ((Presupuesto)vm.Datos.PresupuestoSelected).ObrMonPC);
                        ZalvovexChildWindow childWinUnitario = new ZalvovexChildWindow(Utility.Translator.Translate("Búsqueda de Unitarios"), ucBusquedaUnitarios);
                        childWinUnitario.Show();
                        break;
                    default:
                        break;
                }
            }
            catch (Exception excep)
            {
                vm.InformException = excep;
            }
        }
        #endregion
        void vm_EndRecalculoTotales(object sender, EventArgs e)
        {
            // The flag is set before refreshing and is consumed by vm_EndNavegar, which shows the
            // completion message once and then clears it.
            flagRecalculoTotales = true;
            vm.refrescar();
        }

        void vm_EndNavegar(object sender, EventArgs e)
        {
            // Resetting oldIndex makes the next cell click reload the side panels even on the same
            // row index.
            oldIndex = -1;
            if (flagRecalculoTotales)
            {
                flagRecalculoTotales = false;
                //Avisamos de que el recalculo de totales ha terminado
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Recalculo de Totales"),
                            Utility.Translator.Translate("Recalculo finalizado."), Constantes.InformMessageType.MESSAGE_SUCCESS, Constantes.InformMessageButton.MESSAGE_BUTON_OK).Show();
            }
        }
    }
}
