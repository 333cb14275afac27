/*
 * Dialog and side-panel handling for the budgets screen: each action opens a child window or
 * message box, subscribes a handler, and finishes the work in that handler by calling the view
 * model vm. Import settings are kept on the control between the import window and the confirmation
 * box, because the box answers later through a callback. Closing goes through Dispose, which can
 * defer the close to a save prompt whose handlers save the grid, wait for ConfirmDone and then
 * close. Side panels switch between long-description, measurement-line and unit-data editors by
 * the selected node's type.
 */
namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Zalvovex.BrickControl.Auxiliares;
    using Zalvovex.BrickControl.Presentation.Controls;
    using Zalvovex.BrickControl.Presentation.GridManager;
    using Zalvovex.BrickControl.Util.Constantes;
    using Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos;
    using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
    using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
    using Zalvovex.BrickControl.Silverlight.Estilos;
    using Infragistics.Controls.Editors;
    using Infragistics.Controls.Grids;
    using Infragistics.Controls.Grids.Primitives;
    using Infragistics.Controls.Interactions;
    using Zalvovex.BrickControl.Silverlight.CustomControls;
    using Canvas = System.Windows.Controls.Canvas;
    using ContentControl = System.Windows.Controls.ContentControl;
    using TextBlock = System.Windows.Controls.TextBlock;
    using Grid = Infragistics.Controls.Grids.XamGrid;
    using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;

    public partial class UcPresupuestos : UserControl, IUserControlManager {

        /// <summary>
        /// Runs when a paste ends, with the ResultadoCopia passed as the sender. An empty Error
        /// means success, so the pending copy list in ObrasMediator is cleared; otherwise the error
        /// text is shown as a warning and the list is left as it is.
        /// </summary>
        void vm_EndPaste(object sender, EventArgs e) {
            ResultadoCopia resultado = sender as ResultadoCopia;

            if (resultado != null && resultado.Error == string.Empty) {
                ObrasMediator.Instance.Nodos2Copy.Clear();
            } else {
                ChWinZalvovexMessageBox messageBoxAviso = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Pegar"), resultado.Error, InformMessageType.Warning, InformMessageButton.OK);
                messageBoxAviso.Show();
            }
        }


        /// <summary>
        /// Reloads the view model data once the paste-with-parameters window closes, whatever its
        /// outcome.
        /// </summary>
        private void cwPegarCapituloConParametros_closed(object sender, EventArgs e) {
            vm.refrescar();
        }

        /// <summary>
        /// Opens the export window for the selected budget; the user's choice comes back through
        /// InitExportar to ucExportar_InitExportar, which closes the window kept in windowExportar.
        /// </summary>
        private void exportar() {
            UcExportar ucExportar = new UcExportar(vm.Datos.PresupuestoSelected);
            ucExportar.InitExportar += new EventHandler<ExportarEventArgs>(ucExportar_InitExportar);
            windowExportar = new ZalvovexChildWindow(Utility.Translator.Translate("Exportar Presupuesto"), ucExportar);
            windowExportar.Show();
        }

        /// <summary>
        /// Closes the export window first, then dispatches on the chosen format; formats not listed
        /// return without exporting.
        /// </summary>
        private void ucExportar_InitExportar(object sender, ExportarEventArgs e) {
            windowExportar.Close();

            switch (e.Formato) {
                case FormatoArchivo.BC3:
                    vm.exportarBC3();
                    break;
                case FormatoArchivo.Excel:
                    // xls and xlsx make the same call and differ only in the file type passed; any
                    // other Tipo under Excel exports nothing. The report type and the cost-or-sale
                    // choice are sent as strings.
                    if (e.Tipo.Equals(TipoArchivo.xls))
                        vm.exportarExcelPresupuesto(TipoArchivo.xls, e.IdProyecto, e.IdPresupuesto, e.TipoInforme.ToString(), e.Capitulos, e.UnidadesObra, e.Subdescompuestos, e.Unitarios, e.DescripcionesLargasUnidadesObra, e.DescripcionesLargasSubdescompuestos, e.DescripcionesLargasUnitarios, e.LineasMedicion, e.CostoOVenta.ToString(), e.FormulasExcel, e.DatosExternos);
                    if (e.Tipo.Equals(TipoArchivo.xlsx))
                        vm.exportarExcelPresupuesto(TipoArchivo.xlsx, e.IdProyecto, e.IdPresupuesto, e.TipoInforme.ToString(), e.Capitulos, e.UnidadesObra, e.Subdescompuestos, e.Unitarios, e.DescripcionesLargasUnidadesObra, e.DescripcionesLargasSubdescompuestos, e.DescripcionesLargasUnitarios, e.LineasMedicion, e.CostoOVenta.ToString(), e.FormulasExcel, e.DatosExternos);
                    break;
                case FormatoArchivo.Datatable_Excel:
                    vm.exportToDataTable_Excel();
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Opens the import window; the chosen file and settings come back through InitImportar to
        /// ucImportar_InitImportar, which closes the window kept in windowImportar.
        /// </summary>
        private void importar() {
            UcImportar ucImportar = new UcImportar();
            ucImportar.InitImportar += new EventHandler<ImportarEventArgs>(ucImportar_InitImportar);
            windowImportar = new ZalvovexChildWindow(Utility.Translator.Translate("Importar Presupuesto"), ucImportar);
            windowImportar.Show();
        }

        /// <summary>
        /// Closes the import window, then dispatches on the format: Excel and the data-table Excel
        /// format import at once, while BC3 may first ask for confirmation.
        /// </summary>
        private void ucImportar_InitImportar(object sender, ImportarEventArgs e) {
            windowImportar.Close();

            switch (e.Formato) {
                case FormatoArchivo.Excel:
                    vm.importarExcel(e.Path, e.DigitosCantidad, e.DigitosImporte, e.IsCosto);
                    break;
                case FormatoArchivo.BC3:
                    // The answer to the confirmation box arrives later in a callback, so the
                    // import settings are stored on the control for msgBoxImportNew_OnClosedEvent
                    // and msgBoxImportOlder_OnClosedEvent to read.
                    Path = e.Path;
                    DigitosCantidad = e.DigitosCantidad;
                    DigitosImporte = e.DigitosImporte;
                    IsCosto = e.IsCosto;
                    IsBC3_New = e.IsBC3_New;
                    bool MantenerDesc = false;

                    // Older BC3 format: when nodes already exist, replacing them needs a Yes; with
                    // an empty node list the import runs at once without keeping descriptions.
                    if (e.IsBC3_New == false) {
                        if (vm.Datos.ListaNodosPresupuesto.Count > 0) {
                            ChWinZalvovexMessageBox msgBoxImportOlder = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"), Utility.Translator.Translate("Al importar un nuevo Presupuesto se borrará toda la información del Presupuesto que existe actualmente. ¿Confirma?"), InformMessageType.Information, InformMessageButton.YesNo);
                            msgBoxImportOlder.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(msgBoxImportOlder_OnClosedEvent);
                            msgBoxImportOlder.Show();
                        } else {
                            vm.importarBC3(e.Path, e.DigitosCantidad, e.DigitosImporte, e.IsCosto, e.IsBC3_New, MantenerDesc);
                        }
                    } else {
                        // New BC3 format: if the selected node has a code or any node exists, the
                        // user is asked whether to add to the current data; with neither, the
                        // import runs at once with MantenerDesc false.
                        IsBC3_New = true;

                        if (vm.Datos.NodoSelected.Codigo != "" || vm.Datos.ListaNodosPresupuesto.Count > 0) {
                            ChWinZalvovexMessageBox msgBoxImportNew = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"), Utility.Translator.Translate("Desea agregar la información del Presupuesto a la que existe actualmente. ¿Confirma?"), InformMessageType.Information, InformMessageButton.YesNo);
                            msgBoxImportNew.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(msgBoxImportNew_OnClosedEvent);
                            msgBoxImportNew.Show();
                        } else {
                            vm.importarBC3(e.Path, e.DigitosCantidad, e.DigitosImporte, e.IsCosto, e.IsBC3_New, MantenerDesc);
                        }
                    }
                    break;
                case FormatoArchivo.Datatable_Excel:
                    vm.importFromDataTable_Excel(e.Path, e.DigitosCantidad, e.DigitosImporte, e.IsCosto);
                    break;
                default:
                    return;
            }

        }

        /// <summary>
        /// Reuses the import window as a fixed BC3-only picker: the format combo is set to index 2
        /// and locked, the upload control is tagged ExcelPreview and filtered to .bc3 files, and
        /// the result goes to ucImportar_InitExcelPreview instead of the normal import handler.
        /// </summary>
        private void excelPreview() {
            UcImportar ucImportar = new UcImportar();
            ucImportar.InitImportar += new EventHandler<ImportarEventArgs>(ucImportar_InitExcelPreview);
            ucImportar.comboBox_formato.SelectedIndex = 2;
            ucImportar.comboBox_formato.IsEnabled = false;
            ucImportar.radUpload.Tag = "ExcelPreview";
            ucImportar.radUpload.Filter = "BC3 Files (*.bc3)|*.bc3";
            windowImportar = new ZalvovexChildWindow(Utility.Translator.Translate("Vista previa en Excel"), ucImportar);
            windowImportar.Show();
        }

        /// <summary>
        /// Closes the picker and passes the file settings to vm.excelPreview, with false as the
        /// last argument.
        /// </summary>
        private void ucImportar_InitExcelPreview(object sender, ImportarEventArgs e) {
            windowImportar.Close();
            vm.excelPreview(e.Path, e.DigitosCantidad, e.DigitosImporte, e.IsCosto, e.IsBC3_New, false);
        }

        /// <summary>
        /// Callback for the new-format BC3 prompt: it imports on any answer, with Yes setting
        /// MantenerDesc true and any other result passing false. The values come from the
        /// properties stored in ucImportar_InitImportar; failures go to vm.InformException.
        /// </summary>
        void msgBoxImportNew_OnClosedEvent(MessageBoxResult result) {
            try {
                bool MantenerDesc = false;

                if (result == MessageBoxResult.Yes)
                    MantenerDesc = true;

                vm.importarBC3(Path, DigitosCantidad, DigitosImporte, IsCosto, IsBC3_New, MantenerDesc);
            } catch (Exception ex) {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Callback for the overwrite prompt of older BC3 files: only Yes imports, always with
        /// MantenerDesc false; any other answer calls nothing and the current budget stays as it
        /// is.
        /// </summary>
        void msgBoxImportOlder_OnClosedEvent(MessageBoxResult result) {
            try {
                if (result == MessageBoxResult.Yes)
                    vm.importarBC3(Path, DigitosCantidad, DigitosImporte, IsCosto, IsBC3_New, false);
            } catch (Exception ex) {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// The sender is the message text itself, cast to string, then translated and shown as a
        /// warning.
        /// </summary>
        private void vm_EndImportarBC3(object sender, EventArgs e) {
            string mensaje = (string)sender;
            ChWinZalvovexMessageBox messageBoxAviso = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"), Utility.Translator.Translate(mensaje), InformMessageType.Warning, InformMessageButton.OK);
            messageBoxAviso.Show();
        }

        /// <summary>
        /// For a node of an assigned type the header reads, for example, "Descripción Larga: [01]
        /// Cimentación" for code 01, and the editor is loaded; a null or NoAsignado node resets the
        /// header and clears and disables the editor.
        /// </summary>
        public void EditDescripcionLarga(NodoPresupuesto nodo) {
            if (nodo != null && nodo.TipoNodo != TipoNodoPres.NoAsignado) {
                PanelDescripcionLarga.Header = Utility.Translator.Translate("Descripción Larga") + ": [" + nodo.Codigo + "] " + nodo.Descripcion;
                ucEdicionDescripcionLarga.setNodoPresupuesto(nodo);
            } else {
                PanelDescripcionLarga.Header = Utility.Translator.Translate("Descripción Larga");
                ucEdicionDescripcionLarga.cleanAndDisable();
            }
        }

        /// <summary>
        /// Commits the edited long description through the view model.
        /// </summary>
        private void ucEdicionDescripcionLarga_Aceptar(object sender, EventArgs e) {
            vm.confirmarDescripcionLarga();
        }

        /// <summary>
        /// The measurement control passes the sum of the partial lines as the sender, so it is cast
        /// to decimal before being confirmed.
        /// </summary>
        private void ucLineasDeMedicion_Aceptar(object sender, EventArgs e) {
            decimal dSumaParciales = (decimal)sender;
            vm.confirmarLineasDeMedicion(dSumaParciales);
        }

        /// <summary>
        /// Chooses which extra-data editor is visible. A Unitario under a Descompuesto parent shows
        /// the unit-data editor with the quantity and cost digit settings; any other node shows
        /// measurement lines, editable only for a Descompuesto whose element Tipo is "1", and
        /// cleared and disabled otherwise. A null node hides both editors.
        /// </summary>
        public void EditDetallesAdicionales(NodoPresupuesto nodo) {
            if (nodo != null) {
                if (nodo.Padre != null && nodo.Padre.TipoNodo == TipoNodoPres.Descompuesto && nodo.TipoNodo == TipoNodoPres.Unitario) {
                    PanelLineasDeMedicion.Header = Utility.Translator.Translate("Datos adicionales") + ": [" + nodo.Codigo + "] " + nodo.Descripcion;

                    ucLineasDeMedicion.Visibility = Visibility.Collapsed;
                    ucDatosUnitario.Visibility = Visibility.Visible;
                    ucDatosUnitario.setNodoUnitario(nodo, vm.Datos.DigitosCantidad, vm.Datos.DigitosPCosto);
                } else {
                    ucLineasDeMedicion.Visibility = Visibility.Visible;
                    ucDatosUnitario.Visibility = Visibility.Collapsed;

                    ucDatosUnitario.setNodoUnitario(null);

                    // For example, a Unitario whose parent is not a Descompuesto reaches this
                    // test, fails it because it is not a Descompuesto itself, and gets the
                    // disabled measurement panel with the plain header.
                    if (nodo.TipoNodo == TipoNodoPres.Descompuesto && (nodo.Elemento as Descompuesto).Tipo == "1") {
                        PanelLineasDeMedicion.Header = Utility.Translator.Translate("Medición de Proyecto") + ": [" + nodo.Codigo + "] " + nodo.Descripcion;
                        ucLineasDeMedicion.setNodoPresupuesto(nodo, vm.Datos.DigitosCantidad);
                    } else {
                        PanelLineasDeMedicion.Header = Utility.Translator.Translate("Medición de Proyecto");
                        ucLineasDeMedicion.cleanAndDisable(vm.Datos.DigitosCantidad);
                    }
                }
            } else {
                ucLineasDeMedicion.Visibility = Visibility.Collapsed;
                ucDatosUnitario.Visibility = Visibility.Collapsed;
                ucDatosUnitario.setNodoUnitario(null);
            }
        }
        /// <summary>
        /// After lines are inserted manually, the sender node is shown again in the measurement
        /// panel, but only while that panel is visible; when the unit editor is showing, nothing
        /// changes.
        /// </summary>
        private void vm_EndInsertManualLineasMedicion(object sender, EventArgs e) {
            if (ucLineasDeMedicion.Visibility == Visibility.Visible) {
                EditDetallesAdicionales(sender as NodoPresupuesto);
            }
        }

        /// <summary>
        /// Recomputes rendimientos, confirms the grid edits and then refreshes the grid summaries,
        /// so the summaries are rebuilt after the values are confirmed; any error goes to
        /// vm.InformException.
        /// </summary>
        private void ucDatosUnitario_Confirmed(object sender, EventArgs e) {
            try {
                vm.actualizarRendimientos(false);
                vm.Datos.GridManagerNodosPresupuesto.Confirm();
                vm.Datos.GridManagerNodosPresupuesto.RefreshSummaries();
            } catch (Exception ex) {
                vm.InformException = ex;
            }
        }
        /// <summary>
        /// Loads the node sent by the view model into the unit-data editor with the current digit
        /// settings.
        /// </summary>
        private void ViewModel_EndReadUnitario(object sender, EventArgs e) {
            try {
                ucDatosUnitario.setNodoUnitario(sender as NodoPresupuesto, vm.Datos.DigitosCantidad, vm.Datos.DigitosPCosto);
            } catch (Exception ex) {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Abre el vídeo que explica la funcionalidad de la pantalla
        /// </summary>
        private void buttonAyuda_Click(object sender, RoutedEventArgs e) {
             // The link is looked up by key in UserInfo.FuncionesVideos and opened in a new
             // browser window by a hyperlink button clicked from code; with no table or no entry
             // nothing happens, and a failure such as a malformed URI is shown as a warning with
             // the exception message.
             try 
            {
                if (UserInfo.FuncionesVideos != null) {
                    if (UserInfo.FuncionesVideos.ContainsKey("B050108")) {
                        ZalvovexHyperlinkButton link = new ZalvovexHyperlinkButton();
                        link.NavigateUri = new Uri(UserInfo.FuncionesVideos["B050108"]);
                        link.TargetName = "_blank";
                        link.OnClickPublic();
                    }
                }
            } catch (Exception ex) {
                ChWinZalvovexMessageBox cwoperacion = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Warning, InformMessageButton.OK);
                cwoperacion.Show();
            }
        }

        /// <summary>
        /// Screen identifier, copied to the view model before it is closed from a No answer to the
        /// save prompt.
        /// </summary>
        public string ScreenId { get; set; }

        /// <summary>
        /// Returns the translated title of the screen.
        /// </summary>
        public string getName() {
            return Utility.Translator.Translate("Presupuestos");
        }

        /// <summary>
        /// Re-applies styles by walking the controls under Content through Estilizar, only once the
        /// control has loaded; before that it does nothing, and any failure becomes a generic
        /// screen error message.
        /// </summary>
        public void regionalizar() {
            try {
                if (loaded)
                    Estilizar.recorrerControles(this.Content);
            } catch (Exception) {
                vm.MsgException = Utility.Translator.Translate("Error de pantalla");
            }
        }

        /// <summary>
        /// Returns whether the screen may close now. ventanaActiva 1 checks the projects grid and 2
        /// the budgets grid; if that grid has changed data without errors, a Yes/No/Cancel save
        /// prompt is shown and false is returned, leaving the close to the prompt's handler. Other
        /// values, or grids with no changes or with errors, return true.
        /// </summary>
        public bool Dispose() {
            bool cerrar = true;

            try {
                switch (ventanaActiva) {
                    case 1:
                        if (vm.Datos != null && vm.Datos.GridManagerProyectos != null && vm.Datos.GridManagerProyectos.HasDataChanged && !vm.Datos.GridManagerProyectos.HasDataError) {
                            ChWinZalvovexMessageBox messageBoxProyectos = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Confirmación"), Utility.Translator.Translate("¿Desea guardar los cambios antes de continuar?"), InformMessageType.Warning, InformMessageButton.YesNoCancel);
                            messageBoxProyectos.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBoxProyectos_OnChWinZalvovexMessageBoxClosed);
                            messageBoxProyectos.Show();
                            cerrar = false;
                        }
                        break;
                    case 2:
                        if (vm.Datos != null && vm.Datos.GridManagerPresupuestos != null && vm.Datos.GridManagerPresupuestos.HasDataChanged && !vm.Datos.GridManagerPresupuestos.HasDataError) {
                            ChWinZalvovexMessageBox messageBoxPresupuestos = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Confirmación"), Utility.Translator.Translate("¿Desea guardar los cambios  antes de continuar?"), InformMessageType.Warning, InformMessageButton.YesNoCancel);
                            messageBoxPresupuestos.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBoxPresupuestos_OnChWinZalvovexMessageBoxClosed);
                            messageBoxPresupuestos.Show();
                            cerrar = false;
                        }
                        break;
                }
            } catch (Exception ex) {
                vm.InformException = ex;
            }

            return cerrar;
        }

        /// <summary>
        /// Yes saves the projects grid and closes only after ConfirmDone; No closes at once without
        /// saving; Cancel matches no case, so the screen stays open.
        /// </summary>
        private void messageBoxProyectos_OnChWinZalvovexMessageBoxClosed(MessageBoxResult result) {
            try {
                switch (result) {
                    case MessageBoxResult.Yes:
                        if (!vm.Datos.GridManagerProyectos.HasDataError) {
                            // The handler is attached before Confirm is called so it is in place
                            // whenever ConfirmDone is raised.
                            vm.Datos.GridManagerProyectos.ConfirmDone += new EventHandler(GridManagerProyectos_ConfirmDoneClosed);
                            vm.Datos.GridManagerProyectos.Confirm();
                        }
                        break;
                    case MessageBoxResult.No:
                        vm.ScreenId = ScreenId;
                        vm.Close();
                        break;
                }
            } catch (Exception) {
                vm.MsgException = Utility.Translator.Translate("Error al cerrar la pantalla.");
            }
        }

        /// <summary>
        /// One-shot handler: it detaches itself first, which works because a new delegate with the
        /// same target and method compares equal, so a later save of this grid does not close the
        /// screen again; it closes only if the save left no data errors.
        /// </summary>
        private void GridManagerProyectos_ConfirmDoneClosed(object sender, EventArgs e) {
            vm.Datos.GridManagerProyectos.ConfirmDone -= new EventHandler(GridManagerProyectos_ConfirmDoneClosed);

            try {
                if (!vm.Datos.GridManagerProyectos.HasDataError)
                    vm.Close();
            } catch (Exception) {
                vm.MsgException = Utility.Translator.Translate("Error al confirmar datos");
            }
        }

        /// <summary>
        /// Same flow as the projects prompt, applied to the budgets grid: Yes saves and waits for
        /// ConfirmDone, No closes without saving, Cancel does nothing.
        /// </summary>
        private void messageBoxPresupuestos_OnChWinZalvovexMessageBoxClosed(MessageBoxResult result) {
            try {
                switch (result) {
                    case MessageBoxResult.Yes:
                        if (!vm.Datos.GridManagerPresupuestos.HasDataError) {
                            vm.Datos.GridManagerPresupuestos.ConfirmDone += new EventHandler(GridManagerPresupuestos_ConfirmDoneClosed);
                            vm.Datos.GridManagerPresupuestos.Confirm();
                        }
                        break;
                    case MessageBoxResult.No:
                        vm.ScreenId = ScreenId;
                        vm.Close();
                        break;
                }
            } catch (Exception) {
                vm.MsgException = Utility.Translator.Translate("Error al cerrar la pantalla.");
            }
        }

        /// <summary>
        /// One-shot counterpart for the budgets grid: it detaches itself, then closes only when the
        /// save left no data errors.
        /// </summary>
        private void GridManagerPresupuestos_ConfirmDoneClosed(object sender, EventArgs e) {
            vm.Datos.GridManagerPresupuestos.ConfirmDone -= new EventHandler(GridManagerPresupuestos_ConfirmDoneClosed);

            try {
                if (!vm.Datos.GridManagerPresupuestos.HasDataError)
                    vm.Close();
            } catch (Exception) {
                vm.MsgException = Utility.Translator.Translate("Error al confirmar datos");
            }
        }
    }
}
