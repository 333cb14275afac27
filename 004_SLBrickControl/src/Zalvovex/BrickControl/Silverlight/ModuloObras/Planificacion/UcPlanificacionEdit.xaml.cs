/*
 * Drives a planning editor screen built around a Gantt chart and backed by a view model taken from
 * the control's resources. Toolbar handlers either change the chart directly (milestone toggle,
 * zoom, critical-task highlighting) or call into the view model. Save, delete and close results
 * come back later through view-model events, which this control passes on to its host as
 * OnSavePlanificacion, OnDeletePlanificacion and OnClosePlanificacion. Actions that would drop
 * unsaved work first call existenCambiosPorConfirmar and show a Yes/No/Cancel prompt, whose answer
 * is handled in a separate callback. The version combo either switches the loaded version or opens
 * the new-version dialog.
 */
namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Planificacion
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using Zalvovex.BrickControl.Presentation.Controls;
    using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;

    public partial class UcPlanificacionEdit : UserControl, IUserControlManager
    {
        /// <summary>
        /// Comes from the "ViewModel" XAML resource rather than being constructed here, so it is
        /// the same instance the markup bindings use; all data loading, saving and deleting goes
        /// through it.
        /// </summary>
        private PlanificacionEditViewModel vm;

        /// <summary>
        /// Instance field initializers, so each text is translated once when the control is
        /// constructed; a later language change does not update these prompts.
        /// </summary>
        private string TITLE_CONFIRM = Utility.Translator.Translate("Confirmación");
        private string TITLE_INFO = Utility.Translator.Translate("Información");
        private string TITLE_ERROR = Utility.Translator.Translate("Error");
        private string MESSAGE_CONFITM = Utility.Translator.Translate("Desea guardar los cambios antes de continuar?");
        private string MESSAGE_DELETE = Utility.Translator.Translate("¿Desea eliminar la planificación actual?");
        private string MESSAGE_NO_DELETE = Utility.Translator.Translate("No se puede eliminar una versión activa");
        private string MESSAGE_NO_CREADA = Utility.Translator.Translate("El Proyecto/Presupuesto seleccionado no tiene elementos asociados. La Planificación no se creará");

        /// <summary>
        /// Hosts subscribe to these. OnSavePlanificacion is raised with the saved PlanningVersiones
        /// as sender, OnDeletePlanificacion with null sender and args, and OnClosePlanificacion
        /// with this control as sender.
        /// </summary>
        public event EventHandler<EventArgs> OnSavePlanificacion;
        public event EventHandler<EventArgs> OnDeletePlanificacion;
        public event EventHandler<RoutedEventArgs> OnClosePlanificacion;

        /// <summary>
        /// Set on the first Loaded event only. It keeps the one-time setup in UserControl_Loaded
        /// from repeating, and regionalizar does nothing until it is true.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Set by guardarPlanificacion before a save starts and read when SavedPlanificacion
        /// arrives, so a save begun from a close prompt can close the editor after the save
        /// completes.
        /// </summary>
        private bool isClosing;
        private bool isReloading;

        public UcPlanificacionEdit()
        {
            this.InitializeComponent();

            // Must run after InitializeComponent, because the resource dictionary and the named
            // chart control only exist once the markup has been loaded.
            this.vm = (PlanificacionEditViewModel)this.Resources["ViewModel"];
            this.vm.init(this.Dispatcher, this.ScreenId);

            // The chart is handed to the view model before initXamGantt so that the initialisation
            // has a chart to configure.
            this.vm.XamGanttProyecto = this.xamgantt;
            this.vm.initXamGantt();

            // The view model reports completed saves, deletes and a planning that cannot be
            // created through these events, and the handlers below turn them into UI reactions and
            // host events.
            this.vm.SavedPlanificacion += ViewModel_SavedPlanificacion;
            this.vm.DeletedPlanificacion += ViewModel_DeletedPlanificacion;
            this.vm.ClosedPlanificacion += ViewModel_ClosedPlanificacion;

            this.loaded = false;
            this.isClosing = false;
            this.isReloading = false;
        }

        #region UI controls Events

        /// <summary>
        /// Silverlight can raise Loaded each time the control enters the visual tree, so the loaded
        /// guard keeps styling and the DropDownClosed subscription to a single run, and the handler
        /// is not attached twice.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.loaded)
                {
                    return;
                }

                this.loaded = true;

                this.regionalizar();

                this.cmbVersion.DropDownClosed += this.cmbVersion_DropDownClosed;
            }
            catch (Exception ex)
            {
                // Like the other guarded handlers, errors are handed to the view model's
                // InformException instead of escaping the event handler.
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Kept as a field so that ucExportar_InitExportar can close the same window once the user
        /// has chosen a format.
        /// </summary>
        private ControlesPersonalizados.ZalvovexChildWindow windowExportar;
        private void exportar()
        {
            UcExportar ucExportar = new UcExportar();
            // The export dialog only collects the format and target stream; the export itself
            // happens in ucExportar_InitExportar.
            ucExportar.InitExportar += new EventHandler<ExportarEventArgs>(ucExportar_InitExportar); 

            //Envolver la ventana hija
            this.windowExportar = new ControlesPersonalizados.ZalvovexChildWindow(Utility.Translator.Translate("Exportar Project"), ucExportar);
            this.windowExportar.Show();

        }

        private void ucExportar_InitExportar(object sender, ExportarEventArgs e)
        {
            this.windowExportar.Close();
            // The window closes for any format, but only FormatoArchivo.XML leads to
            // vm.exportarProject writing to the chosen stream; other formats end without writing
            // anything.
            switch (e.Formato)
            {
                case FormatoArchivo.XML:
                    vm.exportarProject(e.FileStream);
                    break;
                default:
                    break;
            }
        }

        private void buttonExportar_Click(object sender, RoutedEventArgs e)
        {
            this.exportar();
        }

        private void buttonImprimir_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonCalendario_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// With pending changes, a refresh asks first whether to save. Without changes, it reloads
        /// the current version directly from the view model.
        /// </summary>
        private void buttonRefresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.existenCambiosPorConfirmar())
                {
                    string strError = string.Empty;
                    if (this.isValidPlanificacion(out strError))
                    {
                        ChWinZalvovexMessageBox w = new ChWinZalvovexMessageBox(
                            this.TITLE_CONFIRM,
                            this.MESSAGE_CONFITM,
                            Zalvovex.BrickControl.Util.Constantes.InformMessageType.Question,
                            Zalvovex.BrickControl.Util.Constantes.InformMessageButton.YesNoCancel,
                            BrickControl.Presentation.Controls.ChWinZalvovexMessageBox.FocusButton.Ok, false);
                        w.OnChWinZalvovexMessageBoxClosed += OnMessageBoxClosedRefresh;
                        w.Show();
                    }
                }
                else
                {
                    this.vm.loadPlanificacionById();
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Yes starts a save with the closing flag cleared, so the editor stays open. No discards
        /// the edits by reloading the stored version. Cancel only returns focus to the editor.
        /// </summary>
        private void OnMessageBoxClosedRefresh(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        this.guardarPlanificacion(false, true);
                        break;
                    case MessageBoxResult.No:
                        this.vm.loadPlanificacionById();
                        break;
                    case MessageBoxResult.Cancel:
                        this.Focus();
                        break;
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// The default button is No, so confirming the delete needs an explicit choice; the answer
        /// is handled in OnMessageBoxClosedEliminar.
        /// </summary>
        private void buttonEliminar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ChWinZalvovexMessageBox w = new ChWinZalvovexMessageBox(
                        this.TITLE_CONFIRM,
                        this.MESSAGE_DELETE,
                        Zalvovex.BrickControl.Util.Constantes.InformMessageType.Question,
                        Zalvovex.BrickControl.Util.Constantes.InformMessageButton.YesNo,
                        BrickControl.Presentation.Controls.ChWinZalvovexMessageBox.FocusButton.No, false);
                w.OnChWinZalvovexMessageBoxClosed += OnMessageBoxClosedEliminar;
                w.Show();
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        private void OnMessageBoxClosedEliminar(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        // When the planning has a single version, it is deleted whether or not
                        // that version is active.
                        if (this.vm.PlanificacionSelected.Versiones.Count == 1)
                        {
                            this.vm.deletePlanificacion();    
                        }
                        else
                        {
                            // When there are several versions, only an inactive one may be
                            // deleted; for the active version an information box with
                            // MESSAGE_NO_DELETE is shown and nothing is removed.
                            if (!this.vm.PlanificacionSelected.Activa)
                            {
                                this.vm.deletePlanificacion();
                            }
                            else
                            {
                                ChWinZalvovexMessageBox w = new ChWinZalvovexMessageBox(
                                        this.TITLE_INFO,
                                        this.MESSAGE_NO_DELETE,
                                        Zalvovex.BrickControl.Util.Constantes.InformMessageType.Question,
                                        Zalvovex.BrickControl.Util.Constantes.InformMessageButton.OK,
                                        ChWinZalvovexMessageBox.FocusButton.No, false);
                                w.Show();
                            }
                        }                        
                        break;
                    case MessageBoxResult.No:
                        this.Focus();
                        break;
                    default:
                        break;
                }

                // Runs after every answer, including Yes, so keyboard focus comes back to the
                // editor once the message box is gone.
                this.Focus();
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }         
        }

        /// <summary>
        /// Se recibe evento de eliminacion de planificación de la versión actual
        /// </summary>
        private void ViewModel_DeletedPlanificacion(object sender, EventArgs e)
        {
            try
            {
                if (this.OnDeletePlanificacion != null)
                {
                    // The host is notified with null sender and arguments, so subscribers cannot
                    // tell from the event which planning was removed.
                    this.OnDeletePlanificacion(null, null);
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.guardarPlanificacion(false, false);
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// The flags must be stored before savePlanificacion, because the result arrives later
        /// through ViewModel_SavedPlanificacion, which reads isClosing to decide whether to close.
        /// Example: guardarPlanificacion(true, false) saves and then closes the editor.
        /// </summary>
        private void guardarPlanificacion(bool isClosing, bool isReloading)
        {
            this.isClosing = isClosing;
            this.isReloading = isReloading;

            this.vm.savePlanificacion();
        }

        /// <summary>
        /// Se recibe evento de guardar planificación nueva (primera vez)o modificada
        /// </summary>
        private void ViewModel_SavedPlanificacion(object sender, EventArgs e)
        {
            try
            {
                // The view model raises SavedPlanificacion with the saved PlanningVersiones as
                // sender; if the sender is some other type, pv is null and the host receives a
                // null sender.
                Zalvovex.Renrerix.Core.PlanificacionObra.Gantt.PlanningVersiones pv = sender as Zalvovex.Renrerix.Core.PlanificacionObra.Gantt.PlanningVersiones;

                if (this.OnSavePlanificacion != null)
                {
                    this.OnSavePlanificacion(pv, null);
                }

                // Only saves started from a close prompt have isClosing set, so a plain Save
                // button click leaves the editor open.
                if (this.isClosing)
                {
                    this.closePlanificacionEdit();
                }

                // Cleared here after the host has been notified and any close requested, so that
                // the busy state ends once the save is complete.
                this.vm.IsBusy = false;
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        private bool isValidPlanificacion(out string error)
        {
            error = string.Empty;

            return true;
        }

        /// <summary>
        /// Only acts when a chart row is active and its task is of type "UOB"; other rows and
        /// summary levels do not open the resources window.
        /// </summary>
        private void buttonRecursos_Click(object sender, RoutedEventArgs e)
        {
            if (this.xamgantt.ActiveRow != null)
            {
                ZalvovexProjectTask task = (ZalvovexProjectTask)this.xamgantt.ActiveRow.Value.Task;

                if (task != null && task.TaskType == "UOB")
                {                    
                    string caps = string.Empty;
                    string uobName = string.Empty;
                    string codes = task.TaskName;

                    // TaskName holds pipe-separated values. Example: "Wall|C1|C2" gives uobName
                    // "Wall" and caps "C1|C2". The indexing assumes at least three parts.
                    string[] parts = codes.Split(new char[] { '|' });
                    uobName = parts[0];
                    caps = parts[1] + "|" + parts[2];

                    // The resources window gets the work and budget from the view model, and the
                    // task's own CAP, UOB and contract codes.
                    UcPlanificacionRecursos uphijo = new UcPlanificacionRecursos(this.vm.Obra, this.vm.Presupuesto, task.CAPCode, task.UOBCode, (int)task.ContractCode, caps, uobName);
                    uphijo.Show();
                }                
            }
        }

        /// <summary>
        /// With unsaved changes, closing goes through the Yes/No/Cancel prompt handled by
        /// OnMessageBoxClosedVolver; otherwise the host is told to close right away.
        /// </summary>
        private void buttonCerrar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.existenCambiosPorConfirmar())
                {
                    ChWinZalvovexMessageBox w = new ChWinZalvovexMessageBox(
                            this.TITLE_CONFIRM,
                            this.MESSAGE_CONFITM,
                            Zalvovex.BrickControl.Util.Constantes.InformMessageType.Question,
                            Zalvovex.BrickControl.Util.Constantes.InformMessageButton.YesNoCancel,
                            BrickControl.Presentation.Controls.ChWinZalvovexMessageBox.FocusButton.Ok, false);
                    w.OnChWinZalvovexMessageBoxClosed += OnMessageBoxClosedVolver;
                    w.Show();
                }
                else
                {
                    this.closePlanificacionEdit();
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        private void OnMessageBoxClosedVolver(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    // Yes saves with isClosing set, so the close happens in
                    // ViewModel_SavedPlanificacion only after the save has completed; an error box
                    // appears only when validation returns a non-empty message.
                    case MessageBoxResult.Yes:
                        string strError = string.Empty;
                        if (this.isValidPlanificacion(out strError))
                        {
                            this.guardarPlanificacion(true, false);
                        }
                        else
                        {
                            if (strError != string.Empty)
                            {
                                ChWinZalvovexMessageBox w2 = new ChWinZalvovexMessageBox(
                                    this.TITLE_ERROR,
                                    strError,
                                    Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error,
                                    Zalvovex.BrickControl.Util.Constantes.InformMessageButton.OK);
                                w2.Show();
                            }
                        }
                        break;
                    case MessageBoxResult.No:
                        // No closes without saving, and the edits are dropped.
                        this.closePlanificacionEdit();
                        break;
                    case MessageBoxResult.Cancel:
                        this.Focus();
                        break;
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Only raises OnClosePlanificacion with this control as sender; removing the editor from
        /// the screen is left to whoever handles the event, and with no subscriber nothing happens.
        /// </summary>
        private void closePlanificacionEdit()
        {
            if (this.OnClosePlanificacion != null)
            {
                this.OnClosePlanificacion(this, null);
            }
        }

        /// <summary>
        /// The view model raises this when the chosen project or budget has no elements, so no
        /// planning can be created; the user is told, and the editor then closes.
        /// </summary>
        private void ViewModel_ClosedPlanificacion(object sender, EventArgs e)
        {
            try
            {
                ChWinZalvovexMessageBox w = new ChWinZalvovexMessageBox(
                                    this.TITLE_INFO,
                                    this.MESSAGE_NO_CREADA,
                                    Zalvovex.BrickControl.Util.Constantes.InformMessageType.Question,
                                    Zalvovex.BrickControl.Util.Constantes.InformMessageButton.OK,
                                    ChWinZalvovexMessageBox.FocusButton.Yes, false);
                w.OnChWinZalvovexMessageBoxClosed += OnMessageBoxClosedCerrar;
                w.Show();
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Closes the editor whatever button was pressed, since the box only offers OK.
        /// </summary>
        private void OnMessageBoxClosedCerrar(MessageBoxResult result)
        {
            try
            {
                this.closePlanificacionEdit();
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Lets the host turn off delete and back (buttonEliminar and buttonRegresar) for this
        /// editor instance; nothing here turns them back on.
        /// </summary>
        public void disableOptions()
        {
            this.buttonEliminar.IsEnabled = false;
            this.buttonRegresar.IsEnabled = false;
        }

        /// <summary>
        /// Both checks are stored in locals before being combined, so the line and header change
        /// checks always both run. The result is true if either the header or any line has changed.
        /// </summary>
        public bool existenCambiosPorConfirmar()
        {
            bool lineas = this.vm.existenCambiosEnLineas();
            bool encabezado = this.vm.existenCambiosEnCabezal();

            return encabezado || lineas;
        }

        public void editProyectoSeleccionado(Zalvovex.Renrerix.Core.PresupuestosObra.Obras.ObraBCtl obraSeleccionada)
        {
            this.vm.editProyectoSeleccionado(obraSeleccionada);
        }
        #endregion

        /// <summary>
        /// Toggles the milestone flag of the active task. Summary tasks and an empty selection are
        /// left unchanged.
        /// </summary>
        private void setMiliStone()
        {
            if (this.xamgantt.ActiveRow != null)
            {
                if (!this.xamgantt.ActiveRow.Value.Task.IsSummary)
                {
                    if (!this.xamgantt.ActiveRow.Value.Task.IsMilestone)
                    {
                        this.xamgantt.ActiveRow.Value.Task.IsMilestone = true;
                    }
                    else
                    {
                        this.xamgantt.ActiveRow.Value.Task.IsMilestone = false;
                    }
                }
            }
        }

        /// <summary>
        /// Zoom in and zoom out swap the timescale between 200 and 100 and enable only the opposite
        /// button, so the same zoom cannot be applied twice in a row.
        /// </summary>
        private void setZoomIn()
        {
            this.xamgantt.ViewSettings.Timescale.Scale = 200;
            this.radZoomOut.IsEnabled = true;
            this.radZoomIn.IsEnabled = false;
            // After the scale changes, the visible range is reset to the whole project from Start
            // to Finish, which keeps the project in view at the new zoom.
            this.xamgantt.VisibleDateRange = new Infragistics.DateRange(this.xamgantt.Project.Start, this.xamgantt.Project.Finish);
        }

        private void setZoomOut()
        {
            this.xamgantt.ViewSettings.Timescale.Scale = 100;
            this.radZoomOut.IsEnabled = false;
            this.radZoomIn.IsEnabled = true;
            this.xamgantt.VisibleDateRange = new Infragistics.DateRange(this.xamgantt.Project.Start, this.xamgantt.Project.Finish);
        }

        /// <summary>
        /// Returns true only when nothing is pending, meaning the caller can close at once. With
        /// pending changes it returns false right away and lets the prompt answer in
        /// OnMessageBoxClosed decide later.
        /// </summary>
        public bool Dispose()
        {
            bool isClose = true;
            if (this.existenCambiosPorConfirmar())
            {
                isClose = false;
                ChWinZalvovexMessageBox w = new ChWinZalvovexMessageBox(
                    this.TITLE_CONFIRM,
                    this.MESSAGE_CONFITM,
                    Zalvovex.BrickControl.Util.Constantes.InformMessageType.Question,
                    Zalvovex.BrickControl.Util.Constantes.InformMessageButton.YesNoCancel,
                    BrickControl.Presentation.Controls.ChWinZalvovexMessageBox.FocusButton.Ok, false);
                w.OnChWinZalvovexMessageBoxClosed += OnMessageBoxClosed;
                w.Show();
            }

            return isClose;
        }

        private void OnMessageBoxClosed(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        string strError = string.Empty;
                        // Pending changes are checked again at answer time. A Yes with nothing
                        // left to save does nothing: there is no save, no close and no error box.
                        if (this.isValidPlanificacion(out strError) && this.existenCambiosPorConfirmar())
                        {
                            this.guardarPlanificacion(true, false);
                        }
                        else
                        {
                            if (strError != string.Empty)
                            {
                                ChWinZalvovexMessageBox w2 = new ChWinZalvovexMessageBox(
                                    this.TITLE_ERROR,
                                    strError,
                                    Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error,
                                    Zalvovex.BrickControl.Util.Constantes.InformMessageButton.OK);
                                w2.Show();
                            }
                        }
                        break;
                    case MessageBoxResult.No:
                        // No leaves closing to the view model's Close rather than raising
                        // OnClosePlanificacion as the other close paths do.
                        this.vm.Close();
                        break;
                    case MessageBoxResult.Cancel:
                        // Cancel leaves the control open, which matches Dispose having already
                        // returned false.
                        break;
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        public String ScreenId {get; set;}
        public String getName()
        {
            return this.Name;
        }

        /// <summary>
        /// Styling runs only once the control has loaded, because before that Content may not yet
        /// hold the tree of controls that recorrerControles walks.
        /// </summary>
        public void regionalizar()
        {
            if (this.loaded)
            {
                Estilos.Estilizar.recorrerControles(Content);
            }
        }

        private void RadRibbonButtonMilistone_Click(object sender, RoutedEventArgs e)
        {
            this.setMiliStone();
        }

        private void RadRibbonButtonZoomIn_Click(object sender, RoutedEventArgs e)
        {
            this.setZoomIn();
        }

        private void RadRibbonButtonZoomOut_Click(object sender, RoutedEventArgs e)
        {
            this.setZoomOut();
        }

        private void cmbVersion_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                ComboBox cmb = sender as ComboBox;
                if (sender == null)
                {
                    return;
                }

                ControlesPersonalizados.ZalvovexChildWindow win = null;

                // Unboxing a null SelectedItem throws, and the exception is then reported through
                // InformException.
                KeyValuePair<long, string> selectedItem = (KeyValuePair<long, string>)cmb.SelectedItem;

                // Key 0 is the combo entry for creating a new version rather than an existing
                // version, so choosing it opens the new-version dialog.
                if (selectedItem.Key == 0)
                {
                    // UcPlanificacionNuevaVersion reads these values by position, as the index
                    // comments mark, so their order must be kept.
                    UcPlanificacionNuevaVersion ucNuevaVersion = new UcPlanificacionNuevaVersion(new List<object>() { 
                                                                                                this.vm.IdVersion,  //0
                                                                                                this.vm.Obra, //1
                                                                                                this.vm.Presupuesto,//2
                                                                                                this.vm.IdCalendario,//3                                                                                                
                                                    
                                                                                                this.vm.ObraDesc,//4
                                                                                                this.vm.ObraM,//5
                                                                                                this.vm.PresupuestoDesc,//6
                                                                                                this.vm.getCalendarioActual()//7
                                                                                                });
                    ucNuevaVersion.EndCreateVersion += new EventHandler(this.ucNuevaVersion_EndCreateVersion);
                    ucNuevaVersion.EndCreateVersionAbrir += new EventHandler(this.ucNuevaVersion_EndCreateVersionAbrir);
                    ucNuevaVersion.EndCancelar += new EventHandler(this.ucNuevaVersion_EndCancelar);

                    win = new ControlesPersonalizados.ZalvovexChildWindow(Utility.Translator.Translate("Crear nueva versión de Planificación"), ucNuevaVersion);
                }
                else
                {
                    // Only reloads when a different version is chosen. Reopening the list and
                    // picking the current version again causes no reload.
                    if (this.vm.IdVersion != selectedItem.Key)
                    {
                        this.vm.IdVersion = selectedItem.Key;
                        this.vm.loadPlanificacionById();
                    }                    
                }

                if (win != null)
                {
                    win.Show();
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Rebuilds the version list from the newly saved PlanningVersiones and reselects the
        /// version still being edited, which moves the combo off the key-0 entry.
        /// </summary>
        private void ucNuevaVersion_EndCreateVersion(object sender, EventArgs e)
        {
            if (sender != null && sender is Zalvovex.Renrerix.Core.PlanificacionObra.Gantt.PlanningVersiones)
            {
                this.vm.loadComboVersiones((sender as Zalvovex.Renrerix.Core.PlanificacionObra.Gantt.PlanningVersiones).Versiones);
                this.vm.SelectionVersion = this.vm.getItemFromKey(this.vm.Versiones, this.vm.IdVersion);
            }
        }

        /// <summary>
        /// Opens the newly created version in the editor by loading that PlanningVersiones into the
        /// view model.
        /// </summary>
        private void ucNuevaVersion_EndCreateVersionAbrir(object sender, EventArgs e)
        {
            if (sender != null && sender is Zalvovex.Renrerix.Core.PlanificacionObra.Gantt.PlanningVersiones)
            {
                this.vm.loadPlanificacionExistente(sender as Zalvovex.Renrerix.Core.PlanificacionObra.Gantt.PlanningVersiones);
            }
        }

        private void ucNuevaVersion_EndCancelar(object sender, EventArgs e)
        {
            if (sender != null)
            {
                // Undoes the key-0 selection by reselecting the current IdVersion in the combo, so
                // the combo shows the version still being edited.
                this.vm.SelectionVersion = this.vm.getItemFromKey(this.vm.Versiones, this.vm.IdVersion);
            }            
        }

        /// <summary>
        /// Checking sets EnabledActiva and ActualizarAvance. Unchecking clears both and also
        /// ActualizarFechaInicio, which checking again does not turn back on.
        /// </summary>
        private void chkActiva_Checked(object sender, RoutedEventArgs e)
        {
            this.vm.EnabledActiva = true;
            this.vm.ActualizarAvance = true;
        }

        private void chkActiva_Unchecked(object sender, RoutedEventArgs e)
        {
            this.vm.EnabledActiva = false;
            this.vm.ActualizarAvance = false;
            this.vm.ActualizarFechaInicio = false;
        }

        /// <summary>
        /// Highlighting critical tasks and showing slack are always switched together.
        /// </summary>
        private void ChkCriticalTasks_Checked(object sender, RoutedEventArgs e)
        {
            this.xamgantt.ViewSettings.AreCriticalTasksHighlighted = true;
            this.xamgantt.ViewSettings.IsSlackVisible = true;
        }

        private void ChkCriticalTasks_Unchecked(object sender, RoutedEventArgs e)
        {
            this.xamgantt.ViewSettings.AreCriticalTasksHighlighted = false;
            this.xamgantt.ViewSettings.IsSlackVisible = false;
        }
    }
}
