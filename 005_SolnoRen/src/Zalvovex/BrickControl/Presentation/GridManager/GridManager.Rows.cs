/*
 * Keeps the rows of an Infragistics XamGrid in step with the BusinessObject items bound to it:
 * deleting, adding, validating and showing each row's state in its row selector cell. Deletion
 * first asks the user to confirm. New rows are then dropped from the datasource, and saved rows
 * are hidden and marked for deletion; with Autosave they are sent through Confirm, whose reply
 * arrives in confirmConcreteDataCallback. That callback resolves the rows in listModifiedRows
 * against the server's errors or result, then clears the busy flag that blocks further deletes.
 * Work coming from service replies or other callers is posted to the UI dispatcher before it
 * touches the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Infragistics;
using Infragistics.Controls.Grids;
using System.Windows;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Util;
using Infragistics.Controls.Grids.Primitives; 
using System.Collections;
using Zalvovex.BrickControl.Presentation.Controls;

using Zalvovex.WCFClientCommons;
using System.ServiceModel;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using System.Windows.Interactivity;
using System.Windows.Input;
using Zalvovex.ClientAccess.ServiceContracts;

using Zalvovex.Renrerix.Utils.WCF;
using Zalvovex.ClientAccess;
using Zalvovex.BrickControl.Presentation.Util;

namespace Zalvovex.BrickControl.Presentation.GridManager
{
    public partial class GridManager
    {
        /// <summary>
        /// Handles the reply to a confirm request. The work is posted through the UI dispatcher
        /// because the grid and its bound objects are touched here. Three outcomes are told apart:
        /// a fault carrying per-object errors, any other fault, and a normal result.
        /// containerResult stays null unless the reply is a
        /// BusinessContainer&lt;BusinessObject&gt;, and that null is what ConfirmDone receives
        /// after any fault or exception.
        /// </summary>
        private void confirmConcreteDataCallback(object sender, ServiceClient<IGenericService>.ClientEventArgs clientEventArgs)
        {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    BusinessContainer<BusinessObject> containerResult = null;
                    try
                    {
                        //ponermos las filas modificadas sin el row selector de error
                        if (clientEventArgs.ReturnValue is FaultException<InvalidBusinessObjectFault>)
                        {
                            this.clearRowSelectors(listModifiedRows);

                            FaultException<InvalidBusinessObjectFault> fault =
                                clientEventArgs.LoadResult<FaultException<InvalidBusinessObjectFault>>();
                            // Errors are keyed by each object's CurrentHashCode. If the fault has
                            // no errors, the selectors are cleared but no row changes its
                            // persistence state.
                            if (fault != null && fault.Detail.BusinessObjErrors.Count > 0)
                            {
                                List<BusinessObject> listRemove = new List<BusinessObject>();
                                foreach (Infragistics.Controls.Grids.Row row in listModifiedRows)
                                {
                                    BusinessObject bo = row.Data as BusinessObject;
                                    int hc2 = bo.CurrentHashCode;
                                    if (fault.Detail.BusinessObjErrors.ContainsKey(hc2))
                                    {
                                        // A row that failed to delete was hidden with height 0
                                        // when it was marked. Restoring DEFAULT_ROW_HEIGHT makes
                                        // it visible again, and it goes back to unchanged with a
                                        // warning flag instead of staying pending.
                                        if (bo.PersistenceState == PersistenceStateEnum.MarkedForDeletion)
                                        {
                                            row.Height = new RowHeight(DEFAULT_ROW_HEIGHT);
                                            row.MinimumRowHeight = DEFAULT_ROW_HEIGHT;
                                            bo.IsWarning = true;
                                            bo.setUnchanged();
                                        }
                                        bo.CloneErrors(fault.Detail.BusinessObjErrors[hc2]);
                                        this.setRowSelector(row);
                                    }
                                    else
                                    {
                                        // Rows without an error are treated as saved even though
                                        // the batch faulted. Deleted ones go into listRemove, and
                                        // new or modified ones become unchanged; any other state
                                        // is left as it is.
                                        switch (bo.PersistenceState)
                                        {
                                            case PersistenceStateEnum.MarkedForDeletion:
                                                listRemove.Add(bo);
                                                break;
                                            case PersistenceStateEnum.New:
                                            case PersistenceStateEnum.Modified:
                                                bo.setUnchanged();
                                                break;
                                        }

                                    }
                                }
                                // Deleted items are taken out of the datasource only after the
                                // loop over the grid rows that are bound to it has finished.
                                foreach (BusinessObject item in listRemove)
                                {
                                    (datasource as IList).Remove(item);
                                }
                            }
                        }
                        else if (clientEventArgs.ReturnValue is FaultException)
                        {
                            FaultException fault = clientEventArgs.ReturnValue as FaultException ;
                            // Server fault text is shown only when EnableVerboseErrors is set;
                            // otherwise a translated generic message is used.
                            String msg = EnableVerboseErrors ? fault.Message : Utility.Translator.Translate("Ha ocurrido un error en el servidor");
                            ShowMessage(Utility.Translator.Translate("GridManager"), msg , Constantes.InformMessageType.Information, Constantes.InformMessageButton.Ok);
                        }
                        else
                        {
                            // Success path: each modified row is settled the same way as an
                            // error-free row in the fault branch.
                            clearRowSelectors(listModifiedRows);

                            List<BusinessObject> listRemove = new List<BusinessObject>();
                            foreach (Infragistics.Controls.Grids.Row row in listModifiedRows)
                            {
                                BusinessObject bo = row.Data as BusinessObject;
                                switch (bo.PersistenceState)
                                {
                                    case PersistenceStateEnum.MarkedForDeletion:
                                        listRemove.Add(bo);
                                        break;
                                    case PersistenceStateEnum.New:
                                    case PersistenceStateEnum.Modified:
                                        bo.setUnchanged();
                                        break;
                                }
                            }
                            foreach (BusinessObject item in listRemove)
                            {
                                (datasource as IList).Remove(item);
                            }
                            if (clientEventArgs.ReturnValue is BusinessContainer<BusinessObject>)
                            {
                                containerResult = clientEventArgs.ReturnValue as BusinessContainer<BusinessObject>;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        NotifyErrorsHelper.NotifyException(ex);
                        ShowMessage(Utility.Translator.Translate("GridManager"), Utility.Translator.Translate("Error en respuesta de confirmación"), Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                    }
                    finally
                    {
                        // confirmDelete is set by messageBox_OnDeleteClosed before its autosave
                        // Confirm call, so AfterRowsDeleted fires once for that delete and the
                        // flag is reset. The flag is reset even when the reply was a fault.
                        if (this.Autosave && this.confirmDelete && this.AfterRowsDeleted != null)
                        {
                            this.confirmDelete = false;
                            this.AfterRowsDeleted(null, null);
                        }
                        if (this.ConfirmDone != null)
                        {
                            this.ConfirmDone(containerResult, null);
                        }

                        // Clearing the busy state here, after every outcome, is what lets Delete
                        // run again.
                        this.setBusy(false);
                    }
                });
        }

        /// <summary>
        /// Starts a delete of the selected rows. Nothing happens while a confirm is pending
        /// (ActionGrid) or while the datasource holds local duplicates. The selection is copied
        /// into listDeletedRows so it survives until the user answers the question box.
        /// </summary>
        public void Delete()
        {
            try
            {
                if (this.Grid.SelectionSettings.SelectedRows.Count > 0 && !this.ActionGrid && !
                    (datasource as IBusinessContainer).HasLocalDuplicateds)
                {
                    this.listDeletedRows.Clear();
                    String customMsg;
                    foreach (Row row in this.Grid.SelectionSettings.SelectedRows)
                    {
                        this.listDeletedRows.Add(row);
                    }

                    // getCustomMessage may return a type-specific warning; when it returns an
                    // empty string the generic translated question is shown instead.
                    customMsg = this.getCustomMessage(this.listDeletedRows.Select(row => row.Data as BusinessObject).ToList());
                    this.ShowMessageQuestion(Utility.Translator.Translate("Confirmación"),
                        customMsg == string.Empty? Utility.Translator.Translate("¿Desea Eliminar las filas seleccionadas?"):customMsg, 
                        Constantes.InformMessageType.Question,
                        Constantes.InformMessageButton.Ok_Cancel,
                        new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnDeleteClosed));

                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
                ShowMessage(Utility.Translator.Translate("GridManager"), Utility.Translator.Translate("Error en solicitud de borrado"), Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
            }
            
        }

        /// <summary>
        /// Picks a warning from the runtime type name of the first selected object; the other items
        /// are cast to that same type. For example, if any FacturaDeCompraLinea reports
        /// isRelacionadaConPedido, the purchase-order warning is returned. An empty list, another
        /// type, or no matching item all give string.Empty.
        /// </summary>
        private String getCustomMessage(List<BusinessObject> list)
        {
            String message = string.Empty;
            if (list.Count > 0)
            {
                switch (list[0].GetType().Name)
                { 
                    case "FacturaDeCompraLinea":
                        if ((list.FirstOrDefault(
                            item => (item as Zalvovex.Renrerix.Core.ImputacionCostos.FacturaDeCompraLinea)
                                .isRelacionadaConPedido()) != null))
                        {
                            message = "En la selección hay líneas relacionadas con un Pedido de Compra. ¿Confirma que desea eliminarlas?";
                        }
                        break;
                    case "PedidoDeCompraLin":
                        if ((list.FirstOrDefault(
                            item => (item as Zalvovex.Renrerix.Core.Almacenes.PedidoDeCompraLin).EstadoEntrega != "TP")) != null)
                        {
                            message = 
                            "En la selección hay líneas con recepciones relacionadas. Si las elimina se perderá la relación. " +
                            "¿Confirma que desea eliminarlas?";
                        }
                        break;
                }
                
            }
            return message;
        }

        /// <summary>
        /// Runs when the delete question closes. It continues only on OK with rows pending, and
        /// BeforeRowsDeleted handlers can cancel through e.Cancel.
        /// </summary>
        private void messageBox_OnDeleteClosed(MessageBoxResult result)
        {
            try
            {
                if ((result == MessageBoxResult.OK) && (this.listDeletedRows.Count > 0))
                {
                    CancellableRowsEventArgs e = new CancellableRowsEventArgs(this.listDeletedRows);
                    if (this.BeforeRowsDeleted != null)
                    {
                        this.BeforeRowsDeleted(this.Grid, e);
                    }
                    if (!e.Cancel)
                    {
                        List<BusinessObject> listRemove = new List<BusinessObject>();
                        this.listDeletedObjects.Clear();
                        foreach (Row row in this.listDeletedRows)
                        {
                            BusinessObject bo = (BusinessObject)row.Data;
                            // New objects were never saved, so they are simply removed from the
                            // datasource. Every other object is kept but hidden with height 0,
                            // marked for deletion and listed in listDeletedObjects so a later
                            // confirm can send it.
                            if (bo.PersistenceState == PersistenceStateEnum.New ||
                                (bo.PersistenceState == PersistenceStateEnum.New && bo.IsDuplicated)
                                )
                            {
                                listRemove.Add(bo);
                            }
                            else
                            {
                                row.Height = new RowHeight(0);
                                bo.setMarkedForDeletion();
                                this.listDeletedObjects.Add(bo);
                            }
                        }
                        foreach (BusinessObject item in listRemove)
                        {
                            (datasource as IList).Remove(item);
                        }

                        // With Autosave the deletion is sent at once and AfterRowsDeleted is
                        // raised from the confirm callback; without it only
                        // AfterRowsMarkedForDeletion is raised and the rows stay marked until a
                        // save.
                        if (this.Autosave)
                        {
                            this.confirmDelete = true;
                            this.Confirm();
                        }
                        else
                        {
                            if (this.AfterRowsMarkedForDeletion != null)
                            {
                                this.AfterRowsMarkedForDeletion(this, null);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Resets the delete flag and busy state so a failure here cannot leave Delete
                // blocked or fire AfterRowsDeleted on a later confirm.
                this.confirmDelete = false;
                this.setBusy(false);
                NotifyErrorsHelper.NotifyException(ex);
                ShowMessage(Utility.Translator.Translate("GridManager"), Utility.Translator.Translate("Error en solicitud de borrado"), Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
            }
        }

        // Para poder manejar los errores de las filas en caso de segmentacion de la vista.
        public void SetRowError(Row row, string msgError)
        {
            // Posted to the dispatcher. The message is translated and added as an external error
            // with an empty property key; IsValid is run again so the selector shows the new
            // state.
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                try
                {
                    if (row != null)
                    {
                        BusinessObject bo = row.Data as BusinessObject;
                        if (bo != null)
                        {
                            bo.AddExternalError(String.Empty, Utility.Translator.Translate(msgError));
                            bo.IsValid();
                            this.setRowSelector(row);
                        }
                    }
                }
                catch (Exception ex)
                {
                    NotifyErrorsHelper.NotifyException(ex);
                    ShowMessage(Utility.Translator.Translate("GridManager"), Utility.Translator.Translate("Error en Grid Manager"), Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                }
            });
        }

        /// <summary>
        /// Runs validation again for one row on the UI thread and updates its selector; rows whose
        /// data isn't a BusinessObject are left alone.
        /// </summary>
        public void ShowRowError(Row row)
        {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                try
                {
                    BusinessObject bo = row.Data as BusinessObject;
                    if (bo != null)
                    {
                        bo.IsValid();
                        this.setRowSelector(row);
                    }
                }
                catch (Exception ex)
                {
                    NotifyErrorsHelper.NotifyException(ex);
                    ShowMessage(Utility.Translator.Translate("GridManager"), Utility.Translator.Translate("Error en Grid Manager"), Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                }
            });
        }


        //para forzar tras un refresh que los rowselector esten con su estado
        public void UpdateAllRowSelectors()
        {
            // Walks only the top-level Grid.Rows; rows whose Data is not a BusinessObject are
            // skipped. traverseRowsToRefresh is the variant that descends into GroupByRow
            // children.
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                try
                {
                    foreach (Row row in this.Grid.Rows)
                    {
                        BusinessObject bo = row.Data as BusinessObject;
                        if (bo != null)
                        {
                            bo.IsValid();
                            this.setRowSelector(row);
                        }
                    }
                }
                catch (Exception ex)
                {
                    NotifyErrorsHelper.NotifyException(ex);
                    ShowMessage(Utility.Translator.Translate("GridManager"), Utility.Translator.Translate("Error en Grid Manager"), Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                }
            });
        }

        /// <summary>
        /// Adds the object through the container's AddBusinessObject. Returns false without adding
        /// when HasDataError is set, and also when an exception is caught and reported.
        /// </summary>
        public bool Add(BusinessObject objBO)
        {
            try
            {
                if (!this.HasDataError)
                {
                    (datasource as IBusinessContainer).AddBusinessObject(objBO);

                    // Clearing and then setting ItemsSource makes the grid bind to the datasource
                    // again so the new object appears as a row.
                    Grid.ClearValue(Infragistics.Controls.Grids.XamGrid.ItemsSourceProperty);
                    Grid.SetValue(Infragistics.Controls.Grids.XamGrid.ItemsSourceProperty, datasource);

                    return true;
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
            return false;
        }

        /// <summary>
        /// Like Add, but duplicate-key checking is switched off for this single insert and then set
        /// back to its previous value.
        /// </summary>
        public bool AddWithoutCheckDuplicatedKeys(BusinessObject objBO)
        {
            try
            {
                if (!this.HasDataError)
                {
                    // The summary definitions are copied before the rebind and applied again
                    // afterwards, so the rebind does not lose them.
                    SummaryDefinitionCollection sdc = this.GetSummaryDefinition();

                    bool duplicated = (datasource as IBusinessContainer).CheckDuplicatedKeys;
                    (datasource as IBusinessContainer).CheckDuplicatedKeys = false;
                    (datasource as IBusinessContainer).AddBusinessObject(objBO);

                    Grid.ClearValue(Infragistics.Controls.Grids.XamGrid.ItemsSourceProperty);
                    Grid.SetValue(Infragistics.Controls.Grids.XamGrid.ItemsSourceProperty, datasource);

                    (datasource as IBusinessContainer).CheckDuplicatedKeys = duplicated;
                    this.SetSummaryDefinition(sdc);

                    return true;
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
            return false;
        }

        /// <summary>
        /// A null or empty collection leaves the grid's summaries untouched rather than clearing
        /// them. Otherwise the grid's own collection is emptied and refilled with the given
        /// definitions.
        /// </summary>
        public void SetSummaryDefinition(SummaryDefinitionCollection summaryDefinitionCollectionList)
        {
            try
            {
                if (summaryDefinitionCollectionList != null
                    && summaryDefinitionCollectionList.Count > 0)
                {
                    this.Grid.SummaryRowSettings.SummaryDefinitionCollection.Clear();
                    foreach (SummaryDefinition sd in summaryDefinitionCollectionList)
                    {
                        this.Grid.SummaryRowSettings.SummaryDefinitionCollection.Add(sd);
                    }
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /// <summary>
        /// Copies the grid's definitions into a new collection, so a later Clear in
        /// SetSummaryDefinition does not empty the copy; returns null if the copy throws.
        /// </summary>
        public SummaryDefinitionCollection GetSummaryDefinition()
        {
            try
            {
                SummaryDefinitionCollection sdc = new SummaryDefinitionCollection();

                foreach (SummaryDefinition sd in this.Grid.SummaryRowSettings.SummaryDefinitionCollection)
                {
                    sdc.Add(sd);
                }
                return sdc;
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
            return null;
        }
        /// <summary>
        /// Applies the stored summaryCollection field to the grid again.
        /// </summary>
        private void refreshSummary()
        {
            this.SetSummaryDefinition(summaryCollection);
        }
        /// <summary>
        /// If the active cell belongs to the add-new row, leaves edit mode with false, so the edit
        /// is not cancelled. A null active cell ends in the catch and is only reported.
        /// </summary>
        public void processAddNewRow()
        {
            try
            {
                if (this.Grid.ActiveCell.Row is AddNewRow)
                {
                    this.Grid.ExitEditMode(false);
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }
        /// <summary>
        /// Summaries are recalculated through the first row's Manager; with no rows nothing is
        /// done.
        /// </summary>
        public void RefreshSummaries()
        {
            try
            {
                if (this.Grid.Rows.Count > 0)
                {
                    this.Grid.Rows[0].Manager.RefreshSummaries();
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        //PARA DEFINIR EL TEXTO DEL AREA GRUPO VACIA, PREPONIENDO EL TEXTO DEFINIDO POR EL CONSUMIDOR
        public void setTextEmptyGroupByAreaContent(string text)
        {
            // An empty text shows only the translated default. Any other text is placed before it,
            // separated by a run of spaces; for "Clientes" the result is "Clientes", the spaces,
            // then the default.
            try
            {
                string textDefault = Utility.Translator.Translate(GROUP_AREA_CONTENT_TEXT_DEFAULT);
                string textFinal = text == string.Empty ? textDefault : text + "                                                          " +textDefault;
                this.Grid.GroupBySettings.EmptyGroupByAreaContent = textFinal; 
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
                ShowMessage(Utility.Translator.Translate("GridManager"), Utility.Translator.Translate("Error en Grid Manager"), Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
            }

        }

        /// <summary>
        /// False when nothing is selected; otherwise compares the selected object's
        /// PersistenceState with eState.
        /// </summary>
        private bool isPersistenceStateOfSelectedObject(PersistenceStateEnum eState)
        {
            BusinessObject activeBO = this.GetSelectedObject();
            return (activeBO != null && activeBO.PersistenceState == eState);
        }

        /// <summary>
        /// Validates one cell's property on its row object. Cells hosting a UcCodeDescription, or
        /// lacking a row, control or content, are skipped. Cells of the add-new row record an error
        /// carrying the "(ESC para Cancelar)" hint instead of plain validation.
        /// </summary>
        private void validateCell(Infragistics.Controls.Grids.Cell cell)
        {
            if ((cell != null
                && cell.Row != null
                && cell.Control != null
                && cell.Control.Content != null
                && !(cell.Control.Content is UcCodeDescription))
                )
            {
                BusinessObject bo = cell.Row.Data as BusinessObject;
                if (bo != null)
                {
                    if (cell is AddNewRowCell)
                    {
                        bo.IsValidAddError(cell.Column.Key, "(ESC para Cancelar)");
                    }
                    else
                    {
                        bo.IsValid(cell.Column.Key);
                    }
                }
            }
        }

        /// <summary>
        /// Turns the object's validity and persistence state into a DisplayState for the row
        /// selector cell; nothing is done unless ValidateData is set. An invalid object shows
        /// InValid, or Warning when IsWarning is set. A valid New or Modified object shows Added or
        /// Modified in either Autosave mode, and other states keep their current DisplayState.
        /// </summary>
        public void setRowSelector(Infragistics.Controls.Grids.Row row)
        {
            if (this.ValidateData)
            {
                Zalvovex.Renrerix.Core.BusinessObject bo = (Zalvovex.Renrerix.Core.BusinessObject)row.Data;
                if (bo.IsInvalid)
                {
                    if (!bo.IsWarning)
                    {
                        bo.DisplayState = Zalvovex.Renrerix.Core.DisplayStateEnum.InValid;
                    }
                    else
                    {
                        bo.DisplayState = Zalvovex.Renrerix.Core.DisplayStateEnum.Warning;
                    }
                }
                else
                {
                    if (this.Autosave)
                    {
                        switch (bo.PersistenceState)
                        {
                            case PersistenceStateEnum.New:
                                bo.DisplayState = Zalvovex.Renrerix.Core.DisplayStateEnum.Added;
                                break;
                            case PersistenceStateEnum.Modified:
                                bo.DisplayState = Zalvovex.Renrerix.Core.DisplayStateEnum.Modified;
                                break;
                        }
                    }
                    else
                    {
                        switch (bo.PersistenceState)
                        {
                            case PersistenceStateEnum.New:
                                bo.DisplayState = Zalvovex.Renrerix.Core.DisplayStateEnum.Added;
                                break;
                            case PersistenceStateEnum.Modified:
                                bo.DisplayState = Zalvovex.Renrerix.Core.DisplayStateEnum.Modified;
                                break;
                        }
                    }
                }
                // Setting Style to null first makes the next assignment a real change, so the
                // selector style is applied again and shows the new DisplayState.
                row.Cells[this.Grid.Columns.RowSelectorColumn].Style = null;
                row.Cells[this.Grid.Columns.RowSelectorColumn].Style = Application.Current.Resources["StyleRowSelectorCellControl"] as Style;
            }
        }

        /// <summary>
        /// Marks the row Busy while its confirm is pending; processRow calls this before
        /// Confirm(row).
        /// </summary>
        public void setRowSelectorBusy(Infragistics.Controls.Grids.Row row)
        {
            if (this.ValidateData)
            {
                Zalvovex.Renrerix.Core.BusinessObject bo = row.Data as Zalvovex.Renrerix.Core.BusinessObject;
                bo.DisplayState = Zalvovex.Renrerix.Core.DisplayStateEnum.Busy;
                row.Cells[this.Grid.Columns.RowSelectorColumn].Style = null;
                row.Cells[this.Grid.Columns.RowSelectorColumn].Style = Application.Current.Resources["StyleRowSelectorCellControl"] as Style;
            }
        }

        /// <summary>
        /// Unlike setRowSelector, this runs whether or not ValidateData is set, and it resets the
        /// object to Untouched.
        /// </summary>
        public void setRowSelectorClear(Infragistics.Controls.Grids.Row row)
        {
            Zalvovex.Renrerix.Core.BusinessObject bo = row.Data as Zalvovex.Renrerix.Core.BusinessObject;
            bo.DisplayState = Zalvovex.Renrerix.Core.DisplayStateEnum.Untouched;
            row.Cells[this.Grid.Columns.RowSelectorColumn].Style = null;
            row.Cells[this.Grid.Columns.RowSelectorColumn].Style = Application.Current.Resources["StyleRowSelectorCellControl"] as Style;
        }

        /// <summary>
        /// Clears the grid-wide selector style and then resets every data row, including those
        /// nested in groups.
        /// </summary>
        public void clearAllRowSelectors()
        {
            if (this.ValidateData)
            {
                this.Grid.RowSelectorSettings.Style = null;
                this.traverseRowsToClear(Grid.Rows);
            }
        }
        public void refreshAllRowSelectors()
        {
            if (this.ValidateData)
            {
                this.traverseRowsToRefresh(Grid.Rows);
            }
        }

        /// <summary>
        /// GroupByRow has no business data of its own, so its child rows are visited recursively;
        /// only leaf rows are reset.
        /// </summary>
        private void traverseRowsToClear(RowCollection rows)
        {
            foreach (Row row in rows)
            {
                if (!(row is GroupByRow))
                {
                    this.setRowSelectorClear(row);
                }
                else
                {
                    this.traverseRowsToClear((row as GroupByRow).Rows);
                }
            }
        }

        /// <summary>
        /// Runs validation again for each leaf data row before updating its selector, descending
        /// into GroupByRow children.
        /// </summary>
        private void traverseRowsToRefresh(RowCollection rows)
        {
            foreach (Row row in rows)
            {
                if (!(row is GroupByRow))
                {
                    (row.Data as BusinessObject).IsValid();
                    this.setRowSelector(row);
                }
                else
                {
                    this.traverseRowsToRefresh((row as GroupByRow).Rows);
                }
            }
        }

        /// <summary>
        /// Resets only the given rows, used by the confirm callback on listModifiedRows before
        /// their new state is set.
        /// </summary>
        private void clearRowSelectors(IList<Infragistics.Controls.Grids.Row> listRows)
        {
            if (this.ValidateData)
            {
                this.Grid.RowSelectorSettings.Style = null;
                foreach (Row row in listRows)
                {
                    this.setRowSelectorClear(row);
                }
            }
        }

        #region Errores en multiple row

        /// <summary>
        /// Called for a row whose editing is done. Summary rows are ignored, and the row's data
        /// becomes ActiveBO.
        /// </summary>
        public void processRow(Infragistics.Controls.Grids.Row row)
        {
            try
            {
                if (row != null)
                {
                    if (row is SummaryRow)
                    {
                        return;
                    }

                    this.ActiveBO = (BusinessObject)row.Data;
                    // With Autosave, any changed row is sent to the server at once: old external
                    // errors are dropped, the selector shows Busy and Confirm(row) is called.
                    // Unchanged rows are not sent.
                    if (this.Autosave)
                    {
                        if (this.ActiveBO.PersistenceState != PersistenceStateEnum.Unchanged)
                        {
                            this.ActiveBO.CleanExternalErrors();
                            this.setRowSelectorBusy(row);
                            this.Confirm(row);
                        }
                    }
                    else
                    {
                        // Without Autosave, leaving the add-new row refreshes the selector of the
                        // row where new objects land: the last row when UseAddRowEnd is set,
                        // otherwise the first. This happens only when ActiveBO is New and
                        // ValidateData is set.
                        if (row is AddNewRow)
                        {
                            Infragistics.Controls.Grids.Row rowAux = null;
                            if (this.Grid.Rows.Count > 0)
                            {
                                if (UseAddRowEnd)
                                {
                                    rowAux = this.Grid.Rows[this.Grid.Rows.Count - 1];
                                }
                                else
                                {
                                    rowAux = this.Grid.Rows[0];
                                }
                            }
                            if (this.ValidateData)
                            {
                                if (ActiveBO != null && ActiveBO.PersistenceState == PersistenceStateEnum.New )
                                {
                                    if (rowAux != null)
                                    {
                                        this.setRowSelector(rowAux);
                                    }
                                }
                            }
                        }
                        // Ordinary edited rows drop their external errors and are validated again
                        // locally; add-new and filter rows are excluded.
                        if (!(row is AddNewRow)
                            && !(row is FilterRow)
                            && (ActiveBO != null && ActiveBO.PersistenceState != PersistenceStateEnum.Unchanged)
                            )
                        {
                            this.ActiveBO.CleanExternalErrors();
                            this.ActiveBO.IsValid();
                            this.setRowSelector(row);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The exception is not passed to NotifyErrorsHelper here; only the message box is
                // shown.
                ShowMessage(Utility.Translator.Translate("GridManager"), Utility.Translator.Translate("Error en procesando fila"), Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
            }
        }

        #endregion

        public void ClearDataSource()
        {
            Grid.ClearValue(Infragistics.Controls.Grids.XamGrid.ItemsSourceProperty);
        }

        private void ShowMessage(string title, string message, Constantes.InformMessageType windows, Constantes.InformMessageButton button)
        {
            ChWinZalvovexMessageBox MsgBox = new ChWinZalvovexMessageBox(title, message, windows, button);
            MsgBox.Show();
        }

        /// <summary>
        /// The question's answer goes to an empty handler and is ignored; callers that need the
        /// answer use the overload taking a delegate.
        /// </summary>
        private void ShowMessageQuestion(string title, string message, Constantes.InformMessageType windows, Constantes.InformMessageButton button)
        {
            ChWinZalvovexMessageBox MsgBox = new ChWinZalvovexMessageBox(title, message, windows, button);
            MsgBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnChWinZalvovexMessageBoxClosed);
            MsgBox.Show();
        }

        private void messageBox_OnChWinZalvovexMessageBoxClosed(MessageBoxResult result)
        {
        }

        /// <summary>
        /// The given delegate receives the MessageBoxResult when the box closes, as
        /// messageBox_OnDeleteClosed does for Delete.
        /// </summary>
        private void ShowMessageQuestion(string title, string message, Constantes.InformMessageType windows, Constantes.InformMessageButton button, ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate onCloseDelegate)
        {
            ChWinZalvovexMessageBox MsgBox = new ChWinZalvovexMessageBox(title, message, windows, button);
            MsgBox.OnChWinZalvovexMessageBoxClosed += onCloseDelegate;
            MsgBox.Show();
        }

        /// <summary>
        /// ActionGrid is the busy flag; while it is true Delete does nothing.
        /// </summary>
        private void setBusy(bool state)
        {
            this.ActionGrid = state;
        }

        /// <summary>
        /// False when there is no active cell; otherwise reports whether that cell is in edit mode.
        /// </summary>
        public bool isCellEditing()
        {
            if (this.Grid.ActiveCell == null)
            {
                return false;
            }
            return (this.Grid.ActiveCell as Cell).IsEditing;
        }
        /// <summary>
        /// Builds a tooltip whose content is the translated error text.
        /// </summary>
        private ToolTip getErrorTooltip(string error)
        {
            ToolTip toolTip = new ToolTip();
            toolTip.Content = Utility.Translator.Translate(error);
            return toolTip;
        }
    }
}
