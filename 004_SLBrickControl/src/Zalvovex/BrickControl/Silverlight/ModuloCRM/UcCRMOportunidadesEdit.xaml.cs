/*
 * Hosts the edit screen for a CRM opportunity and its versions. A view model taken from the
 * control's resources holds the record and the busy state. Nine child controls sit as tabs in a
 * lazily built transition tab control: general data, accounts, contacts, guarantees, activities,
 * associated opportunities, notes, images and documents. Toolbar buttons and F2–F6 route to new,
 * refresh, save, delete and close, and these paths ask whether to save first when the view model
 * or six of the tabs report edits. Saving validates every tab and marks failing tabs by index
 * before the view model is asked to persist; the follow-up chosen in ProcesoDespuesDeGrabar runs
 * when the view model raises its after-save event with the saved opportunity.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public partial class UcCRMOportunidadesEdit : UserControl, Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager.IUserControlManager
    {
        
        /// <summary>
        /// The view model is not created here but taken from the "ViewModel" entry in the control's
        /// XAML resources, so the markup's bindings and this code share one instance; busy state,
        /// loading and saving all go through it.
        /// </summary>
        private CRMOportunidadesEditViewModel vm;
        /// <summary>
        /// Each child tab control below is created once per editor and reused for every opportunity
        /// loaded or created; later records reset or reload them rather than replace them.
        /// </summary>
        private UcCRMOportunidadesDatosGenerales ucCRMOportunidadesDatosGenerales;
        private UcCRMOportunidadesCuentas ucCRMOportunidadesCuentas;
        private UcCRMOportunidadesContactos ucCRMOportunidadesContactos;
        private UcCRMOportunidadesGarantias ucCRMOportunidadesGarantias;
        private UcCRMOportunidadesNotas ucCRMOportunidadesNotas;
        /// <summary>
        /// Images and documents use the same attachment control built with the same
        /// "CRMOPORTUNIDADES" key; only the TipoAdjunto set in the constructors ("Imagen" or
        /// "Otros") tells them apart.
        /// </summary>
        private Zalvovex.BrickControl.Silverlight.UserControls.UcArchivosAdjuntos ucOportunidadesArchivos;
        private Zalvovex.BrickControl.Silverlight.UserControls.UcArchivosAdjuntos ucOportunidadesImagenes;
        private UcCRMOportunidadesAsociadas ucCRMOportunidadesAsociadas;
        private Zalvovex.BrickControl.Silverlight.ModuloCRM.Oportunidades.UcCRMOportunidadesActividades ucCRMOportunidadesActividades;
        /// <summary>
        /// Guards the one-time work in UserControl_Loaded and gates regionalizar, which styles
        /// controls only once this is true.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Null until createUcTabControl first runs. The order in which that method adds tabs fixes
        /// the indices 0–8 that SetTabError, mostrarTab, apagarTab and prenderTab use throughout
        /// this class.
        /// </summary>
        private Presentation.Controls.UcTabTransitionControl _tabControl;

        /// <summary>
        /// Raised to leave the editor, passing on whatever sender and arguments the calling path
        /// has; every path that raises it checks for subscribers first.
        /// </summary>
        public event System.EventHandler ButtonCerrarClickEvent;
        /// <summary>
        /// Raised only by the "Cerrar" after-save step, which SaveAndClose requests.
        /// </summary>
        public event EventHandler CerrarVentana;
        
        /// <summary>
        /// Handed to vm.GrabarOportunidad and vm.CrearVersion rather than raised in this class, so
        /// subscribers are notified from the view model side.
        /// </summary>
        public event EventHandler ehOportunidadGrabada;
        /// <summary>
        /// Likewise handed to vm.EliminarOportunidad rather than raised here.
        /// </summary>
        public event EventHandler ehOportunidadEliminada;
        /// <summary>
        /// Names the step vm_ehProcesoDespuesDeGrabar runs after the view model reports a save:
        /// "Nuevo", "Refrescar", "Regresar", "Cargar", "Cerrar" or "NuevaVersion". Each save path
        /// sets it just before calling GrabarOportunidad; any other value, including the initial
        /// empty string, makes the after-save handler do nothing.
        /// </summary>
        public string ProcesoDespuesDeGrabar = "";

        /// <summary>
        /// Builds an empty editor. Children and view model events are wired, but the tab control is
        /// left for setSubPantallaVisible or CargarOportunidad to create on first use.
        /// </summary>
        public UcCRMOportunidadesEdit()
        {
            InitializeComponent();
                                              
            this.vm = (CRMOportunidadesEditViewModel)this.Resources["ViewModel"];
            // The view model receives the control's Dispatcher before any of its events are
            // subscribed below.
            this.vm.init(this.Dispatcher);
            
            this.ucCRMOportunidadesDatosGenerales = new UcCRMOportunidadesDatosGenerales();
            this.ucCRMOportunidadesDatosGenerales.regionalizar();
            // The general-data tab raises ehRefrescarTitulo with the new title as sender; the
            // handler forwards that text to the view model.
            this.ucCRMOportunidadesDatosGenerales.ehRefrescarTitulo += new EventHandler(ucCRMOportunidadesDatosGenerales_ehRefrescarTitulo);
            this.ucCRMOportunidadesCuentas = new UcCRMOportunidadesCuentas();
            this.ucCRMOportunidadesContactos = new UcCRMOportunidadesContactos();
            this.ucCRMOportunidadesGarantias = new UcCRMOportunidadesGarantias();
            this.ucCRMOportunidadesNotas = new UcCRMOportunidadesNotas();
            this.ucCRMOportunidadesAsociadas = new UcCRMOportunidadesAsociadas();
            this.ucCRMOportunidadesActividades = new Oportunidades.UcCRMOportunidadesActividades();

            this.ucOportunidadesImagenes = new Zalvovex.BrickControl.Silverlight.UserControls.UcArchivosAdjuntos("CRMOPORTUNIDADES");
            // Both attachment controls signal the start and end of their wait animation, and the
            // handlers map these onto vm.IsBusy.
            this.ucOportunidadesImagenes.EmpezarAnimacionEspera += new EventHandler(ucOportunidadesImagenes_EmpezarAnimacionEspera);
            this.ucOportunidadesImagenes.TerminarAnimacionEspera += new EventHandler(ucOportunidadesImagenes_TerminarAnimacionEspera);
            this.ucOportunidadesImagenes.TipoAdjunto = "Imagen";
            this.ucOportunidadesArchivos = new Zalvovex.BrickControl.Silverlight.UserControls.UcArchivosAdjuntos("CRMOPORTUNIDADES");
            this.ucOportunidadesArchivos.EmpezarAnimacionEspera += new EventHandler(ucOportunidadesArchivos_EmpezarAnimacionEspera);
            this.ucOportunidadesArchivos.TerminarAnimacionEspera += new EventHandler(ucOportunidadesArchivos_TerminarAnimacionEspera);
            this.ucOportunidadesArchivos.TipoAdjunto = "Otros";
            

            // These four view model events drive the asynchronous parts of the form: after-save
            // dispatch, loading a fetched opportunity, filling the tabs for a new object, and
            // reporting an association that cannot be made.
            this.vm.ehProcesoDespuesDeGrabar += new EventHandler(vm_ehProcesoDespuesDeGrabar);
            this.vm.ehCargarOportunidad += new EventHandler(vm_ehCargarOportunidad);
            this.vm.ehObjetoNuevoCreado += new EventHandler(vm_ehObjetoNuevoCreado);
            this.vm.ehExisteOportunidadAsociada += new EventHandler(vm_ehExisteOportunidadAsociada);

            // loaded stays false so the first Loaded event performs the one-time setup.
            this.loaded = false;
        }

        /// <summary>
        /// Same wiring as the parameterless constructor, then builds the tabs at once and asks the
        /// view model for the active version of the given opportunity. Whatever the view model then
        /// reports through ehCargarOportunidad is pushed into the tabs by CargarOportunidad.
        /// </summary>
        public UcCRMOportunidadesEdit(long idOportunidad)
        {
            InitializeComponent();
                        
            this.vm = (CRMOportunidadesEditViewModel)this.Resources["ViewModel"];
            this.vm.init(this.Dispatcher);
            
            this.ucCRMOportunidadesDatosGenerales = new UcCRMOportunidadesDatosGenerales();
            this.ucCRMOportunidadesDatosGenerales.regionalizar();
            this.ucCRMOportunidadesDatosGenerales.ehRefrescarTitulo += new EventHandler(ucCRMOportunidadesDatosGenerales_ehRefrescarTitulo);
            this.ucCRMOportunidadesCuentas = new UcCRMOportunidadesCuentas();
            this.ucCRMOportunidadesContactos = new UcCRMOportunidadesContactos();
            this.ucCRMOportunidadesGarantias = new UcCRMOportunidadesGarantias();
            this.ucCRMOportunidadesNotas = new UcCRMOportunidadesNotas();
            this.ucCRMOportunidadesAsociadas = new UcCRMOportunidadesAsociadas();
            this.ucCRMOportunidadesActividades = new Oportunidades.UcCRMOportunidadesActividades();

            this.ucOportunidadesImagenes = new Zalvovex.BrickControl.Silverlight.UserControls.UcArchivosAdjuntos("CRMOPORTUNIDADES");
            this.ucOportunidadesImagenes.EmpezarAnimacionEspera += new EventHandler(ucOportunidadesImagenes_EmpezarAnimacionEspera);
            this.ucOportunidadesImagenes.TerminarAnimacionEspera += new EventHandler(ucOportunidadesImagenes_TerminarAnimacionEspera);
            this.ucOportunidadesImagenes.TipoAdjunto = "Imagen";
            this.ucOportunidadesArchivos = new Zalvovex.BrickControl.Silverlight.UserControls.UcArchivosAdjuntos("CRMOPORTUNIDADES");
            this.ucOportunidadesArchivos.EmpezarAnimacionEspera += new EventHandler(ucOportunidadesArchivos_EmpezarAnimacionEspera);
            this.ucOportunidadesArchivos.TerminarAnimacionEspera += new EventHandler(ucOportunidadesArchivos_TerminarAnimacionEspera);
            this.ucOportunidadesArchivos.TipoAdjunto = "Otros";
                        
            this.vm.ehProcesoDespuesDeGrabar += new EventHandler(vm_ehProcesoDespuesDeGrabar);
            this.vm.ehCargarOportunidad += new EventHandler(vm_ehCargarOportunidad);
            this.vm.ehObjetoNuevoCreado += new EventHandler(vm_ehObjetoNuevoCreado);
            this.vm.ehExisteOportunidadAsociada += new EventHandler(vm_ehExisteOportunidadAsociada);

            createUcTabControl(); 
            vm.LeerOportunidadVersionActiva(idOportunidad);

            this.loaded = false;
        }

        

        /// <summary>
        /// Enter in the version search box reads the version whose id is typed there. A value
        /// Int64.Parse rejects, such as "abc" or an empty box, and any exception from the read, are
        /// swallowed, leaving the form as it was.
        /// </summary>
        private void txtNumeroVersionBusqueda_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                try
                {
                    vm.LeerOportunidad(Int64.Parse(txtNumeroVersionBusqueda.Text));
                }
                catch 
                { 
                }
            }

        }

        /// <summary>
        /// The sender is cast directly to string, so the general-data tab must raise this event
        /// with the title text as sender; any other object makes the cast throw.
        /// </summary>
        void ucCRMOportunidadesDatosGenerales_ehRefrescarTitulo(object sender, EventArgs e)
        {
            var titulo = (string) sender;
            vm.RefrescarTitulo(titulo);
        }

        void ucOportunidadesImagenes_EmpezarAnimacionEspera(object sender, EventArgs e)
        {
            // Both attachment controls write this same flag directly; there is no count of how
            // many are currently waiting.
            vm.IsBusy = true;
        }

        void ucOportunidadesImagenes_TerminarAnimacionEspera(object sender, EventArgs e)
        {
            vm.IsBusy = false;
        }

        void ucOportunidadesArchivos_EmpezarAnimacionEspera(object sender, EventArgs e)
        {
            vm.IsBusy = true;
        }

        void ucOportunidadesArchivos_TerminarAnimacionEspera(object sender, EventArgs e)
        {
            vm.IsBusy = false;
        }

        
        /// <summary>
        /// Silverlight can raise Loaded again each time the control re-enters the visual tree. The
        /// loaded flag keeps the KeyUp subscription from being added twice, which would run every
        /// shortcut twice.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.loaded) { return; }
                // loaded must be set before regionalizar is called, because regionalizar does
                // nothing while it is false.
                this.loaded = true;
                this.KeyUp += new KeyEventHandler(UcOportunidadEdit_KeyUp);
                this.regionalizar();
            }
            catch (Exception ex)
            {
                Presentation.Controls.ChWinZalvovexMessageBox zalvovexMessageBox = new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Util.Constantes.InformMessageType.Error, Util.Constantes.InformMessageButton.Aceptar);
                zalvovexMessageBox.Show();
            }
        }

        /// <summary>
        /// Function-key shortcuts call the toolbar handlers with null sender and arguments: F2 new,
        /// F3 refresh, F4 save, F5 delete, F6 close. With F6 and no unsaved changes,
        /// ButtonCerrarClickEvent receives those nulls. Other keys are ignored.
        /// </summary>
        void UcOportunidadEdit_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F2:
                    buttonNueva_Click(null, null);
                    break;
                case Key.F3:
                    buttonRefresh_Click(null, null);
                    break;
                case Key.F4:
                    buttonSave_Click(null, null);
                    break;
                case Key.F5:
                    buttonEliminar_Click(null, null);
                    break;
                case Key.F6:
                    buttonCerrar_Click(null, null);
                    break;
            }

        }

        /// <summary>
        /// Runs the follow-up chosen in ProcesoDespuesDeGrabar once the view model reports a save.
        /// The sender is cast to CrmOportunidades, so the view model must pass the saved
        /// opportunity.
        /// </summary>
        void vm_ehProcesoDespuesDeGrabar(object sender, EventArgs e)
        {
            var _objOportunidad = (Zalvovex.Renrerix.Core.CRM.CrmOportunidades)sender;
            switch (ProcesoDespuesDeGrabar)
            {
                case "Nuevo":
                    NuevaOportunidad();
                    break;
                case "Refrescar":
                    // Refrescar rereads by the id in txtNumeroVersion, not the search box, so it
                    // reloads the version the form was showing.
                    vm.LeerOportunidad(Int64.Parse(this.txtNumeroVersion.Text));
                    break;
                case "Regresar":
                    if (this.ButtonCerrarClickEvent != null)
                        this.ButtonCerrarClickEvent(sender, e);
                    break;
                case "Cargar":
                    CargarOportunidad(_objOportunidad);
                    break;
                case "Cerrar":
                    this.CerrarVentana(null, null);
                    break;
                case "NuevaVersion":
                    // NuevaVersion switches the step to Cargar before asking for a new version, so
                    // a further after-save notification loads the object it carries instead of
                    // creating another version. Example: Yes in the new-version prompt, then save,
                    // then NuevaVersion runs CrearVersion, and the next notification arrives as
                    // Cargar and calls CargarOportunidad.
                    ProcesoDespuesDeGrabar = "Cargar";
                    vm.CrearVersion(this.ehOportunidadGrabada);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The view model hands over the opportunity to display as sender; CargarOportunidad pushes
        /// it into every tab.
        /// </summary>
        void vm_ehCargarOportunidad(object sender, EventArgs e)
        {
            var _objOportunidad = (Zalvovex.Renrerix.Core.CRM.CrmOportunidades)sender;
            
            CargarOportunidad(_objOportunidad);
        }

        /// <summary>
        /// Reached when the view model reports an association it rejects. The
        /// associated-opportunities tab (index 5) is shown and flagged, and failures here go to
        /// vm.InformException rather than to a message box.
        /// </summary>
        void vm_ehExisteOportunidadAsociada(object sender, EventArgs e)
        {
            try
            {
                ucCRMOportunidadesAsociadas.NotificaAsociacionRelacionada();
                setSubPantallaVisible(CRMOportunidadesEditViewModel.SubPantallas.Oportunidades);
                _tabControl.SetTabError(5, "La oportunidad no se puede asociar porque tiene mas de 2 niveles");
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }


        /// <summary>
        /// Starts a blank opportunity. If neither the view model nor the accounts, contacts,
        /// guarantees, notes, images or documents tabs report changes, it goes straight to
        /// NuevaOportunidad; otherwise the save prompt decides.
        /// </summary>
        private void buttonNueva_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // This seven-part dirty check recurs in refresh, close, new-version and
                // HasDataChanged. The activities and associated-opportunities tabs are not part of
                // it, so bringing another tab into the check means extending every copy.
                if (!vm.HasDataChanged() && !ucCRMOportunidadesCuentas.HasDataChanged() && !ucCRMOportunidadesContactos.HasDataChanged() && !ucCRMOportunidadesGarantias.HasDataChanged() && !ucCRMOportunidadesNotas.HasDataChanged() && !this.ucOportunidadesImagenes.HasDataChanged() && !this.ucOportunidadesArchivos.HasDataChanged())
                {
                    NuevaOportunidad();
                }
                else
                {
                    var zalvovexMessageBox = new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Confirmación"), Utility.Translator.Translate("¿Desea guardar los cambios antes de continuar?"), Util.Constantes.InformMessageType.Pregunta,
                                                                                        Util.Constantes.InformMessageButton.SiNo, Presentation.Controls.ChWinZalvovexMessageBox.FocusButton.No, false);
                    zalvovexMessageBox.Closed += new EventHandler(zalvovexMessageBoxNuevo_Closed);
                    zalvovexMessageBox.Show();
                }
            }
            catch (Exception ex)
            {
                Presentation.Controls.ChWinZalvovexMessageBox zalvovexMessageBox = new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Util.Constantes.InformMessageType.Error, Util.Constantes.InformMessageButton.Aceptar);
                zalvovexMessageBox.Show();
            }
        }

        /// <summary>
        /// Yes saves first with the Nuevo step, so the blank form appears only after the view model
        /// reports the save; No discards the edits and opens the blank form now. Any other result
        /// does nothing. If validation in GrabarOportunidad fails, no save is requested and the
        /// chain stops there.
        /// </summary>
        void zalvovexMessageBoxNuevo_Closed(object sender, EventArgs e)
        {
            try
            {
                Presentation.Controls.ChWinZalvovexMessageBox zalvovexMessageBox = sender as Presentation.Controls.ChWinZalvovexMessageBox;
                if (zalvovexMessageBox.Result == MessageBoxResult.Yes)
                {
                    ProcesoDespuesDeGrabar = "Nuevo";
                    GrabarOportunidad();
                }
                else if (zalvovexMessageBox.Result == MessageBoxResult.No)
                    NuevaOportunidad();
            }
            catch (Exception ex)
            {
                Presentation.Controls.ChWinZalvovexMessageBox zalvovexMessageBox = new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Util.Constantes.InformMessageType.Error, Util.Constantes.InformMessageButton.Aceptar);
                zalvovexMessageBox.Show();   
            }
        }

        /// <summary>
        /// Refresh works only while the form is in "Edicion" state; otherwise it only shows that no
        /// opportunity is selected.
        /// </summary>
        private void buttonRefresh_Click(object sender, RoutedEventArgs e)
        {
            if (vm.EstadoFormulario == "Edicion")
            {
                try
                {
                    if (!vm.HasDataChanged() && !ucCRMOportunidadesCuentas.HasDataChanged() && !ucCRMOportunidadesContactos.HasDataChanged() && !ucCRMOportunidadesGarantias.HasDataChanged() && !ucCRMOportunidadesNotas.HasDataChanged() && !this.ucOportunidadesImagenes.HasDataChanged() && !this.ucOportunidadesArchivos.HasDataChanged())
                    {
                        // Tab error markers are cleared before rereading so flags from an earlier
                        // failed save do not outlive the data they referred to.
                        this._tabControl.ClearTabErrors();
                        vm.LeerOportunidad(Int64.Parse(this.txtNumeroVersion.Text));
                    }
                    else
                    {
                        var zalvovexMessageBox = new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Confirmación"), Utility.Translator.Translate("¿Desea guardar los cambios antes de continuar?"),
                                                                                            Util.Constantes.InformMessageType.Pregunta, Util.Constantes.InformMessageButton.SiNo);
                        zalvovexMessageBox.Closed += new EventHandler(zalvovexMessageBoxRefrescar_Closed);
                        zalvovexMessageBox.Show();
                    }
                }
                catch (Exception ex)
                {
                    Presentation.Controls.ChWinZalvovexMessageBox zalvovexMessageBox = new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Util.Constantes.InformMessageType.Error, Util.Constantes.InformMessageButton.Aceptar);
                    zalvovexMessageBox.Show();
                }
            }
            else
            {
                Presentation.Controls.ChWinZalvovexMessageBox zalvovexMessageBox = new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"), Utility.Translator.Translate("No hay una oportunidad seleccionada."), Util.Constantes.InformMessageType.Informacion, Util.Constantes.InformMessageButton.Aceptar);
                zalvovexMessageBox.Show();
            }
        }

        /// <summary>
        /// Yes saves with the Refrescar step and rereads afterwards; No drops the edits, clears the
        /// markers and rereads at once from the id in txtNumeroVersion.
        /// </summary>
        void zalvovexMessageBoxRefrescar_Closed(object sender, EventArgs e)
        {
            try
            {
                Presentation.Controls.ChWinZalvovexMessageBox zalvovexMessageBox = sender as Presentation.Controls.ChWinZalvovexMessageBox;
                if (zalvovexMessageBox.Result == MessageBoxResult.Yes)
                {
                    ProcesoDespuesDeGrabar = "Refrescar";
                    GrabarOportunidad();
                }
                else if (zalvovexMessageBox.Result == MessageBoxResult.No)
                {
                    this._tabControl.ClearTabErrors();
                    vm.LeerOportunidad(Int64.Parse(this.txtNumeroVersion.Text));
                }
            }
            catch (Exception ex)
            {
                Presentation.Controls.ChWinZalvovexMessageBox zalvovexMessageBox = new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Util.Constantes.InformMessageType.Error, Util.Constantes.InformMessageButton.Aceptar);
                zalvovexMessageBox.Show();  
            }
        }

        /// <summary>
        /// Delete also requires the "Edicion" state. The prompt offers Yes, No and Cancel, but the
        /// closing handler acts on Yes only.
        /// </summary>
        private void buttonEliminar_Click(object sender, RoutedEventArgs e)
        {
            if (vm.EstadoFormulario == "Edicion")
            {
                var zalvovexMessageBox = new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Confirmación"), Utility.Translator.Translate("¿Desea eliminar los datos de la Oportunidad/Versión seleccionada?"),
                                                                                    Util.Constantes.InformMessageType.Pregunta, Util.Constantes.InformMessageButton.SiNoCancelar);
                zalvovexMessageBox.Closed += new EventHandler(zalvovexMessageBoxEliminar_Closed);
                zalvovexMessageBox.Show();
            }
            else
            {
                Presentation.Controls.ChWinZalvovexMessageBox zalvovexMessageBox = new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"), Utility.Translator.Translate("No hay una oportunidad seleccionada."), Util.Constantes.InformMessageType.Informacion, Util.Constantes.InformMessageButton.Aceptar);
                zalvovexMessageBox.Show();
            }
        }

        /// <summary>
        /// Only Yes deletes; No, Cancel or closing the prompt leave the record untouched.
        /// </summary>
        void zalvovexMessageBoxEliminar_Closed(object sender, EventArgs e)
        {
            if ((sender as Presentation.Controls.ChWinZalvovexMessageBox).Result == MessageBoxResult.Yes)
            {
                vm.EliminarOportunidad(this.ehOportunidadEliminada);
            }
        }

        /// <summary>
        /// Lets the host save and close in one call: the Cerrar step raises CerrarVentana after the
        /// view model reports the save. If validation fails, no save is requested and nothing
        /// closes.
        /// </summary>
        public void SaveAndClose()
        {
            this.ProcesoDespuesDeGrabar = "Cerrar";
            GrabarOportunidad();            
        }

        /// <summary>
        /// After saving, the Cargar step reloads every tab from the opportunity the view model
        /// passes back.
        /// </summary>
        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            ProcesoDespuesDeGrabar = "Cargar";
            GrabarOportunidad();
        }

        /// <summary>
        /// Validates every tab before asking the view model to persist. Each check runs even after
        /// an earlier one fails, so all bad tabs are flagged together, and since most failures call
        /// setSubPantallaVisible, the last such tab in the order below ends up shown. Example:
        /// accounts and notes both failing flag tabs 1 and 6 and leave tab 6 visible. Only with no
        /// failures is vm.GrabarOportunidad called.
        /// </summary>
        private void GrabarOportunidad()
        {
            // Old markers are cleared first so only this attempt's failures stay flagged.
            this._tabControl.ClearTabErrors(); 
            // Tags chosen in the general-data combo are copied into the opportunity object before
            // validation, so the object handed to the view model carries them.
            ucCRMOportunidadesDatosGenerales.cargarTagsSeleccionadasEnObjeto();
            try
            {
                bool hayErrores = false;
                // A false result from ExistenDatosErroneos is what marks the general data as
                // invalid here; tab 0 then gets the generic message about fields with a red
                // background.
                if (!ucCRMOportunidadesDatosGenerales.ExistenDatosErroneos())
                {
                    setSubPantallaVisible(CRMOportunidadesEditViewModel.SubPantallas.DatosGenerales);
                    this._tabControl.SetTabError(0, Utility.Translator.Translate("Debe rellenar los campos que estan marcados con fondo rojo"));
                    hayErrores = true;
                }
                // The accounts and contacts tabs return a pair: Key says whether there is an
                // error, Value holds a message. An empty message flags the tab without text.
                var errorCuentas = ucCRMOportunidadesCuentas.HasDataError();
                if (errorCuentas.Key == true)
                {
                    setSubPantallaVisible(CRMOportunidadesEditViewModel.SubPantallas.Cuentas);
                    if (errorCuentas.Value != String.Empty) this._tabControl.SetTabError(1, errorCuentas.Value);
                    else
                        this._tabControl.SetTabError(1);
                    hayErrores = true;
                }
                var errorContactos = ucCRMOportunidadesContactos.HasDataError();
                if (errorContactos.Key == true)
                {
                    // Contacts are flagged on tab 2 without a call to setSubPantallaVisible, so
                    // this failure alone does not change the visible tab.
                    if (errorContactos.Value != String.Empty) this._tabControl.SetTabError(2, errorContactos.Value);
                    else
                        this._tabControl.SetTabError(2);
                    hayErrores = true;
                }
                if (ucCRMOportunidadesGarantias.HasDataError())
                {
                    setSubPantallaVisible(CRMOportunidadesEditViewModel.SubPantallas.Garantias);
                    this._tabControl.SetTabError(3);
                    hayErrores = true;
                }
                // Catches an opportunity associated with itself; the associations tab is told
                // through NotificaAsociacionEntreSi, and tab 5 gets the message.
                if (!ucCRMOportunidadesAsociadas.OportunidadAsociadaValida())
                {
                    ucCRMOportunidadesAsociadas.NotificaAsociacionEntreSi();
                    setSubPantallaVisible(CRMOportunidadesEditViewModel.SubPantallas.Oportunidades);
                    this._tabControl.SetTabError(5, Utility.Translator.Translate("No se puede asociar una oportunidad con si misma"));
                    hayErrores = true;
                }
                if (ucCRMOportunidadesNotas.HasDataError())
                {
                    setSubPantallaVisible(CRMOportunidadesEditViewModel.SubPantallas.Notas);
                    this._tabControl.SetTabError(6);
                    hayErrores = true;
                }
                if (ucOportunidadesImagenes.HasDataError())
                {
                    setSubPantallaVisible(CRMOportunidadesEditViewModel.SubPantallas.Imagenes);
                    this._tabControl.SetTabError(7);
                    hayErrores = true;
                }
                if (ucOportunidadesArchivos.HasDataError())
                {
                    setSubPantallaVisible(CRMOportunidadesEditViewModel.SubPantallas.Archivos);
                    this._tabControl.SetTabError(8);
                    hayErrores = true;
                }
                if (!hayErrores)
                {
                    vm.GrabarOportunidad(this.ehOportunidadGrabada);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from validation or from the save request are shown in an error box;
                // ProcesoDespuesDeGrabar keeps the value the caller set.
                Presentation.Controls.ChWinZalvovexMessageBox zalvovexMessageBox = new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Util.Constantes.InformMessageType.Error, Util.Constantes.InformMessageButton.Aceptar);
                zalvovexMessageBox.Show();
                return;
            }

        }

        /// <summary>
        /// Public, so the host can run the same close logic. With no changes it raises
        /// ButtonCerrarClickEvent directly; with changes the save prompt decides.
        /// </summary>
        public void buttonCerrar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!vm.HasDataChanged() && !ucCRMOportunidadesCuentas.HasDataChanged() && !ucCRMOportunidadesContactos.HasDataChanged() && !ucCRMOportunidadesGarantias.HasDataChanged() && !ucCRMOportunidadesNotas.HasDataChanged() && !this.ucOportunidadesImagenes.HasDataChanged() && !this.ucOportunidadesArchivos.HasDataChanged())
                {
                    if (this.ButtonCerrarClickEvent != null)
                        this.ButtonCerrarClickEvent(sender, e);
                }
                else
                {
                    var zalvovexMessageBox = new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Confirmación"), Utility.Translator.Translate("¿Desea guardar los cambios antes de continuar?"),
                                                                                        Util.Constantes.InformMessageType.Pregunta, Util.Constantes.InformMessageButton.SiNo);
                    zalvovexMessageBox.Closed += new EventHandler(zalvovexMessageBoxRegresar_Closed);
                    zalvovexMessageBox.Show();
                }
            }
            catch (Exception ex)
            {
                Presentation.Controls.ChWinZalvovexMessageBox zalvovexMessageBox = new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Util.Constantes.InformMessageType.Error, Util.Constantes.InformMessageButton.Aceptar);
                zalvovexMessageBox.Show();
            }
        }

        /// <summary>
        /// Yes saves with the Regresar step and leaves once the save is reported; No leaves at
        /// once, passing the message box as sender. Other results keep the editor open.
        /// </summary>
        void zalvovexMessageBoxRegresar_Closed(object sender, EventArgs e)
        {
            try
            {
                Presentation.Controls.ChWinZalvovexMessageBox zalvovexMessageBox = sender as Presentation.Controls.ChWinZalvovexMessageBox;
                if (zalvovexMessageBox.Result == MessageBoxResult.Yes)
                {
                    ProcesoDespuesDeGrabar = "Regresar";
                    GrabarOportunidad();
                }
                else if (zalvovexMessageBox.Result == MessageBoxResult.No)
                    if (this.ButtonCerrarClickEvent != null)
                        this.ButtonCerrarClickEvent(sender, e);
            }
            catch (Exception ex)
            { 
                Presentation.Controls.ChWinZalvovexMessageBox zalvovexMessageBox = new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Util.Constantes.InformMessageType.Error, Util.Constantes.InformMessageButton.Aceptar);
                zalvovexMessageBox.Show();
            }
        }

        /// <summary>
        /// Turns off returning through the view model's EnabledRegresar, whereas edicionExterna
        /// disables buttonRegresar directly.
        /// </summary>
        public void setDesactivarRegresar()
        {
            this.vm.EnabledRegresar = false;
        }

        /// <summary>
        /// Reports unsaved edits to the host. Outside the "Edicion" state it answers false without
        /// checking the tabs; if a check throws, the error is shown and true is returned, so the
        /// host treats the form as changed.
        /// </summary>
        public bool HasDataChanged()
        {
            if (vm.EstadoFormulario == "Edicion")
            {
                try
                {
                    if (!vm.HasDataChanged() && !ucCRMOportunidadesCuentas.HasDataChanged() && !ucCRMOportunidadesContactos.HasDataChanged() && !ucCRMOportunidadesGarantias.HasDataChanged() && !ucCRMOportunidadesNotas.HasDataChanged() && !this.ucOportunidadesImagenes.HasDataChanged() && !this.ucOportunidadesArchivos.HasDataChanged())
                        return false;
                    else
                        return true;
                }
                catch (Exception ex)
                {
                    Presentation.Controls.ChWinZalvovexMessageBox zalvovexMessageBox = new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Util.Constantes.InformMessageType.Error, Util.Constantes.InformMessageButton.Aceptar);
                    zalvovexMessageBox.Show();
                }
                return true;
            }
            else
            {
                return false;
            }            
        }


        /// <summary>
        /// Maps a sub-screen to its tab index, matching the order in createUcTabControl. It builds
        /// the tab control first, so it can be the first call that touches the tabs. Sub-screens
        /// not listed leave the current tab showing.
        /// </summary>
        private void setSubPantallaVisible(CRMOportunidadesEditViewModel.SubPantallas subp)
        {
            createUcTabControl();
            switch (subp)
            {
                case CRMOportunidadesEditViewModel.SubPantallas.DatosGenerales:
                    this._tabControl.mostrarTab(0);
                    break;
                case CRMOportunidadesEditViewModel.SubPantallas.Cuentas:
                    this._tabControl.mostrarTab(1);
                    break;
                case CRMOportunidadesEditViewModel.SubPantallas.Contactos:
                    this._tabControl.mostrarTab(2);
                    break;
                case CRMOportunidadesEditViewModel.SubPantallas.Garantias:
                    this._tabControl.mostrarTab(3);
                    break;
                case CRMOportunidadesEditViewModel.SubPantallas.Actividades:
                    this._tabControl.mostrarTab(4);
                    break;
                case CRMOportunidadesEditViewModel.SubPantallas.Oportunidades:
                    this._tabControl.mostrarTab(5);
                    break;
                case CRMOportunidadesEditViewModel.SubPantallas.Notas:
                    this._tabControl.mostrarTab(6);
                    break;
                case CRMOportunidadesEditViewModel.SubPantallas.Imagenes:
                    this._tabControl.mostrarTab(7);
                    break;
                case CRMOportunidadesEditViewModel.SubPantallas.Archivos:
                    this._tabControl.mostrarTab(8);
                    break;
            } 
        }

        /// <summary>
        /// Prepares the form for a blank opportunity: busy state starts, the tab control is built
        /// if needed and tab 0 shown, selected tags are cleared, and the image and document tabs
        /// are switched off. The matching CargaTerminada happens in vm_ehObjetoNuevoCreado when the
        /// view model reports the new object.
        /// </summary>
        public void NuevaOportunidad()
        {
            vm.EsperarCarga();

            try
            {
                setSubPantallaVisible(CRMOportunidadesEditViewModel.SubPantallas.DatosGenerales);
                ucCRMOportunidadesDatosGenerales.limpiarTagsSeleccionadosEnCombo();


                // Tabs 7 and 8 are the images and documents tabs; CargarOportunidad switches them
                // back on.
                this._tabControl.apagarTab(7);
                this._tabControl.apagarTab(8);      
                          
            }
            catch (Exception ex)
            {
                Presentation.Controls.ChWinZalvovexMessageBox zalvovexMessageBox = new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Util.Constantes.InformMessageType.Error, Util.Constantes.InformMessageButton.Aceptar);
                zalvovexMessageBox.Show();
                // On failure the method returns before vm.NuevaOportunidad, so the form keeps its
                // previous record.
                return;
            }

            
            this._tabControl.ClearTabErrors();
            // Version navigation is locked while the record is new, and CargarOportunidad enables
            // these three controls again. The search box shows "1" for the first version.
            this.txtNumeroVersionBusqueda.IsReadOnly = true;
            this.btnNuevaVersion.IsEnabled = false;
            this.btnBuscarVersion.IsEnabled = false;
            this.chkVersionActiva.IsEnabled = false;
            vm.NuevaOportunidad();
            this.txtNumeroVersionBusqueda.Text = "1";
        }

        /// <summary>
        /// Resets every tab, activities and associations included, with the view model's new
        /// object, then ends the busy state that NuevaOportunidad started.
        /// </summary>
        void vm_ehObjetoNuevoCreado(object sender, EventArgs e)
        {
            ucCRMOportunidadesDatosGenerales.Nuevo(vm.objCRMOportunidad);
            ucCRMOportunidadesCuentas.ResetGridCuentas(vm.objCRMOportunidad);
            ucCRMOportunidadesContactos.ResetGridContactos(vm.objCRMOportunidad);
            ucCRMOportunidadesGarantias.ResetGridGarantias(vm.objCRMOportunidad);
            ucCRMOportunidadesAsociadas.ResetGridOportunidadesAsociadas(vm.objCRMOportunidad);
            ucCRMOportunidadesNotas.ResetGridNotas(vm.objCRMOportunidad);
            ucOportunidadesImagenes.ResetGrid(vm.objCRMOportunidad);
            ucOportunidadesArchivos.ResetGrid(vm.objCRMOportunidad);
            ucCRMOportunidadesActividades.ResetGridActividades(vm.objCRMOportunidad);
            this.CargaTerminada();
        }

        /// <summary>
        /// Exposes the view model's busy start to the host; CargaTerminada below ends it, the same
        /// pair NuevaOportunidad and CargarOportunidad use internally.
        /// </summary>
        public void EsperarCarga()
        {
            vm.EsperarCarga();
        }

        public void CargaTerminada()
        {
            vm.CargaTerminada();
        }

        /// <summary>
        /// Builds the tab host only once. Later calls only reapply the transition type, duration
        /// and enabled flag from the ScreenManager singleton, so every caller can run it freely
        /// before touching _tabControl and still pick up the current animation settings.
        /// </summary>
        public void createUcTabControl()
        {
            try
            {
                if (_tabControl != null)
                {

                    this._tabControl.setTransition(Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager.ScreenManager.Instance.AnimacionEdicionTabsTipo,
                                                   Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager.ScreenManager.Instance.AnimacionEdicionTabsTiempo,
                                                   Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager.ScreenManager.Instance.AnimacionesHabilitadas);
                    return;
                }                

                this._tabControl = new Presentation.Controls.UcTabTransitionControl(Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager.ScreenManager.Instance.AnimacionEdicionTabsTipo, Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager.ScreenManager.Instance.AnimacionEdicionTabsTiempo, Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager.ScreenManager.Instance.AnimacionesHabilitadas);

                // The order of these addTab calls defines indices 0 to 8: general, accounts,
                // contacts, guarantees, activities, associated, notes, images, documents.
                // Reordering them breaks every index used in this class.
                this._tabControl.addTab(Utility.Translator.Translate("Datos Generales"), "datosGenerales.png", ucCRMOportunidadesDatosGenerales);
                this._tabControl.addTab(Utility.Translator.Translate("Cuentas"), "observaciones.png", ucCRMOportunidadesCuentas);
                this._tabControl.addTab(Utility.Translator.Translate("Contactos"), "contactos.png", ucCRMOportunidadesContactos);
                this._tabControl.addTab(Utility.Translator.Translate("Garantías"), "cursos.png", ucCRMOportunidadesGarantias);
                this._tabControl.addTab(Utility.Translator.Translate("Actividades"), "facturasDeVentas.png", ucCRMOportunidadesActividades);
                this._tabControl.addTab(Utility.Translator.Translate("Oportunidades asociadas"), "imputacionDeCostos.png", ucCRMOportunidadesAsociadas);
                this._tabControl.addTab(Utility.Translator.Translate("Notas"), "presupuestos.png", ucCRMOportunidadesNotas);
                this._tabControl.addTab(Utility.Translator.Translate("Imágenes"), "imagenesAdjuntas.png", ucOportunidadesImagenes);
                this._tabControl.addTab(Utility.Translator.Translate("Documentos"), "documentosAdjuntos.png", ucOportunidadesArchivos);
                // The tab host becomes part of the screen only here, on the first-build path;
                // later calls never add it again.
                this.Contenido.Children.Add(this._tabControl);
            }
            catch (Exception ex)
            {
                Presentation.Controls.ChWinZalvovexMessageBox zalvovexMessageBox = new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Util.Constantes.InformMessageType.Error, Util.Constantes.InformMessageButton.Aceptar);
                zalvovexMessageBox.Show();
            }
        }

        /// <summary>
        /// Always reports success to the manager without releasing anything.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        public String getName()
        {
            return this.Name;
        }

        /// <summary>
        /// Styles every control under Content, but only after the first Loaded has set loaded;
        /// earlier calls do nothing.
        /// </summary>
        public void regionalizar()
        {
            if (this.loaded)
                Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(this.Content);
        }
        
        #region IUserControlManager Members

        /// <summary>
        /// Set through edicionExterna among others; not read anywhere in this class.
        /// </summary>
        public string ScreenId
        {
            get;
            set;
        }

        #endregion

        public void cambiarAnimacionTileView()
        {
            return;                          
            
        }

        /// <summary>
        /// Opens the version search window for the id of the opportunity currently held by the view
        /// model. NuevaOportunidad disables this button and CargarOportunidad enables it.
        /// </summary>
        private void btnBuscarVersion_Click(object sender, RoutedEventArgs e)
        {
            Oportunidades.UcCRMBusquedaOportunidadVersiones uc = new Oportunidades.UcCRMBusquedaOportunidadVersiones(vm.objCRMOportunidad.IdOportunidad);
            uc.OnSelected += new EventHandler(uc_OnSelected);
            uc.Show();
        }


        /// <summary>
        /// The search window reports the chosen version as sender. Tags are cleared before the read
        /// so choices from the shown version do not carry over, and the read uses the version id,
        /// not the opportunity id.
        /// </summary>
        void uc_OnSelected(object sender, EventArgs e)
        {
            Zalvovex.Renrerix.Core.CRM.CrmOportunidades oportunidad = sender as Zalvovex.Renrerix.Core.CRM.CrmOportunidades;
            ucCRMOportunidadesDatosGenerales.limpiarTagsSeleccionadosEnCombo();
            vm.LeerOportunidad(oportunidad.IdOportunidadVersion);
        }

        /// <summary>
        /// Creates a new version only when txtNumeroVersion holds a non-blank value. A clean form
        /// sets the Cargar step and calls vm.CrearVersion at once; a form with changes goes through
        /// the save prompt.
        /// </summary>
        private void btnNuevaVersion_Click(object sender, RoutedEventArgs e)
        {
            if (this.txtNumeroVersion.Text.Trim() != "")
            {
                try
                {
                    if (!vm.HasDataChanged() && !ucCRMOportunidadesCuentas.HasDataChanged() && !ucCRMOportunidadesContactos.HasDataChanged() && !ucCRMOportunidadesGarantias.HasDataChanged() && !ucCRMOportunidadesNotas.HasDataChanged() && !this.ucOportunidadesImagenes.HasDataChanged() && !this.ucOportunidadesArchivos.HasDataChanged())
                    {
                        ProcesoDespuesDeGrabar = "Cargar";
                        vm.CrearVersion(this.ehOportunidadGrabada);
                    }
                    else
                    {
                        var zalvovexMessageBox = new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Confirmación"), Utility.Translator.Translate("¿Desea guardar los cambios antes de continuar?"),
                                                                                            Util.Constantes.InformMessageType.Pregunta, Util.Constantes.InformMessageButton.SiNo, Presentation.Controls.ChWinZalvovexMessageBox.FocusButton.No, false);
                        zalvovexMessageBox.Closed += new EventHandler(zalvovexMessageBoxNuevaVersion_Closed);
                        zalvovexMessageBox.Show();
                    }
                }
                catch (Exception ex)
                {
                    Presentation.Controls.ChWinZalvovexMessageBox zalvovexMessageBox = new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Util.Constantes.InformMessageType.Error, Util.Constantes.InformMessageButton.Aceptar);
                    zalvovexMessageBox.Show();
                }
            }
        }

        /// <summary>
        /// Yes saves first with the NuevaVersion step, which requests the version once the save is
        /// reported; No discards the edits and requests the version straight away with the Cargar
        /// step.
        /// </summary>
        void zalvovexMessageBoxNuevaVersion_Closed(object sender, EventArgs e)
        {
            try
            {
                Presentation.Controls.ChWinZalvovexMessageBox zalvovexMessageBox = sender as Presentation.Controls.ChWinZalvovexMessageBox;
                if (zalvovexMessageBox.Result == MessageBoxResult.Yes)
                {
                    ProcesoDespuesDeGrabar = "NuevaVersion";
                    GrabarOportunidad();
                }
                else if (zalvovexMessageBox.Result == MessageBoxResult.No)
                {
                    ProcesoDespuesDeGrabar = "Cargar";
                    vm.CrearVersion(this.ehOportunidadGrabada);
                }
            }
            catch (Exception ex)
            {
                Presentation.Controls.ChWinZalvovexMessageBox zalvovexMessageBox = new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Util.Constantes.InformMessageType.Error, Util.Constantes.InformMessageButton.Aceptar);
                zalvovexMessageBox.Show();
            }
        }

        /// <summary>
        /// Loads one opportunity into the whole editor. Busy state starts, tabs are built if needed
        /// and images and documents switched on; then each tab loads from the object, the view
        /// model takes it, and the search box shows its IdOportunidadVersion before busy ends.
        /// Called from the view model's load event, the Cargar after-save step, and the host.
        /// </summary>
        public void CargarOportunidad(Zalvovex.Renrerix.Core.CRM.CrmOportunidades objOportunidad)
        {

            vm.EsperarCarga();

            try
            {
                createUcTabControl();
                this._tabControl.prenderTab(7);
                this._tabControl.prenderTab(8);   
            }
            catch (Exception ex)
            {
                Presentation.Controls.ChWinZalvovexMessageBox zalvovexMessageBox = new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Util.Constantes.InformMessageType.Error, Util.Constantes.InformMessageButton.Aceptar);
                zalvovexMessageBox.Show();
                return;
            }
            
            this._tabControl.ClearTabErrors(); 
            ucCRMOportunidadesDatosGenerales.Cargar(objOportunidad);
            ucCRMOportunidadesCuentas.LoadGridCuentas(objOportunidad);
            ucCRMOportunidadesContactos.LoadGridContactos(objOportunidad);
            ucCRMOportunidadesGarantias.LoadGridGarantias(objOportunidad);
            ucCRMOportunidadesAsociadas.LoadGridOportunidadesAsociadas(objOportunidad);
            ucCRMOportunidadesNotas.LoadGridNotas(objOportunidad);
            ucOportunidadesImagenes.LoadGrid(objOportunidad);
            ucOportunidadesArchivos.LoadGrid(objOportunidad);
            ucCRMOportunidadesActividades.LoadGridActividades(objOportunidad);

            vm.CargarOportunidad(objOportunidad);

            this.txtNumeroVersionBusqueda.Text = vm.IdOportunidadVersion.ToString();
            vm.CargaTerminada();

            // Re-enables the version controls that NuevaOportunidad disabled.
            this.btnNuevaVersion.IsEnabled = true;
            this.btnBuscarVersion.IsEnabled = true;
            this.chkVersionActiva.IsEnabled = true;
        }

        /// <summary>
        /// Records the given screen id and disables buttonRegresar directly on the form.
        /// </summary>
        public void edicionExterna(string screenId)
        {
            this.ScreenId = screenId;
            this.buttonRegresar.IsEnabled = false;
        }
    }


}
