/*
 * Drives an edit screen for one TrabajadorBCtl record by building eight child controls in the
 * constructor and showing them as tabs of a UcTabTransitionControl that createUcTabControl creates
 * on first need. The button handlers, also reached through the F4–F8 keys, follow one pattern: ask
 * the view model and every child whether anything is unsaved, offer a Yes/No/Cancel question if
 * so, and store in ProcesoDespuesDeGrabar the step to run once saving ends. Saving first stores a
 * pending new postal code through the general-data child when there is one, and the handler for
 * that child's OnNotifyCPostalSaved event calls GrabarTrabajador. GrabarTrabajador validates all
 * tabs, marks failing ones by index and only then hands the save to the view model. When the view
 * model raises ehProcesoDespuesDeGrabar, the stored step is run, and tab indexes 0–7 everywhere
 * depend on the addTab order.
 */
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.UserControls;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades
{
    public partial class UcTrabajadorEdit : UserControl, Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager.IUserControlManager
    {
        #region "Variables donde guardamos los datos echos en el formulario"
            /// <summary>
            /// Taken from the "ViewModel" resource in the constructor; IsBusy, EstadoFormulario,
            /// InformException and the current trabajadorBCtl all live here, so this control keeps
            /// almost no record state of its own.
            /// </summary>
            private TrabajadorEditViewModel vm;
        #endregion
        #region "Variables con los User Controls que emplea la clase TrabajadorEdit"
            /// <summary>
            /// Each child is created once and reused for every record; its tab index is fixed by
            /// the addTab order in createUcTabControl (0 datos generales through 7 documentos).
            /// </summary>
            UcTrabajadorDatosGenerales ucTrabajadorDatosGenerales;
            UcTrabajadorTelefonos ucTrabajadorTelefonos;
            UcTrabajadorObservaciones ucTrabajadorObservaciones;
            UcTrabajadorImputacionCostos ucTrabajadorImputacionCostos;
            UcTrabajadorReconocimientoMedico ucTrabajadorReconocimientoMedico;
            UcTrabajadorCursos ucTrabajadorCursos;
            /// <summary>
            /// Both attachment controls are UcArchivosAdjuntos built with the same "TRABAJADOR"
            /// argument and differ only in TipoAdjunto; ucImagenes is tab 6 and ucArchivos tab 7
            /// even though they are declared in the opposite order.
            /// </summary>
            UcArchivosAdjuntos ucArchivos;
            UcArchivosAdjuntos ucImagenes; 
        #endregion

        #region "Atributos y eventos"
        /// <summary>
        /// Guards UserControl_Loaded so the KeyUp handler is attached only once if Loaded fires
        /// more than once, and gates regionalizar, which does nothing while this is false.
        /// </summary>
        bool loaded;
        /// <summary>
        /// Raised when leaving with nothing unsaved, after answering No, or after a save whose
        /// pending step is "Regresar"; subscribers get null sender and args when the path started
        /// from the F8 key.
        /// </summary>
        public event EventHandler ButtonCerrarClickEvent;
        public event EventHandler CerrarVentana;
        /// <summary>
        /// ehTrabajadorGrabado and ehTrabajadorEliminado are never raised in this class; their
        /// current delegate values are handed to vm.GrabarTrabajador and vm.EliminarTrabajador.
        /// </summary>
        public event EventHandler ehTrabajadorGrabado;
        public event EventHandler ehTrabajadorEliminado;
        /// <summary>
        /// Holds one of "Nuevo", "Cargar", "Refrescar", "Regresar" or "Cerrar", set just before
        /// each save starts and read in vm_ehProcesoDespuesDeGrabar; any other value makes that
        /// handler do nothing.
        /// </summary>
        public string ProcesoDespuesDeGrabar = "";
        /// <summary>
        /// Null until createUcTabControl first runs; handlers that call SetTabError or
        /// ClearTabErrors directly rely on an earlier call to setSubPantallaVisible,
        /// CargarTrabajador or NuevoTrabajador having created it.
        /// </summary>
        UcTabTransitionControl _tabControl;
        #endregion
        
        #region "Contructor y Eventos"

        public UcTrabajadorEdit()
        {
            InitializeComponent();
            // The resource is only available once InitializeComponent has parsed the XAML, so this
            // lookup must stay after it.
            vm = (TrabajadorEditViewModel)this.Resources["ViewModel"];
            vm.init(Dispatcher);

            #region Creamos los ucChilds
            // Children are created here, but they only become visible tabs when createUcTabControl
            // adds them.
            this.ucTrabajadorDatosGenerales = new UcTrabajadorDatosGenerales();
            this.ucTrabajadorDatosGenerales.regionalizar();
            // When a pending new postal code has been stored, this handler continues the save that
            // was deferred for it.
            this.ucTrabajadorDatosGenerales.OnNotifyCPostalSaved += new UcTrabajadorDatosGenerales.OnNotifyCPostalSavedHandler(ucTrabajadorDatosGenerales_OnNotifyCPostalSaved);

            this.ucTrabajadorTelefonos = new UcTrabajadorTelefonos();
            this.ucTrabajadorTelefonos.regionalizar();
            
            this.ucTrabajadorObservaciones = new UcTrabajadorObservaciones();
            this.ucTrabajadorObservaciones.regionalizar();

            this.ucTrabajadorImputacionCostos = new UcTrabajadorImputacionCostos();
            this.ucTrabajadorImputacionCostos.regionalizar();

            this.ucTrabajadorReconocimientoMedico = new UcTrabajadorReconocimientoMedico();
            this.ucTrabajadorReconocimientoMedico.regionalizar();

            this.ucTrabajadorCursos = new UcTrabajadorCursos();
            this.ucTrabajadorCursos.regionalizar();

            // Both attachment controls forward their wait-animation start and end to vm.IsBusy, so
            // the view model's busy flag follows their long operations.
            this.ucImagenes = new UcArchivosAdjuntos("TRABAJADOR");
            this.ucImagenes.EmpezarAnimacionEspera += new EventHandler(ucImagenes_EmpezarAnimacionEspera);
            this.ucImagenes.TerminarAnimacionEspera += new EventHandler(ucImagenes_TerminarAnimacionEspera);
            this.ucImagenes.TipoAdjunto = "Imagen";
            
            this.ucArchivos = new UcArchivosAdjuntos("TRABAJADOR");
            this.ucArchivos.EmpezarAnimacionEspera += new EventHandler(ucArchivos_EmpezarAnimacionEspera);
            this.ucArchivos.TerminarAnimacionEspera += new EventHandler(ucArchivos_TerminarAnimacionEspera);
            this.ucArchivos.TipoAdjunto = "Otros";
            
            #endregion

            #region Eventos
            ucTrabajadorDatosGenerales.ehRefrescarTitulo += new EventHandler(ucTrabajadorDatosGenerales_ehRefrescarTitulo);
            // ehProcesoDespuesDeGrabar ends every successful save, ehCargarTrabajador loads a
            // record chosen by the view model, and the three duplicate checks all send the user to
            // tab 0.
            vm.ehProcesoDespuesDeGrabar += new EventHandler(vm_ehProcesoDespuesDeGrabar);
            vm.ehCargarTrabajador += new EventHandler(vm_ehCargarTrabajador);
            vm.ehExisteCodigo += new EventHandler(vm_ehExisteTrabajador);
            vm.ehExisteIdentificadorFiscal += new EventHandler(vm_ehExisteIdentificadorFiscal);
            vm.ehExisteNumeroSeguroSocial += new EventHandler(vm_ehExisteNumeroSeguroSocial);
            #endregion
            
            loaded = false;
        }

        /// <summary>
        /// Runs when the view model reports the code already exists; the sender is passed on as a
        /// string (null if it is not one), tab 0 is shown and flagged, and any exception goes to
        /// vm.InformException instead of a dialog.
        /// </summary>
        void vm_ehExisteTrabajador(object sender, EventArgs e)
        {
            try
            {
                this.ucTrabajadorDatosGenerales.NotificaExisteTrabajador(sender as String);
                setSubPantallaVisible(TrabajadorEditViewModel.SubPantallas.DatosGenerales);
                this._tabControl.SetTabError(0);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Same flow as vm_ehExisteTrabajador but for a repeated fiscal identifier; the child gets
        /// no value, only the notice.
        /// </summary>
        void vm_ehExisteIdentificadorFiscal(object sender, EventArgs e)
        {
            try
            {
                this.ucTrabajadorDatosGenerales.NotificaExisteIdentificadorFiscal();
                setSubPantallaVisible(TrabajadorEditViewModel.SubPantallas.DatosGenerales);
                this._tabControl.SetTabError(0);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Same flow again for a repeated social security number, ending on a flagged tab 0.
        /// </summary>
        void vm_ehExisteNumeroSeguroSocial(object sender, EventArgs e)
        {
            try
            {
                this.ucTrabajadorDatosGenerales.NotificaExisteNumeroSeguroSocial();
                setSubPantallaVisible(TrabajadorEditViewModel.SubPantallas.DatosGenerales);
                this._tabControl.SetTabError(0);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Lets the general-data child ask the view model to rebuild the title after edits that
        /// change it.
        /// </summary>
        void ucTrabajadorDatosGenerales_ehRefrescarTitulo(object sender, EventArgs e)
        {
            vm.RefrescarTitulo();
        }

        /// <summary>
        /// The two attachment controls share this single bool, so whichever one finishes first
        /// clears it.
        /// </summary>
        void ucImagenes_EmpezarAnimacionEspera(object sender, EventArgs e)
        {
            this.vm.IsBusy = true;
        }

        void ucImagenes_TerminarAnimacionEspera(object sender, EventArgs e)
        {
            this.vm.IsBusy = false;
        }

        void ucArchivos_EmpezarAnimacionEspera(object sender, EventArgs e)
        {
            this.vm.IsBusy = true;
        }

        void ucArchivos_TerminarAnimacionEspera(object sender, EventArgs e)
        {
            this.vm.IsBusy = false;
        }

        /// <summary>
        /// Runs only on the first Loaded event; later ones return at once.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded)
                    return;

                // Must be set before regionalizar, because regionalizar skips styling while loaded
                // is false.
                loaded = true;

                // Attached here instead of in the constructor, and only once thanks to the loaded
                // guard.
                this.KeyUp +=new KeyEventHandler(UcTrabajadorEdit_KeyUp);

                regionalizar();
            }
            catch (Exception error)
            {
                ChWinZalvovexMessageBox chWinZalvovexMessageBox = new ChWinZalvovexMessageBox(Translator.Translate("Error"), error.Message, InformMessageType.Error, InformMessageButton.OK);
                chWinZalvovexMessageBox.Show();
            }
        }

        void UcTrabajadorEdit_KeyUp(object sender, KeyEventArgs e)
        {
            // Maps F4–F8 onto the button handlers with null sender and args, so keyboard and mouse
            // take exactly the same confirmation and save paths; other keys are ignored.
            switch (e.Key)
            {
           
                case Key.F4: // Nuevo
                    buttonNueva_Click(null, null);
                    break;
                case Key.F5: // Refrescar
                    buttonRefresh_Click(null, null);
                    break;
                case Key.F6: // Grabar
                    buttonSave_Click(null, null);
                    break;
                case Key.F7: // Eliminar
                    buttonEliminar_Click(null, null);
                    break;
                case Key.F8: // Cerrar
                    buttonCerrar_Click(null, null);
                    break;
            }
        }

        /// <summary>
        /// The cast runs before the switch, so sender must be a TrabajadorBCtl or null whatever the
        /// pending step, though only "Cargar" uses it.
        /// </summary>
        void vm_ehProcesoDespuesDeGrabar(object sender, EventArgs e)
        {
            TrabajadorBCtl trabajadorBCtl = (TrabajadorBCtl)sender;
            // Example: F4 with unsaved edits and Yes stores "Nuevo", validation passes, the view
            // model saves and raises this event, and the "Nuevo" case clears the form through
            // NuevoTrabajador.
            switch (this.ProcesoDespuesDeGrabar)
            {
                case "Nuevo":
                    NuevoTrabajador();
                    break;
                case "Cargar":
                    CargarTrabajador(trabajadorBCtl);
                    break;

                case "Refrescar":
                    this.vm.RefrescarTrabajador();
                    break;

                case "Regresar":
                    if (this.ButtonCerrarClickEvent != null)
                        this.ButtonCerrarClickEvent(sender, e);
                    break;

                case "Cerrar":
                     this.CerrarVentana(null, null);
                    break;
            }
            
        }

        /// <summary>
        /// Loads the record supplied as sender through the same path used after a save.
        /// </summary>
        void vm_ehCargarTrabajador(object sender, EventArgs e)
        {
            TrabajadorBCtl trabajadorBCtl = (TrabajadorBCtl)sender;
            CargarTrabajador(trabajadorBCtl);
        }
        #endregion
        #region Eventos de controles

        private void buttonNueva_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Short-circuit OR: the first source reporting a change stops the checks. The
                // general-data child is not asked directly; the view model's check stands for it.
                // The same expression appears in buttonRefresh_Click, buttonCerrar_Click and
                // HasDataChanged and must be kept in step.
                if ((vm.ExistenDatosSinGuardar()
                       || this.ucTrabajadorTelefonos.dataChanged()
                       || this.ucTrabajadorObservaciones.dataChanged()
                       || this.ucTrabajadorImputacionCostos.dataChanged()
                       || this.ucTrabajadorReconocimientoMedico.dataChanged()
                       || this.ucTrabajadorCursos.dataChanged()
                       || this.ucImagenes.HasDataChanged() || this.ucArchivos.HasDataChanged()))
                {
                    // Yes/No/Cancel; the Closed handler acts only on Yes and No, so Cancel leaves
                    // the form as it is.
                    ChWinZalvovexMessageBox zalvovexMessageBoxNuevo = new ChWinZalvovexMessageBox(Translator.Translate("Confirmación"), Translator.Translate("Desea guardar los cambios antes de continuar?"), InformMessageType.Question, InformMessageButton.YesNoCancel);
                    zalvovexMessageBoxNuevo.Closed += new EventHandler(zalvovexMessageBoxNuevo_Closed);
                    zalvovexMessageBoxNuevo.Show();
                }
                else
                    NuevoTrabajador();
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox chWinZalvovexMessageBox = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.OK);
                chWinZalvovexMessageBox.Show();
            }
        }

        /// <summary>
        /// On Yes the new form is not created here: "Nuevo" is stored and the save runs, so
        /// NuevoTrabajador only follows if validation passes and the view model reports the save.
        /// On No the edits are dropped at once.
        /// </summary>
        void zalvovexMessageBoxNuevo_Closed(object sender, EventArgs e)
        {
            try
            {
                ChWinZalvovexMessageBox zalvovexMessageBox = sender as ChWinZalvovexMessageBox;
                if (zalvovexMessageBox.Result == MessageBoxResult.Yes)
                {
                    this.ProcesoDespuesDeGrabar = "Nuevo";
                    if (this.ucTrabajadorDatosGenerales.isCodigoPostalNuevo())
                        this.ucTrabajadorDatosGenerales.saveCodigoPostalNuevo();
                    else
                        GrabarTrabajador();

                }
                else if (zalvovexMessageBox.Result == MessageBoxResult.No)
                {
                    NuevoTrabajador();
                }

            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox chWinZalvovexMessageBox = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.OK);
                chWinZalvovexMessageBox.Show();
            }
        }

        private void buttonRefresh_Click(object sender, RoutedEventArgs e)
        {
            // Refresh needs a loaded record, marked by EstadoFormulario being "Edicion"; for a
            // new, unsaved form only an information message is shown.
            if (vm.EstadoFormulario == "Edicion")
            {
                try
                {
                    if ((vm.ExistenDatosSinGuardar()
                        || this.ucTrabajadorTelefonos.dataChanged()
                        || this.ucTrabajadorObservaciones.dataChanged()
                        || this.ucTrabajadorImputacionCostos.dataChanged()
                        || this.ucTrabajadorReconocimientoMedico.dataChanged()
                        || this.ucTrabajadorCursos.dataChanged()
                        || this.ucImagenes.HasDataChanged() || this.ucArchivos.HasDataChanged()))
                    {
                        ChWinZalvovexMessageBox zalvovexMessageBoxRefrescar = new ChWinZalvovexMessageBox(Translator.Translate("Confirmación"), Translator.Translate("Desea guardar los cambios antes de continuar?"), InformMessageType.Question, InformMessageButton.YesNoCancel);
                        zalvovexMessageBoxRefrescar.Closed += new EventHandler(zalvovexMessageBoxRefrescar_Closed);
                        zalvovexMessageBoxRefrescar.Show();
                    }
                    else
                    {
                        // Old tab error marks are cleared before reloading so they don't stay
                        // attached to the freshly read data.
                        this._tabControl.ClearTabErrors();
                        vm.RefrescarTrabajador();
                    }
                }
                catch (Exception ex)
                {
                    ChWinZalvovexMessageBox chWinZalvovexMessageBox = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.OK);
                    chWinZalvovexMessageBox.Show();
                }
            }
            else
            {
                ChWinZalvovexMessageBox chWinZalvovexMessageBox = new ChWinZalvovexMessageBox(Translator.Translate("Información"), Translator.Translate("No hay un cliente seleccionado."), InformMessageType.Information, InformMessageButton.OK);
                chWinZalvovexMessageBox.Show();
            }
        }

        /// <summary>
        /// Yes saves first and refreshes through the "Refrescar" step; No discards edits, clears
        /// error marks and reloads straight away.
        /// </summary>
        void zalvovexMessageBoxRefrescar_Closed(object sender, EventArgs e)
        {
            try
            {
                ChWinZalvovexMessageBox zalvovexMessageBox = sender as ChWinZalvovexMessageBox;
                if (zalvovexMessageBox.Result == MessageBoxResult.Yes)
                {
                    this.ProcesoDespuesDeGrabar = "Refrescar";
                    if (this.ucTrabajadorDatosGenerales.isCodigoPostalNuevo())
                        this.ucTrabajadorDatosGenerales.saveCodigoPostalNuevo();
                    else
                        GrabarTrabajador();
                }
                else if (zalvovexMessageBox.Result == MessageBoxResult.No)
                {
                    this._tabControl.ClearTabErrors();
                    vm.RefrescarTrabajador();
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox chWinZalvovexMessageBox = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.OK);
                chWinZalvovexMessageBox.Show();
            }
        }

        private void buttonEliminar_Click(object sender, RoutedEventArgs e)
        {
            // Deletion is offered only for a loaded record and, unlike the other actions, has no
            // unsaved-changes check.
            if (vm.EstadoFormulario == "Edicion")
            {
                ChWinZalvovexMessageBox zalvovexMessageBoxEliminar = new ChWinZalvovexMessageBox(Translator.Translate("Confirmación"), Translator.Translate("Desea eliminar los datos del trabajador seleccionado?"), InformMessageType.Question, InformMessageButton.YesNo);
                zalvovexMessageBoxEliminar.Closed += new EventHandler(zalvovexMessageBoxEliminar_Closed);
                zalvovexMessageBoxEliminar.Show();
            }
            else
            {
                ChWinZalvovexMessageBox chWinZalvovexMessageBox = new ChWinZalvovexMessageBox(Translator.Translate("Información"), Translator.Translate("No hay un cliente seleccionado."), InformMessageType.Information, InformMessageButton.OK);
                chWinZalvovexMessageBox.Show();
            }
        }

        void zalvovexMessageBoxEliminar_Closed(object sender, EventArgs e)
        {
            ChWinZalvovexMessageBox zalvovexMessageBox = sender as ChWinZalvovexMessageBox;
            if (zalvovexMessageBox.Result == MessageBoxResult.Yes)
            {
                // The event's delegate is passed as it stands now, so only handlers subscribed
                // before this call are included, and it is null when there are none.
                vm.EliminarTrabajador(ehTrabajadorEliminado);
            }
        }

        /// <summary>
        /// Public save with no confirmation; "Cerrar" makes the post-save step invoke
        /// CerrarVentana.
        /// </summary>
        public void SaveAndClose()
        {
            this.ProcesoDespuesDeGrabar = "Cerrar";
            if (this.ucTrabajadorDatosGenerales.isCodigoPostalNuevo())
                this.ucTrabajadorDatosGenerales.saveCodigoPostalNuevo();
            else
                GrabarTrabajador();
        }

        /// <summary>
        /// "Cargar" makes the post-save step reload the record the view model passes back as
        /// sender, so the screen shows what was stored.
        /// </summary>
        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            this.ProcesoDespuesDeGrabar = "Cargar";
            // A pending new postal code is stored first; GrabarTrabajador then runs from the
            // OnNotifyCPostalSaved handler instead of here.
            if (this.ucTrabajadorDatosGenerales.isCodigoPostalNuevo())
                this.ucTrabajadorDatosGenerales.saveCodigoPostalNuevo();
            else
                GrabarTrabajador();
        }

        void ucTrabajadorDatosGenerales_OnNotifyCPostalSaved(CodigoPostalInfo codigoPostalInfo)
        {
            GrabarTrabajador();
        }

        /// <summary>
        /// Every check runs with no early exit, so all failing tabs get marked, and each failure
        /// calls setSubPantallaVisible, leaving the last failing tab on screen. Example: if tab 1
        /// and tab 5 both fail, both are flagged, tab 5 is shown and the view model is never
        /// called.
        /// </summary>
        private void GrabarTrabajador()
        {
            // Marks from the previous attempt are removed first so only the current failures stay
            // flagged.
            this._tabControl.ClearTabErrors();

            try
            {


                Boolean errorFound = false;

                // setSubPantallaVisible also creates the tab control if needed before SetTabError
                // uses it.
                if (!this.ucTrabajadorDatosGenerales.dataOk())
                {
                    setSubPantallaVisible(TrabajadorEditViewModel.SubPantallas.DatosGenerales);
                    this._tabControl.SetTabError(0, Translator.Translate("Debe rellenar los campos que estan marcados con fondo rojo"));
                    errorFound = true;
                }

                if (!this.ucTrabajadorTelefonos.dataOk())
                {
                    setSubPantallaVisible(TrabajadorEditViewModel.SubPantallas.Telefonos);
                    this._tabControl.SetTabError(1);
                    errorFound = true;
                }

                if (!this.ucTrabajadorObservaciones.dataOk())
                {
                    setSubPantallaVisible(TrabajadorEditViewModel.SubPantallas.Observaciones);
                    this._tabControl.SetTabError(2);
                    errorFound = true;
                }

                if (!this.ucTrabajadorImputacionCostos.dataOk())
                {
                    setSubPantallaVisible(TrabajadorEditViewModel.SubPantallas.ImputacionCostos);
                    if (!this.ucTrabajadorImputacionCostos.ListaEmpresasVacia())
                        this._tabControl.SetTabError(3, Translator.Translate("El trabajador debe estar asociado a una empresa"));
                    else
                        this._tabControl.SetTabError(3, Translator.Translate("Debe rellenar los campos que estan marcados con fondo rojo"));
                    errorFound = true;
                }

                if (!this.ucTrabajadorReconocimientoMedico.dataOk())
                {
                    setSubPantallaVisible(TrabajadorEditViewModel.SubPantallas.ReconocimientMedico);
                    this._tabControl.SetTabError(4);
                    errorFound = true;
                }

                if (!this.ucTrabajadorCursos.dataOk())
                {
                    setSubPantallaVisible(TrabajadorEditViewModel.SubPantallas.Cursos);
                    this._tabControl.SetTabError(5);
                    errorFound = true;
                }

                // The attachment controls report problems with HasDataError, a positive flag, so
                // there is no negation here unlike the dataOk checks.
                if (this.ucImagenes.HasDataError())
                {
                    setSubPantallaVisible(TrabajadorEditViewModel.SubPantallas.Imagenes);
                    this._tabControl.SetTabError(6);
                    errorFound = true;
                }

                if (this.ucArchivos.HasDataError())
                {
                    setSubPantallaVisible(TrabajadorEditViewModel.SubPantallas.Archivos);
                    this._tabControl.SetTabError(7);
                    errorFound = true;
                }

                // Only a fully valid form reaches the view model; what happens afterwards is
                // decided in vm_ehProcesoDespuesDeGrabar from ProcesoDespuesDeGrabar.
                if (!errorFound)
                    vm.GrabarTrabajador(ehTrabajadorGrabado);
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox chWinZalvovexMessageBox = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.OK);
                chWinZalvovexMessageBox.Show();
            }
        }




        /// <summary>
        /// With nothing unsaved the close event is raised at once, passing the original sender and
        /// args (both null when reached from F8).
        /// </summary>
        private void buttonCerrar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if ((vm.ExistenDatosSinGuardar()
                        || this.ucTrabajadorTelefonos.dataChanged()
                        || this.ucTrabajadorObservaciones.dataChanged()
                        || this.ucTrabajadorImputacionCostos.dataChanged()
                        || this.ucTrabajadorReconocimientoMedico.dataChanged()
                        || this.ucTrabajadorCursos.dataChanged()
                        || this.ucImagenes.HasDataChanged() || this.ucArchivos.HasDataChanged()))
                {
                    ChWinZalvovexMessageBox zalvovexMessageBoxRegresar = new ChWinZalvovexMessageBox(Translator.Translate("Confirmación"), Translator.Translate("Desea guardar los cambios antes de continuar?"), InformMessageType.Question, InformMessageButton.YesNoCancel);
                    zalvovexMessageBoxRegresar.Closed += new EventHandler(zalvovexMessageBoxRegresar_Closed);
                    zalvovexMessageBoxRegresar.Show();
                }
                else
                {
                    if (this.ButtonCerrarClickEvent != null)
                        this.ButtonCerrarClickEvent(sender, e);
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox chWinZalvovexMessageBox = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.OK);
                chWinZalvovexMessageBox.Show();
            }
        }

        /// <summary>
        /// Yes defers leaving until after a successful save through the "Regresar" step; No leaves
        /// without saving, passing the dialog as sender.
        /// </summary>
        void zalvovexMessageBoxRegresar_Closed(object sender, EventArgs e)
        {
            try
            {
                ChWinZalvovexMessageBox zalvovexMessageBox = sender as ChWinZalvovexMessageBox;
                if (zalvovexMessageBox.Result == MessageBoxResult.Yes)
                {
                    this.ProcesoDespuesDeGrabar = "Regresar";
                    if (this.ucTrabajadorDatosGenerales.isCodigoPostalNuevo())
                        this.ucTrabajadorDatosGenerales.saveCodigoPostalNuevo();
                    else
                        GrabarTrabajador();
                }
                else if (zalvovexMessageBox.Result == MessageBoxResult.No)
                {
                    if (this.ButtonCerrarClickEvent != null)
                        this.ButtonCerrarClickEvent(sender, e);
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox chWinZalvovexMessageBox = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.OK);
                chWinZalvovexMessageBox.Show();
            }
        }

        #endregion
        #region Métodos Añadidos


        /// <summary>
        /// Public form of the unsaved-changes test, with the same sources and order as the one used
        /// before Nuevo, Refrescar and Cerrar.
        /// </summary>
        public Boolean HasDataChanged()
        {
            if ((vm.ExistenDatosSinGuardar()
                        || this.ucTrabajadorTelefonos.dataChanged()
                        || this.ucTrabajadorObservaciones.dataChanged()
                        || this.ucTrabajadorImputacionCostos.dataChanged()
                        || this.ucTrabajadorReconocimientoMedico.dataChanged()
                        || this.ucTrabajadorCursos.dataChanged()
                        || this.ucImagenes.HasDataChanged() || this.ucArchivos.HasDataChanged()))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Pone visible la sub-pantalla enviada como parámetro
        /// </summary>
        /// <param name="subp">Sub-pantalla a poner visible</param>
        private void setSubPantallaVisible(TrabajadorEditViewModel.SubPantallas subp)
        {
            // Ensures the tab control exists, so callers may use _tabControl right after this
            // call.
            createUcTabControl();

            // Each sub-screen maps to the index given by the addTab order; Listados has no tab and
            // changes nothing.
            switch (subp)
            {
                case TrabajadorEditViewModel.SubPantallas.DatosGenerales:
                    this._tabControl.mostrarTab(0);
                    break;
                case TrabajadorEditViewModel.SubPantallas.Telefonos:
                    this._tabControl.mostrarTab(1);
                    break;
                case TrabajadorEditViewModel.SubPantallas.Observaciones:
                    this._tabControl.mostrarTab(2);
                    break;
                case TrabajadorEditViewModel.SubPantallas.ImputacionCostos:
                    this._tabControl.mostrarTab(3);
                    break;
                case TrabajadorEditViewModel.SubPantallas.ReconocimientMedico:
                    this._tabControl.mostrarTab(4);
                    break;
                case TrabajadorEditViewModel.SubPantallas.Cursos:
                    this._tabControl.mostrarTab(5);
                    break;
                case TrabajadorEditViewModel.SubPantallas.Imagenes:
                    this._tabControl.mostrarTab(6);
                    break;
                case TrabajadorEditViewModel.SubPantallas.Archivos:
                    this._tabControl.mostrarTab(7);
                    break;
                case TrabajadorEditViewModel.SubPantallas.Listados:
                    break;
              
            }
        }

               public void CargarTrabajador(TrabajadorBCtl trabajadorBCtl)
        {
            try
            {
                // Busy is set first; the outer catch only clears it and swallows the exception
                // without a message.
                vm.IsBusy = true;

                try
                {
                    // Building the tab control here lets a record load before any tab has been
                    // shown.
                    createUcTabControl();

                    // prenderTab is called on the attachment tabs 6 and 7, which NuevoTrabajador
                    // passes to apagarTab, so those tabs differ between a loaded record and a new
                    // one.
                    this._tabControl.prenderTab(6);
                    this._tabControl.prenderTab(7);

                }
                catch (Exception unError)
                {
                    ChWinZalvovexMessageBox chWinZalvovexMessageBox = new ChWinZalvovexMessageBox(Translator.Translate("Error"), unError.Message, InformMessageType.Error, InformMessageButton.OK);
                    chWinZalvovexMessageBox.Show();
                    // This return skips the loading below and the CargaTerminada call.
                    return;
                }


                this._tabControl.ClearTabErrors();

                // The view model takes the record first, then each child loads from the same
                // TrabajadorBCtl; vm.CargaTerminada runs only once all eight have loaded.
                vm.CargarTrabajador(trabajadorBCtl);
                this.ucTrabajadorDatosGenerales.loadTrabajadorBCtl(trabajadorBCtl);
                this.ucTrabajadorTelefonos.loadGridTelefonos(trabajadorBCtl);
                this.ucTrabajadorObservaciones.loadGridObservaciones(trabajadorBCtl);
                this.ucTrabajadorImputacionCostos.loadGridImputacion(trabajadorBCtl);
                this.ucTrabajadorReconocimientoMedico.loadGridReconocimientoMedico(trabajadorBCtl);
                this.ucTrabajadorCursos.loadGridCursos(trabajadorBCtl);
                this.ucImagenes.LoadGrid(trabajadorBCtl);
                this.ucArchivos.LoadGrid(trabajadorBCtl);

                vm.CargaTerminada();
            }
            catch
            {
                vm.IsBusy = false;
            }
        }

        public void NuevoTrabajador()
        {
            // EsperarCarga comes before any tab work, and the closing CargaTerminada call pairs
            // with it.
            vm.EsperarCarga();


            try
            {
                // Shows tab 0 for the new entry and creates the tab control on first use.
                setSubPantallaVisible(TrabajadorEditViewModel.SubPantallas.DatosGenerales);
                this._tabControl.apagarTab(6);
                this._tabControl.apagarTab(7);

            }

            catch (Exception unError)
            {
                ChWinZalvovexMessageBox chWinZalvovexMessageBox = new ChWinZalvovexMessageBox(Translator.Translate("Error"), unError.Message, InformMessageType.Error, InformMessageButton.OK);
                chWinZalvovexMessageBox.Show();
                return;
            }


            this._tabControl.ClearTabErrors();

            // vm.NuevoTrabajador must run before the resets because every child is reset against
            // vm.trabajadorBCtl as it stands after that call.
            vm.NuevoTrabajador();
            this.ucTrabajadorDatosGenerales.reset(vm.trabajadorBCtl);
            this.ucTrabajadorTelefonos.reset(vm.trabajadorBCtl);
            this.ucTrabajadorObservaciones.reset(vm.trabajadorBCtl);
            this.ucTrabajadorImputacionCostos.reset(vm.trabajadorBCtl);
            this.ucTrabajadorReconocimientoMedico.reset(vm.trabajadorBCtl);
            this.ucTrabajadorCursos.reset(vm.trabajadorBCtl);
            this.ucImagenes.ResetGrid(vm.trabajadorBCtl);
            this.ucArchivos.ResetGrid(vm.trabajadorBCtl);

            CargaTerminada();
        }

        /// <summary>
        /// EsperarCarga and CargaTerminada let a host start and end the view model's loading phase
        /// without reaching the view model itself.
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
        /// Delegates to the general-data child, which holds the postal code data.
        /// </summary>
        public CodigoPostalInfo getCodigoPostalInfo()
        {
            return ucTrabajadorDatosGenerales.getCodigoPostalInfo();
        }
        #endregion
        #region "Metodos del interface IUserControlManager"


        /// <summary>
        /// The first call builds the tabs and adds them to Contenido; later calls only reapply the
        /// ScreenManager transition type, time and enabled flag, so changed animation settings take
        /// effect on the next tab switch.
        /// </summary>
        public void createUcTabControl()
        {
            try
            {
                if (_tabControl != null)
                {
                    this._tabControl.setTransition(ScreenManager.Instance.AnimacionEdicionTabsTipo,
                             ScreenManager.Instance.AnimacionEdicionTabsTiempo,
                             ScreenManager.Instance.AnimacionesHabilitadas);

                    return;
                }

                _tabControl = new UcTabTransitionControl(ScreenManager.Instance.AnimacionEdicionTabsTipo,
                                                          ScreenManager.Instance.AnimacionEdicionTabsTiempo,
                                                          ScreenManager.Instance.AnimacionesHabilitadas);


                // This addTab order fixes the indexes 0–7 used by setSubPantallaVisible,
                // SetTabError, prenderTab and apagarTab.
                _tabControl.addTab(Utility.Translator.Translate("Datos Generales"), "datosGenerales.png", ucTrabajadorDatosGenerales);
                _tabControl.addTab(Utility.Translator.Translate("Telefonos"), "telefono.png", ucTrabajadorTelefonos);
                _tabControl.addTab(Utility.Translator.Translate("Observaciones"), "observaciones.png", ucTrabajadorObservaciones);
                _tabControl.addTab(Utility.Translator.Translate("Imputacion de Costos"), "imputacionDeCostos.png", ucTrabajadorImputacionCostos);
                _tabControl.addTab(Utility.Translator.Translate("Historial Medico"), "historiaMedica.png", ucTrabajadorReconocimientoMedico);
                _tabControl.addTab(Utility.Translator.Translate("Cursos"), "cursos.png", ucTrabajadorCursos);
                _tabControl.addTab(Utility.Translator.Translate("Imágenes"), "imagenesAdjuntas.png", ucImagenes);
                _tabControl.addTab(Utility.Translator.Translate("Documentos"), "documentosAdjuntos.png", ucArchivos);

                Contenido.Children.Add(_tabControl);

            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox error = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.OK);
                error.Show();
            }

        }

        /// <summary>
        /// Always reports true and releases nothing; the child controls and event subscriptions
        /// stay as they are.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }
        /// <summary>
        /// Returns the control's Name as set in XAML or by the host.
        /// </summary>
        public string getName()
        {
            return this.Name.ToString();
        }

        /// <summary>
        /// Styling walks this.Content only after the first Loaded event; calls made earlier do
        /// nothing.
        /// </summary>
        public void regionalizar()
        {
            if (loaded)
                Estilos.Estilizar.recorrerControles(this.Content);               
        }

        /// <summary>
        /// Set and read by the host through IUserControlManager; this class never reads it.
        /// </summary>
        public string ScreenId { get; set; }

        /// <summary>
        /// Required by IUserControlManager; this screen has no tile view, so the body is empty.
        /// </summary>
        public void cambiarAnimacionTileView()
        {
            
        }
        #endregion
    }

}
