/*
 * Hosts an editor for one contact record whose data is split over seven child panels shown as
 * tabs, all driven by a view model taken from the control's resources. New, refresh, save, delete
 * and close come from buttons or F4–F8. Each action that could lose edits first asks the view
 * model and the images, documents, notes and accounts panels whether anything changed. Saving runs
 * as a chain: a newly typed postal code is stored first, its saved notification moves to the next
 * step, and finally the contact is validated and handed to the view model. When the view model
 * reports the save finished, ProcesoDespuesDeGrabar, set before the chain started, decides what
 * happens next.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.UserControls;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core.Comunes;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM {
    public partial class UcCRMContactosEdit :UserControl,
                                                      Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager.IUserControlManager
    {
        /// <summary>
        /// Raised to ask the host to leave this editor. The sender varies: null when reached
        /// through F8 with no changes, the closing dialog after a "No" answer, or the saved contact
        /// after a "Regresar" save.
        /// </summary>
        public event EventHandler ButtonCerrarClickEvent;
        /// <summary>
        /// Raised with null sender and arguments once a save started by SaveAndClose has completed.
        /// </summary>
        public event EventHandler CerrarVentana;
        /// <summary>
        /// Read from the resource named "ViewModel" instead of being created here, so the instance
        /// the XAML declares is the one these handlers drive.
        /// </summary>
        private CRMContactosEditViewModel vm;
        private UcCRMContactosDatosGenerales ucContactosDatosGenerales;
        private UcCRMContactosCuentas ucContactoCuentas;
        private UcCRMContactosNotas ucContactosNotas;
        private UcCRMContactosOportunidades ucContactosOportunidades;
        private UcCRMContactosActividades ucContactosActividades;
        private UcArchivosAdjuntos ucContactosArchivos;
        private UcArchivosAdjuntos ucContactosImagenes;
        /// <summary>
        /// Guards UserControl_Loaded so the key handler is attached only once even if Loaded fires
        /// again, and keeps regionalizar from doing anything before the first load.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Not raised by this control; it is passed to vm.GrabarContacto when a validated save is
        /// requested.
        /// </summary>
        public event EventHandler ehContactoGrabado;
        /// <summary>
        /// Not raised by this control; it is passed to vm.EliminarContacto after the delete is
        /// confirmed.
        /// </summary>
        public event EventHandler ehContactoEliminado;
        /// <summary>
        /// Picks the follow-up in vm_ehProcesoDespuesDeGrabar. The recognised values are "Nuevo",
        /// "Refrescar", "Regresar", "Cargar" and "Cerrar"; any other value, including the initial
        /// empty string, makes a finished save do nothing more. It is not reset after use, so each
        /// save entry point sets it before starting the chain.
        /// </summary>
        public string ProcesoDespuesDeGrabar = "";
        /// <summary>
        /// Created lazily by createUcTabControl. Tab indices 0–6 follow the addTab order there, and
        /// every SetTabError, mostrarTab, prenderTab and apagarTab call in this class relies on
        /// that order.
        /// </summary>
        private UcTabTransitionControl _tabControl;

        /// <summary>
        /// Builds the panels and wires their events but creates no tab control and loads no
        /// contact. The tab control appears on the first call that goes through createUcTabControl,
        /// such as NuevoContacto, CargarContacto or setSubPantallaVisible.
        /// </summary>
        public UcCRMContactosEdit() {
            InitializeComponent();
            vm= (CRMContactosEditViewModel) this.Resources["ViewModel"];
            // The view model gets this control's Dispatcher before any handler is attached to it.
            vm.init(this.Dispatcher);

            ucContactosDatosGenerales = new UcCRMContactosDatosGenerales();
            ucContactosDatosGenerales.regionalizar();
            // These two notifications drive the save chain. Each continues with the next postal
            // code or with GrabarContacto once a new postal code has been stored.
            ucContactosDatosGenerales.OnNotifyCPostalUnoSaved += new UcCRMContactosDatosGenerales.OnNotifyCPostalSavedHandler(ucContactosDatosGenerales_OnNotifyCPostalUnoSaved);
            ucContactosDatosGenerales.OnNotifyCPostalDosSaved += new UcCRMContactosDatosGenerales.OnNotifyCPostalSavedHandler(ucContactosDatosGenerales_OnNotifyCPostalDosSaved);
            ucContactoCuentas = new UcCRMContactosCuentas();
            ucContactosNotas = new UcCRMContactosNotas();
            ucContactosOportunidades = new UcCRMContactosOportunidades();
            ucContactosActividades = new UcCRMContactosActividades();

            // Both attachment panels take the same "CRMCONTACTO" argument and differ only in
            // TipoAdjunto. Their wait events simply switch vm.IsBusy on and off.
            ucContactosImagenes = new UcArchivosAdjuntos("CRMCONTACTO");
            ucContactosImagenes.EmpezarAnimacionEspera += new EventHandler(ucContactosImagenes_EmpezarAnimacionEspera);
            ucContactosImagenes.TerminarAnimacionEspera += new EventHandler(ucContactosImagenes_TerminarAnimacionEspera);
            ucContactosImagenes.TipoAdjunto = "Imagen";

            ucContactosArchivos = new UcArchivosAdjuntos("CRMCONTACTO");
            ucContactosArchivos.EmpezarAnimacionEspera += new EventHandler(ucContactosArchivosAdjuntos_EmpezarAnimacionEspera);
            ucContactosArchivos.TerminarAnimacionEspera += new EventHandler(ucContactosArchivosAdjuntos_TerminarAnimacionEspera);
            ucContactosArchivos.TipoAdjunto = "Otros";

            // The general-data panel reports name changes here so the view model can update the
            // title, which GrabarContacto later copies into the contact.
            ucContactosDatosGenerales.ehRefrescarTitulo += new EventHandler(ucContactosDatosGenerales_ehRefrescarTitulo);

            // Save completion, load requests and creation of a new contact object all reach this
            // control through these three view-model events.
            vm.ehProcesoDespuesDeGrabar += new EventHandler(vm_ehProcesoDespuesDeGrabar);
            vm.ehCargarContacto += new EventHandler(vm_ehCargarContacto);
            vm.ehObjetoNuevoCreado += new EventHandler(vm_ehObjetoNuevoCreado);

            loaded = false;
        }


        /// <summary>
        /// Same wiring as the parameterless constructor. It then builds the tab control and sets
        /// the requested code on the view model's contact before asking the view model to refresh.
        /// </summary>
        public UcCRMContactosEdit(long idContacto)
        {
            InitializeComponent();
            vm = (CRMContactosEditViewModel)this.Resources["ViewModel"];
            vm.init(this.Dispatcher);

            ucContactosDatosGenerales = new UcCRMContactosDatosGenerales();
            ucContactosDatosGenerales.regionalizar();
            ucContactosDatosGenerales.OnNotifyCPostalUnoSaved += new UcCRMContactosDatosGenerales.OnNotifyCPostalSavedHandler(ucContactosDatosGenerales_OnNotifyCPostalUnoSaved);
            ucContactosDatosGenerales.OnNotifyCPostalDosSaved += new UcCRMContactosDatosGenerales.OnNotifyCPostalSavedHandler(ucContactosDatosGenerales_OnNotifyCPostalDosSaved);
            ucContactoCuentas = new UcCRMContactosCuentas();
            ucContactosNotas = new UcCRMContactosNotas();
            ucContactosOportunidades = new UcCRMContactosOportunidades();
            ucContactosActividades = new UcCRMContactosActividades();

            ucContactosImagenes = new UcArchivosAdjuntos("CRMCONTACTO");
            ucContactosImagenes.EmpezarAnimacionEspera += new EventHandler(ucContactosImagenes_EmpezarAnimacionEspera);
            ucContactosImagenes.TerminarAnimacionEspera += new EventHandler(ucContactosImagenes_TerminarAnimacionEspera);
            ucContactosImagenes.TipoAdjunto = "Imagen";

            ucContactosArchivos = new UcArchivosAdjuntos("CRMCONTACTO");
            ucContactosArchivos.EmpezarAnimacionEspera += new EventHandler(ucContactosArchivosAdjuntos_EmpezarAnimacionEspera);
            ucContactosArchivos.TerminarAnimacionEspera += new EventHandler(ucContactosArchivosAdjuntos_TerminarAnimacionEspera);
            ucContactosArchivos.TipoAdjunto = "Otros";

            ucContactosDatosGenerales.ehRefrescarTitulo += new EventHandler(ucContactosDatosGenerales_ehRefrescarTitulo);

            vm.ehProcesoDespuesDeGrabar += new EventHandler(vm_ehProcesoDespuesDeGrabar);
            vm.ehCargarContacto += new EventHandler(vm_ehCargarContacto);
            vm.ehObjetoNuevoCreado += new EventHandler(vm_ehObjetoNuevoCreado);

            createUcTabControl();
            vm.objCRMContacto.Codigo = idContacto;
            vm.RefrescarContacto();

            loaded = false;
        }

       


        /// <summary>
        /// Loaded can fire more than once for a control that is re-added to the visual tree, hence
        /// the loaded check before attaching KeyUp again.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            try {
                if (loaded) {
                    return;
                }
                // Set before regionalizar because regionalizar skips its work while loaded is
                // false.
                loaded = true;
                this.KeyUp += new KeyEventHandler(UcContactosEdit_KeyUp);
                regionalizar();
            }
            catch (Exception ex) {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error,
                                               Constantes.InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        /// Maps F4 to new, F5 to refresh, F6 to save, F7 to delete and F8 to close. The button
        /// handlers receive null sender and arguments, and they pass those nulls on to
        /// ButtonCerrarClickEvent.
        /// </summary>
        private void UcContactosEdit_KeyUp(object sender, KeyEventArgs e) {
           
            switch (e.Key) {
                case Key.F4:
                    buttonNueva_Click(null, null);
                    break;
                case Key.F5:
                    buttonRefresh_Click(null, null);
                    break;
                case Key.F6:
                    buttonSave_Click(null, null);
                    break;
                case Key.F7:
                    buttonEliminar_Click(null, null);
                    break;
                case Key.F8:
                    buttonCerrar_Click(null, null);
                    break;
                default:
                    break;

            }
        }       

        /// <summary>
        /// The panel sends the new name as the sender itself, not the raising control. Any
        /// non-string sender would make this cast throw InvalidCastException.
        /// </summary>
        void ucContactosDatosGenerales_ehRefrescarTitulo(object sender, EventArgs e) {
            string nombre = (string) sender;
            vm.RefrescarTitulo(nombre);
        }

        /// <summary>
        /// The images and documents panels only switch the shared busy flag, so whichever panel
        /// finishes last decides when the form stops looking busy.
        /// </summary>
        void ucContactosImagenes_EmpezarAnimacionEspera(object sender, EventArgs e)
        {
            vm.IsBusy = true;
        }

        void ucContactosImagenes_TerminarAnimacionEspera(object sender, EventArgs e)
        {
            vm.IsBusy = false;
        }

        void ucContactosArchivosAdjuntos_EmpezarAnimacionEspera(object sender, EventArgs e)
        {
            vm.IsBusy = true;
        }
        void ucContactosArchivosAdjuntos_TerminarAnimacionEspera(object sender, EventArgs e)
        {
            vm.IsBusy = false;
        }

        /// <summary>
        /// Runs when the view model reports a finished save, with the saved contact as sender.
        /// "Cargar", set by the save button, reloads every panel from that returned contact.
        /// "Regresar" forwards the contact as the sender of ButtonCerrarClickEvent. "Nuevo" and
        /// "Refrescar" complete the action that was waiting on the save.
        /// </summary>
        void vm_ehProcesoDespuesDeGrabar(object sender, EventArgs e) {
            CrmContacto objContacto = (CrmContacto) sender;
            switch (ProcesoDespuesDeGrabar) {
                case "Nuevo":
                    NuevoContacto();
                    break;
                case "Refrescar":
                    vm.RefrescarContacto();
                    break;
                case "Regresar":
                    if (this.ButtonCerrarClickEvent != null) {
                        this.ButtonCerrarClickEvent(sender, e);
                    }
                    break;
                case "Cargar":
                    CargarContacto(objContacto);
                    break;
                case "Cerrar":
                    CerrarVentana(null, null);
                    break;
            }
        }

        /// <summary>
        /// Loads every panel from the contact sent by the view model, by way of CargarContacto.
        /// </summary>
        void vm_ehCargarContacto(object sender, EventArgs e) {
            CrmContacto objContacto = (CrmContacto)sender;
            CargarContacto(objContacto);
        }       

        /// <summary>
        /// The change check covers the view model and the images, documents, notes and accounts
        /// panels; opportunities and activities are not asked. With no changes the form is cleared
        /// at once. Otherwise the user is asked whether to save first, with focus on No.
        /// </summary>
        private void buttonNueva_Click(object sender, RoutedEventArgs e) {
            try {
                if (!vm.HasDataChanged() && !ucContactosImagenes.HasDataChanged() && !ucContactosArchivos.HasDataChanged() && !ucContactosNotas.HasDataChanged() && !ucContactoCuentas.HasDataChanged()) {
                    NuevoContacto();
                }
                else {
                    ChWinZalvovexMessageBox zalvovexMessageBoxNuevo =
                        new ChWinZalvovexMessageBox(Translator.Translate("Confirmación"),
                                               Translator.Translate("¿Desea guardar los cambios antes de continuar?"),
                                               Constantes.InformMessageType.Question,
                                               Constantes.InformMessageButton.YesNo,
                                               ChWinZalvovexMessageBox.FocusButton.No);
                    zalvovexMessageBoxNuevo.Closed += new EventHandler(zalvovexMessageBoxNuevo_Closed);
                    zalvovexMessageBoxNuevo.Show();
                }
            }
            catch (Exception ex) {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error,Constantes.InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        /// Yes starts the save chain with "Nuevo", and the form is cleared only after the save
        /// completes. If GrabarContacto finds errors, the view model is never asked to save, so no
        /// clearing follows and the marked tabs stay visible. No discards the edits and clears the
        /// form. Any other result leaves the form as it is.
        /// </summary>
        private void zalvovexMessageBoxNuevo_Closed(object sender, EventArgs e) {
            try {
                ChWinZalvovexMessageBox mb = (sender as ChWinZalvovexMessageBox);
                if (mb.Result == MessageBoxResult.Yes) {
                    ProcesoDespuesDeGrabar = "Nuevo";
                    // Only the first pending step is started here: postal code one, else postal
                    // code two, else the contact. The remaining steps follow from the saved
                    // notifications.
                    if (ucContactosDatosGenerales.isCodigoPostalUnoNuevo()) {
                        ucContactosDatosGenerales.saveCodigoPostalUnoNuevo();
                    }
                    else if (ucContactosDatosGenerales.isCodigoPostalDosNuevo()) {
                        ucContactosDatosGenerales.saveCodigoPostalDosNuevo();
                    }
                    else {
                        GrabarContacto();
                    }
                } else if (mb.Result == MessageBoxResult.No) {
                    NuevoContacto();
                }
            }
            catch (Exception ex) {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error,Constantes.InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        /// Refresh is allowed only while the form state is "Edicion"; in any other state the
        /// no-contact message is shown. With unsaved changes the user is asked first, as with the
        /// new action.
        /// </summary>
        private void buttonRefresh_Click(object sender, RoutedEventArgs e) {
            if (vm.EstadoFormulario == "Edicion") {
                try {
                    if (!vm.HasDataChanged() && !ucContactosImagenes.HasDataChanged() && !ucContactosArchivos.HasDataChanged() && !ucContactosNotas.HasDataChanged() && !ucContactoCuentas.HasDataChanged()) {
                        // Tab errors from an earlier failed save are cleared so they do not linger
                        // on the reloaded data.
                        _tabControl.ClearTabErrors();
                        vm.RefrescarContacto();
                    }
                    else {
                        ChWinZalvovexMessageBox zalvovexMessageBoxRefrescar =
                            new ChWinZalvovexMessageBox(Translator.Translate("Confirmación"),
                                        Translator.Translate("¿Desea guardar los cambios antes de continuar?"),
                                        Constantes.InformMessageType.Question,Constantes.InformMessageButton.YesNo);
                        zalvovexMessageBoxRefrescar.Closed += new EventHandler(zalvovexMessageBoxRefrescar_Closed);
                        zalvovexMessageBoxRefrescar.Show();
                    }
                }
                catch (Exception ex) {
                    new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error,Constantes.InformMessageButton.OK).Show();
                }
            }
            else {
                 new ChWinZalvovexMessageBox(Translator.Translate("Información"), Translator.Translate("No hay un contacto seleccionado."), Constantes.InformMessageType.Information,Constantes.InformMessageButton.OK).Show();
            }            
        }
        /// <summary>
        /// Yes saves with "Refrescar" so the reload happens after the save. No clears tab errors
        /// and reloads, dropping the edits.
        /// </summary>
        private void zalvovexMessageBoxRefrescar_Closed(object sender, EventArgs e) {
            try {
                ChWinZalvovexMessageBox zalvovexMessageBoxRefrescar = (sender as ChWinZalvovexMessageBox);
                if (zalvovexMessageBoxRefrescar.Result == MessageBoxResult.Yes) {
                    ProcesoDespuesDeGrabar = "Refrescar";
                    if (ucContactosDatosGenerales.isCodigoPostalUnoNuevo()) {
                        ucContactosDatosGenerales.saveCodigoPostalUnoNuevo();
                    }
                    else if (ucContactosDatosGenerales.isCodigoPostalDosNuevo()) {
                        ucContactosDatosGenerales.saveCodigoPostalDosNuevo();
                    }
                    else {
                        GrabarContacto();
                    }
                } else if (zalvovexMessageBoxRefrescar.Result == MessageBoxResult.No) {
                    _tabControl.ClearTabErrors();
                    vm.RefrescarContacto();
                }
            }
            catch (Exception ex) {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error,Constantes.InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        /// Delete is offered only in the "Edicion" state. The dialog has three buttons, but only
        /// Yes leads to deletion; No and Cancel both just close it.
        /// </summary>
        private void buttonEliminar_Click(object sender, RoutedEventArgs e) {
            if (vm.EstadoFormulario == "Edicion") {
                ChWinZalvovexMessageBox zalvovexMessageBoxEliminar = new ChWinZalvovexMessageBox(Translator.Translate("Confirmación"),
                    Translator.Translate("¿Desea eliminar los datos del contacto seleccionado?"),
                    Constantes.InformMessageType.Question,Constantes.InformMessageButton.YesNoCancel);
                zalvovexMessageBoxEliminar.Closed += new EventHandler(zalvovexMessageBoxEliminar_Closed);
                zalvovexMessageBoxEliminar.Show();
            }
            else {
                new ChWinZalvovexMessageBox(Translator.Translate("Información"), Translator.Translate("No hay un contacto seleccionado."), Constantes.InformMessageType.Information,Constantes.InformMessageButton.OK).Show();
            } 
        }        

        /// <summary>
        /// The deletion event is handed to the view model, which decides when to raise it.
        /// </summary>
        private void zalvovexMessageBoxEliminar_Closed(object sender, EventArgs e) {
            if ((sender as ChWinZalvovexMessageBox).Result == MessageBoxResult.Yes) {
                vm.EliminarContacto(ehContactoEliminado);
            }
        }

        /// <summary>
        /// Starts the save chain without asking, using "Cerrar" so that CerrarVentana is raised
        /// once the save completes. Nothing is closed when validation fails.
        /// </summary>
        public void SaveAndClose() {
            ProcesoDespuesDeGrabar = "Cerrar";
            if (ucContactosDatosGenerales.isCodigoPostalUnoNuevo()) {
                ucContactosDatosGenerales.saveCodigoPostalUnoNuevo();
            }
            else if (ucContactosDatosGenerales.isCodigoPostalDosNuevo()) {
                ucContactosDatosGenerales.saveCodigoPostalDosNuevo();
            }
            else {
                GrabarContacto();
            }
        }

        /// <summary>
        /// Uses "Cargar" so the form reloads from the contact the view model returns after saving.
        /// </summary>
        private void buttonSave_Click(object sender, RoutedEventArgs e) {
            ProcesoDespuesDeGrabar = "Cargar";
            if (ucContactosDatosGenerales.isCodigoPostalUnoNuevo()) {
                ucContactosDatosGenerales.saveCodigoPostalUnoNuevo();
            }
            else if (ucContactosDatosGenerales.isCodigoPostalDosNuevo()) {
                ucContactosDatosGenerales.saveCodigoPostalDosNuevo();
            }
            else {
                GrabarContacto();
            }
        }

        /// <summary>
        /// Postal code one has been stored. The chain moves on to postal code two if that one is
        /// also new, otherwise to the contact. Example with both new: save code one, this handler
        /// saves code two, OnNotifyCPostalDosSaved then calls GrabarContacto. The argument is not
        /// used.
        /// </summary>
        private void ucContactosDatosGenerales_OnNotifyCPostalUnoSaved(CodigoPostalInfo codigoPostalInfo) {
            if (ucContactosDatosGenerales.isCodigoPostalDosNuevo()) {
                ucContactosDatosGenerales.saveCodigoPostalDosNuevo();
            }
            else {
                GrabarContacto();
            }
        }

        /// <summary>
        /// Every chain start stores postal code one before code two, so once code two is saved only
        /// the contact remains.
        /// </summary>
        private void ucContactosDatosGenerales_OnNotifyCPostalDosSaved(CodigoPostalInfo codigoPostalInfo) {
            GrabarContacto();
        }

        /// <summary>
        /// Clears old marks and copies the selected tags and the title into the contact object
        /// before validating. Each failing check marks its tab and switches to it, so with several
        /// failures the last one checked stays visible. For example, if general data and notes both
        /// fail, tabs 0 and 4 are marked and tab 4 is shown. Only when every check passes is the
        /// view model asked to save.
        /// </summary>
        private void GrabarContacto() {
            _tabControl.ClearTabErrors();
            ucContactosDatosGenerales.cargarTagsSeleccionadasEnObjeto();
            // The composed name comes from the title the view model shows rather than being
            // rebuilt from the fields here.
            vm.objCRMContacto.NombreCompuesto = vm.Titulo;
            try {
                bool hasDataError = false;

                if (ucContactosDatosGenerales.ExistenDatosErroneos()) {
                    setSubPantallaVisible(CRMContactosEditViewModel.SubPantallas.DatosGenerales);
                    _tabControl.SetTabError(0, Translator.Translate("Debe rellenar los campos que estan marcados con fondo rojo"));
                    hasDataError = true;
                }
                // The single-principal-account rule runs only when the accounts panel has no other
                // data error, so tab 1 shows at most one message.
                if (ucContactoCuentas.HasDataError()) {
                    setSubPantallaVisible(CRMContactosEditViewModel.SubPantallas.Cuentas);
                    _tabControl.SetTabError(1);
                    hasDataError = true;
                }
                else if (!ucContactoCuentas.IsValidaCuentaPrincipal()) {
                    setSubPantallaVisible(CRMContactosEditViewModel.SubPantallas.Cuentas);
                    _tabControl.SetTabError(1, Translator.Translate("Solo debe marcar una cuenta como principal"));
                    hasDataError = true;
                }
                // Opportunities (tab 2) and activities (tab 3) are not validated before saving.
                if (ucContactosNotas.HasDataError()) {
                    setSubPantallaVisible(CRMContactosEditViewModel.SubPantallas.Notas);
                    _tabControl.SetTabError(4);
                    hasDataError = true;
                }
                       
                if (ucContactosImagenes.HasDataError()) {
                    setSubPantallaVisible(CRMContactosEditViewModel.SubPantallas.Imagenes);
                    _tabControl.SetTabError(5);
                    hasDataError = true;
                }

                if (ucContactosArchivos.HasDataError()) {
                    setSubPantallaVisible(CRMContactosEditViewModel.SubPantallas.Archivos);
                    _tabControl.SetTabError(6);
                    hasDataError = true;
                }
                            

                if (!hasDataError) {
                    vm.GrabarContacto(ehContactoGrabado);
                }
            }
            catch (Exception ex) {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        /// Public so a host can trigger the same close path as the button. With no changes it
        /// raises ButtonCerrarClickEvent at once; otherwise it asks whether to save first.
        /// </summary>
        public void buttonCerrar_Click(object sender, RoutedEventArgs e) {
            try {
                if (!vm.HasDataChanged() && !ucContactosImagenes.HasDataChanged() && !ucContactosArchivos.HasDataChanged() && !ucContactosNotas.HasDataChanged() && !ucContactoCuentas.HasDataChanged()) {
                    if (this.ButtonCerrarClickEvent != null) {
                        this.ButtonCerrarClickEvent(sender, e);
                    }
                }
                else {
                    ChWinZalvovexMessageBox zalvovexMessageBoxRegresar = new ChWinZalvovexMessageBox(Translator.Translate("Confirmación"),
                        Translator.Translate("Desea guardar los cambios antes de continuar?"),Constantes.InformMessageType.Question,Constantes.InformMessageButton.YesNo);
                    zalvovexMessageBoxRegresar.Closed += new EventHandler(zalvovexMessageBoxRegresar_Closed);
                    zalvovexMessageBoxRegresar.Show();
                }
            }
            catch (Exception ex) {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error,Constantes.InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        /// Yes saves with "Regresar" and closes only once the save completes. No closes at once
        /// without saving.
        /// </summary>
        private void zalvovexMessageBoxRegresar_Closed(object sender, EventArgs e) {
            try {
                ChWinZalvovexMessageBox zalvovexMessageBoxRegresar = (sender as ChWinZalvovexMessageBox);
                if (zalvovexMessageBoxRegresar.Result == MessageBoxResult.Yes) {
                    ProcesoDespuesDeGrabar = "Regresar";
                    if (ucContactosDatosGenerales.isCodigoPostalUnoNuevo()) {
                        ucContactosDatosGenerales.saveCodigoPostalUnoNuevo();
                    }
                    else if (ucContactosDatosGenerales.isCodigoPostalDosNuevo()) {
                        ucContactosDatosGenerales.saveCodigoPostalDosNuevo();
                    }
                    else {
                        GrabarContacto();
                    }
                } else if (zalvovexMessageBoxRegresar.Result == MessageBoxResult.No) {
                    if (this.ButtonCerrarClickEvent != null) {
                        this.ButtonCerrarClickEvent(sender, e);
                    }
                }
            }
            catch (Exception ex) {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error,Constantes.InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        /// Disables the back action through the view model's EnabledRegresar, whereas
        /// edicionExterna disables the button directly.
        /// </summary>
        public void setDesactivarRegresar() {
            vm.EnabledRegresar = false;
        }

        /// <summary>
        /// True when any of the same five sources used by the button handlers reports changes;
        /// opportunities and activities are not consulted.
        /// </summary>
        public bool HasDataChanged() {
            if (vm.HasDataChanged() || ucContactosImagenes.HasDataChanged() || ucContactosArchivos.HasDataChanged() || ucContactosNotas.HasDataChanged() || ucContactoCuentas.HasDataChanged()) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// createUcTabControl runs first so the tab control exists, and its transition settings are
        /// refreshed from ScreenManager. The index for each value must match the addTab order; a
        /// value not listed shows nothing.
        /// </summary>
        private void setSubPantallaVisible(CRMContactosEditViewModel.SubPantallas subp)
        {
            createUcTabControl();
            switch (subp)
            {
                case CRMContactosEditViewModel.SubPantallas.DatosGenerales:
                    _tabControl.mostrarTab(0);
                    break;
                case CRMContactosEditViewModel.SubPantallas.Cuentas:
                    _tabControl.mostrarTab(1);
                    break;
                case CRMContactosEditViewModel.SubPantallas.Oportunidades:
                    _tabControl.mostrarTab(2);
                    break;
                case CRMContactosEditViewModel.SubPantallas.Actividades:
                    _tabControl.mostrarTab(3);
                    break;
                case CRMContactosEditViewModel.SubPantallas.Notas:
                    _tabControl.mostrarTab(4);
                    break;               
                case CRMContactosEditViewModel.SubPantallas.Imagenes:
                    _tabControl.mostrarTab(5);
                    break;
                case CRMContactosEditViewModel.SubPantallas.Archivos:
                    _tabControl.mostrarTab(6);
                    break;                
            }
        }

         

        /// <summary>
        /// Marks the form as loading and switches on the images and documents tabs that
        /// NuevoContacto switches off. If that throws, the error is shown and no panel is loaded.
        /// Otherwise every panel is filled from the same contact, then the view model, and the wait
        /// ends.
        /// </summary>
        public void CargarContacto(CrmContacto objContacto)
        {
            vm.EsperarCarga();
            try
            {
                createUcTabControl();
                _tabControl.prenderTab(5);
                _tabControl.prenderTab(6);   
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error,Constantes.InformMessageButton.OK).Show();
                return;
            }

            _tabControl.ClearTabErrors();

            ucContactosDatosGenerales.CargarContacto(objContacto);
            ucContactosNotas.LoadGridNotas(objContacto);
            ucContactosImagenes.LoadGrid(objContacto);
            ucContactosArchivos.LoadGrid(objContacto);
            ucContactoCuentas.LoadGridCuentas(objContacto);
            ucContactosOportunidades.LoadGridOportunidades(objContacto);
            ucContactosActividades.LoadGridActividades(objContacto);
            vm.CargarContacto(objContacto);            

            vm.CargaTerminada();

        }        

        /// <summary>
        /// Starts the wait, but this method does not end it. The wait ends in
        /// vm_ehObjetoNuevoCreado after the panels have been reset.
        /// </summary>
        public void NuevoContacto()
        {
            vm.EsperarCarga();
            try
            {
                // Showing the first tab also creates the tab control, so _tabControl is non-null
                // for the calls that follow.
                setSubPantallaVisible(CRMContactosEditViewModel.SubPantallas.DatosGenerales);
                ucContactosDatosGenerales.limpiarTagsSeleccionadosEnCombo();
                //Archivos Adjuntos Nuevos
                _tabControl.apagarTab(5);
                _tabControl.apagarTab(6);
                
            }
            catch (Exception ex) {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.OK).Show();
                return;
            }
            _tabControl.ClearTabErrors();
            vm.NuevoContacto();
        }

        /// <summary>
        /// Resets every panel with the view model's new contact object so they all work on one
        /// instance. It then ends the wait that NuevoContacto started.
        /// </summary>
        void vm_ehObjetoNuevoCreado(object sender, EventArgs e) {
            ucContactosDatosGenerales.NuevoContacto(vm.objCRMContacto);
            ucContactosNotas.ResetGridNotas(vm.objCRMContacto);
            ucContactosImagenes.ResetGrid(vm.objCRMContacto);
            ucContactosArchivos.ResetGrid(vm.objCRMContacto);
            ucContactoCuentas.ResetGridCuentas(vm.objCRMContacto);
            ucContactosOportunidades.ResetGridOportunidades(vm.objCRMContacto);
            ucContactosActividades.ResetGridActividades(vm.objCRMContacto);
            CargaTerminada();
        }

        /// <summary>
        /// Thin wrappers so a host can drive the view model's loading state.
        /// </summary>
        public void EsperarCarga() {
            vm.EsperarCarga();
        }

        public void CargaTerminada() {
            vm.CargaTerminada();
        }

        /// <summary>
        /// On later calls the existing control is kept and only its transition type, duration and
        /// enabled flag are re-read from ScreenManager, so setting changes take effect without
        /// rebuilding the tabs.
        /// </summary>
        public void createUcTabControl()
        {
            try
            {
                if (_tabControl != null)
                {
                    _tabControl.setTransition(ScreenManager.Instance.AnimacionEdicionTabsTipo, ScreenManager.Instance.AnimacionEdicionTabsTiempo, ScreenManager.Instance.AnimacionesHabilitadas);
                    return;
                }

                _tabControl = new UcTabTransitionControl(ScreenManager.Instance.AnimacionEdicionTabsTipo, ScreenManager.Instance.AnimacionEdicionTabsTiempo, ScreenManager.Instance.AnimacionesHabilitadas);

                // This order defines the indices used elsewhere: 0 general data, 1 accounts, 2
                // opportunities, 3 activities, 4 notes, 5 images, 6 documents.
                _tabControl.addTab(Translator.Translate("Datos Generales"), "datosGenerales.png", ucContactosDatosGenerales);
                _tabControl.addTab(Translator.Translate("Cuentas"), "observaciones.png", ucContactoCuentas);
                _tabControl.addTab(Translator.Translate("Oportunidades"), "imputacionDeCostos.png", ucContactosOportunidades);
                _tabControl.addTab(Translator.Translate("Actividades"), "facturasDeVentas.png", ucContactosActividades);
                _tabControl.addTab(Translator.Translate("Notas"), "presupuestos.png", ucContactosNotas);
                _tabControl.addTab(Translator.Translate("Imágenes"), "imagenesAdjuntas.png", ucContactosImagenes);
                _tabControl.addTab(Translator.Translate("Documentos"), "documentosAdjuntos.png", ucContactosArchivos);

                // Added to Contenido only here, on first creation, so the tab control appears
                // once.
                Contenido.Children.Add(_tabControl);
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        /// Does no cleanup and always reports true; event subscriptions made in the constructors
        /// remain in place.
        /// </summary>
        public bool Dispose() {
            return true;
        }


        public String getName() {
            return Name;
        }

        /// <summary>
        /// Does nothing until Loaded has run. After that it walks the controls under Content
        /// through Estilizar.
        /// </summary>
        public void regionalizar() {
            if (loaded)
                Estilizar.recorrerControles(Content);
        }

        /// <summary>
        /// Identificador de la pantalla (Tile, panel o ventana), en la cual está incrustada esta screen
        /// </summary>
        public string ScreenId { get; set; }

        public void cambiarAnimacionTileView() {
        }

        /// <summary>
        /// Stores the identifier of the hosting screen and disables the back button directly on the
        /// control.
        /// </summary>
        public void edicionExterna(string screenId) {
            this.ScreenId = screenId;
            this.buttonRegresar.IsEnabled = false;
        }

       
    }
}
