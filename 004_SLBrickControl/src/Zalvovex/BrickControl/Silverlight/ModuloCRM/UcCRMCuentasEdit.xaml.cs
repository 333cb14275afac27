/*
 * Edits one CRM account by showing eight sub-controls as tabs and passing loading, saving and
 * deleting to a view model taken from the XAML resources. The tab host is built lazily, and its
 * tab order fixes the indices used for selecting tabs and marking errors. New, refresh and close
 * first check six of the sub-controls for unsaved changes and ask whether to save. A save first
 * stores any new postal codes in the general-data tab and only then validates and saves the
 * account. After the view model finishes saving, it raises an event, and the string in
 * ProcesoDespuesDeGrabar decides what happens next: a new account, a reload, closing the screen,
 * or nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Utility;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.BrickControl.Silverlight.UserControls;
using Zalvovex.BrickControl.Silverlight.ModuloCRM;
using Zalvovex.BrickControl.Silverlight.ModuloCRM.Cuentas;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public partial class UcCRMCuentasEdit : UserControl, IUserControlManager
    {
        /// <summary>
        /// View model taken from the "ViewModel" XAML resource in both constructors and given this
        /// control's Dispatcher. It holds the account object (objCRMCuenta), the form state, the
        /// title and the busy flag.
        /// </summary>
        private CRMCuentasEditViewModel vm;

        /// <summary>
        /// Raised when the user leaves the screen: directly from buttonCerrar_Click when nothing
        /// changed, after "No" in the save prompt, or after a save when ProcesoDespuesDeGrabar is
        /// "Regresar". The sender may be null when triggered from the F8 key.
        /// </summary>
        public event EventHandler ButtonCerrarClickEvent;
        /// <summary>
        /// Raised only from the "Cerrar" after-save step, which SaveAndClose selects.
        /// </summary>
        public event EventHandler CerrarVentana;
        /// <summary>
        /// Its current delegate is passed to vm.GrabarCuenta, so subscribers must be attached
        /// before a save starts to be included.
        /// </summary>
        public event EventHandler ehCuentaGrabado;
        /// <summary>
        /// Its current delegate is passed to vm.EliminarCuenta when the user confirms deletion.
        /// </summary>
        public event EventHandler ehCuentaEliminado;

        /// <summary>
        /// Selects the step vm_ehProcesoDespuesDeGrabar runs after a save: "Nuevo", "Refrescar",
        /// "Regresar", "Cargar" or "Cerrar". It is set just before each save chain starts. The
        /// initial empty value, or any other value, runs nothing.
        /// </summary>
        public string ProcesoDespuesDeGrabar = "";

        // Subpestañas de edición del cuentas
        private UcCRMCuentasDatosGenerales ucCuentasDatosGenerales;
        /// <summary>
        /// Tab 5 of the tab host.
        /// </summary>
        private UcCRMCuentasNotas ucCuentasNotas;
        /// <summary>
        /// Tab 2. It is only filled and reset, and it is not part of the unsaved-change or
        /// validation checks.
        /// </summary>
        private UcCRMCuentasOportunidades ucCuentasOportunidades;
        /// <summary>
        /// Tab 3. Like oportunidades, it is not included in the unsaved-change or validation
        /// checks.
        /// </summary>
        private UcCRMCuentasActividades ucCuentasActividades;
        /// <summary>
        /// Tab 4. It is included in both the change checks and the validation.
        /// </summary>
        private UcCRMCuentasAsociadas ucCuentasAsociadas;
        /// <summary>
        /// Tab 7. It is built from the same "CRMCUENTA" argument as the images control and differs
        /// only in TipoAdjunto "Otros".
        /// </summary>
        private UcArchivosAdjuntos ucCuentasArchivos;
        /// <summary>
        /// Tab 6. Its TipoAdjunto is "Imagen". Its wait-animation events drive vm.IsBusy.
        /// </summary>
        private UcArchivosAdjuntos ucCuentasImagenes;
        /// <summary>
        /// Tab 1. It is validated for both data errors and the single-principal-contact rule.
        /// </summary>
        private UcCRMCuentasContactos ucCuentasContactos;

        /// <summary>
        /// Guards UserControl_Loaded so the KeyUp handler is attached only once even if Loaded
        /// fires again. It also keeps regionalizar from styling before the first load.
        /// </summary>
        bool loaded;

        /// <summary>
        /// Null until createUcTabControl runs. Members that call it directly, such as the refresh
        /// path, rely on it having been built already. The parameterless constructor does not build
        /// it.
        /// </summary>
        private UcTabTransitionControl _tabControl;

        #region Constructores

        /// <summary>
        /// Builds the screen with no account loaded. The tab host is created later, on the first
        /// createUcTabControl call made through setSubPantallaVisible or CargarCuenta.
        /// </summary>
        public UcCRMCuentasEdit()
        {
            InitializeComponent();

            // The view model must be read from the resources after InitializeComponent, because
            // the resource dictionary is filled from XAML there.
            this.vm = (CRMCuentasEditViewModel)this.Resources["ViewModel"];
            this.vm.init(this.Dispatcher);

            // regionalizar is called on the general-data control right after construction, before
            // it is placed in any tab.
            ucCuentasDatosGenerales = new UcCRMCuentasDatosGenerales();
            ucCuentasDatosGenerales.regionalizar();
            // These two handlers continue a save after a new postal code has been stored, so the
            // account is saved only after its postal codes exist.
            ucCuentasDatosGenerales.OnNotifyCPostalUnoSaved += new UcCRMCuentasDatosGenerales.OnNotifyCPostalSavedHandler(ucCuentasDatosGenerales_OnNotifyCPostalUnoSaved);
            ucCuentasDatosGenerales.OnNotifyCPostalDosSaved += new UcCRMCuentasDatosGenerales.OnNotifyCPostalSavedHandler(ucCuentasDatosGenerales_OnNotifyCPostalDosSaved);

            ucCuentasNotas = new UcCRMCuentasNotas();
            ucCuentasContactos = new UcCRMCuentasContactos();
            ucCuentasOportunidades = new UcCRMCuentasOportunidades();
            ucCuentasActividades = new UcCRMCuentasActividades();
            ucCuentasAsociadas = new UcCRMCuentasAsociadas();
            // Both attachment controls share one wait indicator through vm.IsBusy, so either one
            // can turn it on or off.
            ucCuentasImagenes = new UcArchivosAdjuntos("CRMCUENTA");
            ucCuentasImagenes.EmpezarAnimacionEspera += new EventHandler(ucCuentasImagenes_EmpezarAnimacionEspera);
            ucCuentasImagenes.TerminarAnimacionEspera += new EventHandler(ucCuentasImagenes_TerminarAnimacionEspera);
            ucCuentasImagenes.TipoAdjunto = "Imagen";
            ucCuentasArchivos = new UcArchivosAdjuntos("CRMCUENTA");
            ucCuentasArchivos.EmpezarAnimacionEspera += new EventHandler(ucCuentasArchivosAdjuntos_EmpezarAnimacionEspera);
            ucCuentasArchivos.TerminarAnimacionEspera += new EventHandler(ucCuentasArchivosAdjuntos_TerminarAnimacionEspera);
            ucCuentasArchivos.TipoAdjunto = "Otros";

            // The general-data control reports title text as the event sender, and that text is
            // forwarded to vm.RefrescarTitulo.
            this.ucCuentasDatosGenerales.ehRefrescarTitulo += new EventHandler(ucCuentasDatosGenerales_ehRefrescarTitulo);

            //EventoCuenta
            this.vm.ehProcesoDespuesDeGrabar += new EventHandler(vm_ehProcesoDespuesDeGrabar);
            // ehCargarCuenta and ehProcesoDespuesDeGrabar both pass the account object as the
            // sender, which the handlers cast to CrmCuentas.
            this.vm.ehCargarCuenta += new EventHandler(vm_ehCargarCuenta);
            this.vm.ehObjetoNuevoCreado += new EventHandler(vm_ehObjetoNuevoCreado);
            // The view model raises this when a duplicate code is found.
            this.vm.ehExisteCodigo += new EventHandler(vm_ExisteCodigo);
            this.loaded = false;
        }

        /// <summary>
        /// Builds the screen and at once loads the account whose Codigo is idCuenta. The setup
        /// matches the parameterless constructor, except that the tab host is created before the
        /// refresh starts.
        /// </summary>
        public UcCRMCuentasEdit(Int64 idCuenta)
        {
            InitializeComponent();

            this.vm = (CRMCuentasEditViewModel)this.Resources["ViewModel"];
            this.vm.init(this.Dispatcher);

            ucCuentasDatosGenerales = new UcCRMCuentasDatosGenerales();
            ucCuentasDatosGenerales.regionalizar();
            ucCuentasDatosGenerales.OnNotifyCPostalUnoSaved += new UcCRMCuentasDatosGenerales.OnNotifyCPostalSavedHandler(ucCuentasDatosGenerales_OnNotifyCPostalUnoSaved);
            ucCuentasDatosGenerales.OnNotifyCPostalDosSaved += new UcCRMCuentasDatosGenerales.OnNotifyCPostalSavedHandler(ucCuentasDatosGenerales_OnNotifyCPostalDosSaved);

            ucCuentasNotas = new UcCRMCuentasNotas();
            ucCuentasContactos = new UcCRMCuentasContactos();
            ucCuentasOportunidades = new UcCRMCuentasOportunidades();
            ucCuentasActividades = new UcCRMCuentasActividades();
            ucCuentasAsociadas = new UcCRMCuentasAsociadas();
            ucCuentasImagenes = new UcArchivosAdjuntos("CRMCUENTA");
            ucCuentasImagenes.EmpezarAnimacionEspera += new EventHandler(ucCuentasImagenes_EmpezarAnimacionEspera);
            ucCuentasImagenes.TerminarAnimacionEspera += new EventHandler(ucCuentasImagenes_TerminarAnimacionEspera);
            ucCuentasImagenes.TipoAdjunto = "Imagen";
            ucCuentasArchivos = new UcArchivosAdjuntos("CRMCUENTA");
            ucCuentasArchivos.EmpezarAnimacionEspera += new EventHandler(ucCuentasArchivosAdjuntos_EmpezarAnimacionEspera);
            ucCuentasArchivos.TerminarAnimacionEspera += new EventHandler(ucCuentasArchivosAdjuntos_TerminarAnimacionEspera);
            ucCuentasArchivos.TipoAdjunto = "Otros";

            this.ucCuentasDatosGenerales.ehRefrescarTitulo += new EventHandler(ucCuentasDatosGenerales_ehRefrescarTitulo);

            //EventoCuenta
            this.vm.ehProcesoDespuesDeGrabar += new EventHandler(vm_ehProcesoDespuesDeGrabar);
            this.vm.ehCargarCuenta += new EventHandler(vm_ehCargarCuenta);
            this.vm.ehObjetoNuevoCreado += new EventHandler(vm_ehObjetoNuevoCreado);
            this.vm.ehExisteCodigo += new EventHandler(vm_ExisteCodigo);

            // The tab host is created before RefrescarCuenta, because loading an account later
            // uses _tabControl.
            createUcTabControl();

            // The id is written into the view model's current account object, and RefrescarCuenta
            // then reloads using it.
            vm.objCRMCuenta.Codigo = idCuenta;
            vm.RefrescarCuenta();

            this.loaded = false;
        }

        #endregion

        #region Metodos

        #region Eventos

        /// <summary>
        /// Called with the duplicate code as the sender. A non-string sender becomes null through
        /// the "as" cast. It switches to the general-data tab and marks tab 0 as in error. Any
        /// exception is handed to vm.InformException instead of a message box.
        /// </summary>
        void vm_ExisteCodigo(object sender, EventArgs e)
        {
            try
            {
                ucCuentasDatosGenerales.NotificaExisteCodigo(sender as string);
                setSubPantallaVisible(CRMCuentasEditViewModel.SubPantallas.DatosGenerales);
                _tabControl.SetTabError(0);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        void ucCuentasDatosGenerales_ehRefrescarTitulo(object sender, EventArgs e)
        {
            // A hard cast, so a non-string sender raises InvalidCastException here.
            String valorRetorno = (String)sender;
            vm.RefrescarTitulo(valorRetorno);
        }

        private void ucCuentasImagenes_EmpezarAnimacionEspera(object sender, EventArgs e)
        {
            this.vm.IsBusy = true;
        }
        private void ucCuentasImagenes_TerminarAnimacionEspera(object sender, EventArgs e)
        {
            this.vm.IsBusy = false;
        }

        private void ucCuentasArchivosAdjuntos_EmpezarAnimacionEspera(object sender, EventArgs e)
        {
            this.vm.IsBusy = true;
        }
        private void ucCuentasArchivosAdjuntos_TerminarAnimacionEspera(object sender, EventArgs e)
        {
            this.vm.IsBusy = false;
        }

        /// <summary>
        /// On the first load only, it attaches the function-key handler and applies styling. On
        /// later Loaded events it returns at once.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.loaded)
                    return;

                // Set before regionalizar, because regionalizar returns early while loaded is
                // false.
                this.loaded = true;
                this.KeyUp += new KeyEventHandler(UcCuentasEdit_KeyUp);

                this.regionalizar();

            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox errorMsg = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                errorMsg.Show();
                return;
            }
        }

        /// <summary>
        /// Function keys map to the toolbar actions: F4 new, F5 refresh, F6 save, F7 delete, F8
        /// close. Each handler is called with a null sender and null arguments, and any other key
        /// is ignored.
        /// </summary>
        void UcCuentasEdit_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case (Key.F4):
                    {  
                        buttonNueva_Click(null, null);
                        break;
                    }
                case (Key.F5):
                    {
                        buttonRefresh_Click(null, null);
                        break;
                    }
                case (Key.F6):
                    {
                        buttonSave_Click(null, null);
                        break;
                    }
                case (Key.F7):
                    {
                        buttonEliminar_Click(null, null);
                        break;
                    }
                case (Key.F8):
                    {
                        buttonCerrar_Click(null, null);
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Runs after the view model reports a finished save, with the saved account as the sender.
        /// It does the step chosen in ProcesoDespuesDeGrabar. For example, buttonSave_Click sets
        /// "Cargar", so the saved account is reloaded into every tab through CargarCuenta.
        /// </summary>
        void vm_ehProcesoDespuesDeGrabar(object sender, EventArgs e)
        {
            CrmCuentas objCuenta = (CrmCuentas)sender;

            switch (ProcesoDespuesDeGrabar)
            {
                case ("Nuevo"):
                    {
                        this.NuevoCuenta();
                        break;
                    }
                case ("Refrescar"):
                    {
                        vm.RefrescarCuenta();
                        break;
                    }
                case ("Regresar"):
                    {
                        if (ButtonCerrarClickEvent != null)
                            ButtonCerrarClickEvent(sender, e);
                        break;
                    }
                case ("Cargar"):
                    {
                        CargarCuenta(objCuenta);
                        break;
                    }
                case ("Cerrar"):
                    {
                        // The handler is called with null arguments.
                        CerrarVentana(null, null);
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Reloads every tab from the account the view model loaded, for example after
        /// RefrescarCuenta.
        /// </summary>
        void vm_ehCargarCuenta(object sender, EventArgs e)
        {
            CrmCuentas objCuenta = (CrmCuentas)sender;

            CargarCuenta(objCuenta);
        }

        /// <summary>
        /// If none of the six tracked parts (view model, images, documents, notes, contacts,
        /// associated accounts) has changes, it starts a new account at once. Otherwise it asks
        /// Yes/No/Cancel, with Cancel focused, and continues in zalvovexMessageBoxNuevo_Closed.
        /// </summary>
        private void buttonNueva_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!vm.HasDataChanged() && !ucCuentasImagenes.HasDataChanged() && !ucCuentasArchivos.HasDataChanged()
                        && !ucCuentasNotas.HasDataChanged() && !ucCuentasContactos.HasDataChanged() && !ucCuentasAsociadas.HasDataChanged())
                {
                    NuevoCuenta();
                }
                else
                {
                    ChWinZalvovexMessageBox zalvovexMessageBoxNuevo = new ChWinZalvovexMessageBox(Translator.Translate("Confirmación"), Translator.Translate("¿Desea guardar los cambios antes de continuar?"),
                                                        Constantes.InformMessageType.Question, Constantes.InformMessageButton.YesNoCancel,
                                                        ChWinZalvovexMessageBox.FocusButton.Cancel, false);
                    zalvovexMessageBoxNuevo.Closed += new EventHandler(zalvovexMessageBoxNuevo_Closed);
                    zalvovexMessageBoxNuevo.Show();
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox errorMsg = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                errorMsg.Show();
                return;
            }
        }

        /// <summary>
        /// Yes saves first and starts a new account afterwards through the "Nuevo" after-save step.
        /// No discards the changes and starts a new account. Cancel, or any other result, does
        /// nothing.
        /// </summary>
        private void zalvovexMessageBoxNuevo_Closed(object sender, EventArgs e)
        {
            try
            {
                ChWinZalvovexMessageBox zalvovexMessageBox = (sender as ChWinZalvovexMessageBox);

                if (zalvovexMessageBox.Result == MessageBoxResult.Yes)
                {
                    ProcesoDespuesDeGrabar = "Nuevo";

                    // Only one of the three save starters runs here. If postal code one is new,
                    // the rest of the save continues from its saved handler, so GrabarCuenta is
                    // not called directly in that case.
                    if (ucCuentasDatosGenerales.isCodigoPostalUnoNuevo())
                    {
                        ucCuentasDatosGenerales.saveCodigoPostalUnoNuevo();
                    }
                    else if (ucCuentasDatosGenerales.isCodigoPostalDosNuevo())
                    {
                        ucCuentasDatosGenerales.saveCodigoPostalDosNuevo();
                    }
                    else
                    {
                        GrabarCuenta();
                    }
                }
                else if (zalvovexMessageBox.Result == MessageBoxResult.No)
                {
                    NuevoCuenta();
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox errorMsg = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                errorMsg.Show();
                return;
            }
        }

        /// <summary>
        /// Only allowed while the form is in the "Edicion" state, meaning an account is loaded.
        /// Otherwise it shows a warning and stops. Unchanged data is reloaded at once, while
        /// changes lead to the save prompt.
        /// </summary>
        private void buttonRefresh_Click(object sender, RoutedEventArgs e)
        {
            if (vm.EstadoFormulario != "Edicion")
            {
                ChWinZalvovexMessageBox zalvovexMessageBoxRefresco = new ChWinZalvovexMessageBox(Translator.Translate("Información"), Translator.Translate("No hay una cuenta seleccionada."), Constantes.InformMessageType.Warning, Constantes.InformMessageButton.Ok);
                zalvovexMessageBoxRefresco.Show();
                return;
            }

            try
            {
                if (!vm.HasDataChanged() && !ucCuentasImagenes.HasDataChanged() && !ucCuentasArchivos.HasDataChanged()
                        && !ucCuentasNotas.HasDataChanged() && !ucCuentasContactos.HasDataChanged() && !ucCuentasAsociadas.HasDataChanged())
                {
                    // Error markers are cleared before reloading, so flags from an earlier failed
                    // save do not stay on the fresh data.
                    _tabControl.ClearTabErrors();
                    vm.RefrescarCuenta();
                }
                else
                {
                    ChWinZalvovexMessageBox zalvovexMessageBoxRefrescar = new ChWinZalvovexMessageBox(Translator.Translate("Confirmación"), Translator.Translate("¿Desea guardar los cambios antes de continuar?"),
                                                                Constantes.InformMessageType.Question, Constantes.InformMessageButton.YesNoCancel);
                    zalvovexMessageBoxRefrescar.Closed += new EventHandler(zalvovexMessageBoxRefrescar_Closed);
                    zalvovexMessageBoxRefrescar.Show();
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox errorMsg = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                errorMsg.Show();
                return;
            }
        }

        /// <summary>
        /// Yes saves and then reloads through "Refrescar". No clears the error markers and reloads,
        /// dropping the changes. Cancel does nothing.
        /// </summary>
        private void zalvovexMessageBoxRefrescar_Closed(object sender, EventArgs e)
        {
            try
            {
                ChWinZalvovexMessageBox zalvovexMessageBox = (sender as ChWinZalvovexMessageBox);

                if (zalvovexMessageBox.Result == MessageBoxResult.Yes)
                {
                    ProcesoDespuesDeGrabar = "Refrescar";

                    if (ucCuentasDatosGenerales.isCodigoPostalUnoNuevo())
                    {
                        ucCuentasDatosGenerales.saveCodigoPostalUnoNuevo();
                    }
                    else if (ucCuentasDatosGenerales.isCodigoPostalDosNuevo())
                    {
                        ucCuentasDatosGenerales.saveCodigoPostalDosNuevo();
                    }
                    else
                    {
                        GrabarCuenta();
                    }
                }
                else if (zalvovexMessageBox.Result == MessageBoxResult.No)
                {
                    _tabControl.ClearTabErrors();
                    vm.RefrescarCuenta();
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox errorMsg = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                errorMsg.Show();
                return;
            }
        }

        /// <summary>
        /// Deletion needs a loaded account ("Edicion" state) and a Yes/No confirmation. The removal
        /// itself happens in zalvovexMessageBoxEliminar_Closed.
        /// </summary>
        private void buttonEliminar_Click(object sender, RoutedEventArgs e)
        {
            if (vm.EstadoFormulario != "Edicion")
            {
                ChWinZalvovexMessageBox zalvovexMessageBoxEliminar = new ChWinZalvovexMessageBox(Translator.Translate("Información"), Translator.Translate("No hay una cuenta seleccionada."), Constantes.InformMessageType.Warning, Constantes.InformMessageButton.Ok);
                zalvovexMessageBoxEliminar.Show();
            }
            else
            {
                ChWinZalvovexMessageBox zalvovexMessageBoxEliminar = new ChWinZalvovexMessageBox(Translator.Translate("Confirmación"), Translator.Translate("¿Desea eliminar los datos de la cuenta seleccionada?"),
                                                            Constantes.InformMessageType.Question, Constantes.InformMessageButton.YesNo);
                zalvovexMessageBoxEliminar.Closed += new EventHandler(zalvovexMessageBoxEliminar_Closed);
                zalvovexMessageBoxEliminar.Show();
            }
        }

        private void zalvovexMessageBoxEliminar_Closed(object sender, EventArgs e)
        {
            ChWinZalvovexMessageBox zalvovexMessageBox = (sender as ChWinZalvovexMessageBox);
            if (zalvovexMessageBox.Result == MessageBoxResult.Yes)
            {
                // The view model gets the delegate currently held by ehCuentaEliminado. It is null
                // when nothing has subscribed.
                vm.EliminarCuenta(ehCuentaEliminado);
            }
        }

        /// <summary>
        /// Public entry point for saving from outside the control. After a successful save the
        /// "Cerrar" step raises CerrarVentana. If validation fails, vm.GrabarCuenta is not reached,
        /// and the after-save step is left for whatever save comes next.
        /// </summary>
        public void SaveAndClose()
        {
            ProcesoDespuesDeGrabar = "Cerrar";

            if (ucCuentasDatosGenerales.isCodigoPostalUnoNuevo())
            {
                ucCuentasDatosGenerales.saveCodigoPostalUnoNuevo();
            }
            else if (ucCuentasDatosGenerales.isCodigoPostalDosNuevo())
            {
                ucCuentasDatosGenerales.saveCodigoPostalDosNuevo();
            }
            else
            {
                GrabarCuenta();
            }
        }

        /// <summary>
        /// Save from the toolbar or F6. The "Cargar" step reloads the saved account into all tabs.
        /// </summary>
        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            ProcesoDespuesDeGrabar = "Cargar";

            if (ucCuentasDatosGenerales.isCodigoPostalUnoNuevo())
            {
                ucCuentasDatosGenerales.saveCodigoPostalUnoNuevo();
            }
            else if (ucCuentasDatosGenerales.isCodigoPostalDosNuevo())
            {
                ucCuentasDatosGenerales.saveCodigoPostalDosNuevo();
            }
            else
            {
                GrabarCuenta();
            }
        }

        /// <summary>
        /// Second link of the save chain. Example: if both postal codes are new, the save starts
        /// with postal code one. When that is saved, this handler sees that postal code two is
        /// still new and saves it. The handler for postal code two then calls GrabarCuenta.
        /// </summary>
        private void ucCuentasDatosGenerales_OnNotifyCPostalUnoSaved(Zalvovex.Renrerix.Core.Comunes.CodigoPostalInfo codigoPostalInfo)
        {
            if (ucCuentasDatosGenerales.isCodigoPostalDosNuevo())
            {
                ucCuentasDatosGenerales.saveCodigoPostalDosNuevo();
            }
            else
            {
                GrabarCuenta();
            }
        }

        /// <summary>
        /// Last postal-code link. Whether it started from postal code one or two, it ends in
        /// GrabarCuenta.
        /// </summary>
        private void ucCuentasDatosGenerales_OnNotifyCPostalDosSaved(Zalvovex.Renrerix.Core.Comunes.CodigoPostalInfo codigoPostalInfo)
        {
            GrabarCuenta();
        }

        /// <summary>
        /// Validates the tabs and, only if all pass, asks the view model to save. Every check runs,
        /// even after one fails, so each bad tab gets its error marker. Each failing check also
        /// selects its tab, so the last failing tab ends up visible. For example, if contacts and
        /// notes both fail, tabs 1 and 5 are marked and the notes tab is shown.
        /// </summary>
        private void GrabarCuenta()
        {
            // Limpiar los datos de error que tuviera cada sub-pestaña
            _tabControl.ClearTabErrors();
            // Cargar Tags en el objeto
            ucCuentasDatosGenerales.cargarTagsSeleccionadasEnObjeto();
            // The current title is copied into the account before validation, so it is stored with
            // the save.
            vm.objCRMCuenta.Nombre_CodigoNombre = vm.Titulo;

            try
            {
                Boolean existenDatosErroneos = false;

                // Informar si existen datos erroneos en DatosGenerales
                if (ucCuentasDatosGenerales.ExistenDatosErroneos())
                {
                    setSubPantallaVisible(CRMCuentasEditViewModel.SubPantallas.DatosGenerales);
                    // Tab indices match the order in which createUcTabControl adds the tabs.
                    _tabControl.SetTabError(0, Translator.Translate("Debe rellenar los campos que estan marcados con fondo rojo"));
                    existenDatosErroneos = true;
                }

                // Informar si existen datos erroneos en Contactos
                if (ucCuentasContactos.HasDataError())
                {
                    setSubPantallaVisible(CRMCuentasEditViewModel.SubPantallas.Contactos);
                    _tabControl.SetTabError(1);
                    existenDatosErroneos = true;
                }
                else if (!ucCuentasContactos.IsValidaContactoPrincipal())
                {
                    setSubPantallaVisible(CRMCuentasEditViewModel.SubPantallas.Contactos);
                    _tabControl.SetTabError(1, Translator.Translate("Solo debe marcar un contacto como principal"));
                    existenDatosErroneos = true;
                }

                // Informar si existen datos erroneos en Cuentas Asociadas
                if (ucCuentasAsociadas.HasDataError())
                {
                    setSubPantallaVisible(CRMCuentasEditViewModel.SubPantallas.Asociadas);
                    _tabControl.SetTabError(4);
                    existenDatosErroneos = true;
                }

                // Informar si existen datos erroneos en Notas
                if (ucCuentasNotas.HasDataError())
                {
                    setSubPantallaVisible(CRMCuentasEditViewModel.SubPantallas.Notas);
                    _tabControl.SetTabError(5);
                    existenDatosErroneos = true;
                }

                // Informar si existen datos erroneos en Imagenes
                if (ucCuentasImagenes.HasDataError())
                {
                    setSubPantallaVisible(CRMCuentasEditViewModel.SubPantallas.Imagenes);
                    _tabControl.SetTabError(6);
                    existenDatosErroneos = true;
                }

                // Informar si existen datos erroneos en Archivos
                if (ucCuentasArchivos.HasDataError())
                {
                    setSubPantallaVisible(CRMCuentasEditViewModel.SubPantallas.Archivos);
                    _tabControl.SetTabError(7);
                    existenDatosErroneos = true;
                }

                // Grabar si no existen datos erroneos
                if (!existenDatosErroneos)
                {
                    // The save completes through view-model events. ehProcesoDespuesDeGrabar then
                    // runs the step chosen in ProcesoDespuesDeGrabar.
                    vm.GrabarCuenta(ehCuentaGrabado);
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox errorMsg = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                errorMsg.Show();
                return;
            }
        }

        /// <summary>
        /// Public, and also used by F8. If nothing tracked has changed, it raises
        /// ButtonCerrarClickEvent at once. Otherwise the Yes/No/Cancel prompt decides in
        /// zalvovexMessageBoxRegresar_Closed.
        /// </summary>
        public void buttonCerrar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!vm.HasDataChanged() && !ucCuentasImagenes.HasDataChanged() && !ucCuentasArchivos.HasDataChanged()
                    && !ucCuentasNotas.HasDataChanged() && !ucCuentasContactos.HasDataChanged() && !ucCuentasAsociadas.HasDataChanged())
                {
                    if (ButtonCerrarClickEvent != null)
                        ButtonCerrarClickEvent(sender, e);
                }
                else
                {

                    ChWinZalvovexMessageBox zalvovexMessageBoxRegresar = new ChWinZalvovexMessageBox(Translator.Translate("Confirmación"), Translator.Translate("¿Desea guardar los cambios antes de continuar?"),
                                                                Constantes.InformMessageType.Question, Constantes.InformMessageButton.YesNoCancel);
                    zalvovexMessageBoxRegresar.Closed += new EventHandler(zalvovexMessageBoxRegresar_Closed);
                    zalvovexMessageBoxRegresar.Show();
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox errorMsg = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                errorMsg.Show();
                return;
            }
        }

        /// <summary>
        /// Yes saves, and the "Regresar" step raises ButtonCerrarClickEvent after the save
        /// succeeds. No leaves without saving. Cancel stays on the screen.
        /// </summary>
        private void zalvovexMessageBoxRegresar_Closed(object sender, EventArgs e)
        {
            try
            {
                ChWinZalvovexMessageBox zalvovexMessageBox = (sender as ChWinZalvovexMessageBox);

                if (zalvovexMessageBox.Result == MessageBoxResult.Yes)
                {
                    ProcesoDespuesDeGrabar = "Regresar";

                    if (ucCuentasDatosGenerales.isCodigoPostalUnoNuevo())
                    {
                        ucCuentasDatosGenerales.saveCodigoPostalUnoNuevo();
                    }
                    else if (ucCuentasDatosGenerales.isCodigoPostalDosNuevo())
                    {
                        ucCuentasDatosGenerales.saveCodigoPostalDosNuevo();
                    }
                    else
                    {
                        GrabarCuenta();
                    }
                }
                else if (zalvovexMessageBox.Result == MessageBoxResult.No)
                {
                    // The sender passed on is the message box, not the close button.
                    if (ButtonCerrarClickEvent != null)
                        ButtonCerrarClickEvent(sender, e);
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox errorMsg = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                errorMsg.Show();
                return;
            }
        }

        /// <summary>
        /// Turns the return option off through the view model, unlike edicionExterna, which
        /// disables buttonRegresar directly.
        /// </summary>
        public void setDesactivarRegresar()
        {
            vm.EnabledRegresar = false;
        }

        /// <summary>
        /// True when any of the six tracked parts reports a change. Oportunidades and actividades
        /// are not checked.
        /// </summary>
        public Boolean HasDataChanged()
        {
            if (vm.HasDataChanged() || ucCuentasImagenes.HasDataChanged() || ucCuentasArchivos.HasDataChanged()
                || ucCuentasNotas.HasDataChanged() || ucCuentasContactos.HasDataChanged() || ucCuentasAsociadas.HasDataChanged())
                return true;
            else
                return false;
        }

        #endregion

        #region Funciones
        // Seleccionar la pestaña a ver en pantalla
        private void setSubPantallaVisible(CRMCuentasEditViewModel.SubPantallas subp)
        {
            // Makes sure the tab host exists before selecting a tab. Each sub-screen value maps to
            // the index its tab got in createUcTabControl, and unknown values leave the selection
            // unchanged.
            this.createUcTabControl();
            switch (subp)
            {
                case CRMCuentasEditViewModel.SubPantallas.DatosGenerales:
                    this._tabControl.mostrarTab(0);
                    break;
                case CRMCuentasEditViewModel.SubPantallas.Contactos:
                    this._tabControl.mostrarTab(1);
                    break;
                case CRMCuentasEditViewModel.SubPantallas.Oportunidades:
                    this._tabControl.mostrarTab(2);
                    break;
                case CRMCuentasEditViewModel.SubPantallas.Actividades:
                    this._tabControl.mostrarTab(3);
                    break;
                case CRMCuentasEditViewModel.SubPantallas.Asociadas:
                    this._tabControl.mostrarTab(4);
                    break;
                case CRMCuentasEditViewModel.SubPantallas.Notas:
                    this._tabControl.mostrarTab(5);
                    break;
                case CRMCuentasEditViewModel.SubPantallas.Imagenes:
                    this._tabControl.mostrarTab(6);
                    break;
                case CRMCuentasEditViewModel.SubPantallas.Archivos:
                    this._tabControl.mostrarTab(7);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Cargar cuenta con los datos y cargar grids
        /// </summary>
        /// <param name="objCuenta">Cuenta a mostrar</param>
        public void CargarCuenta(CrmCuentas objCuenta)
        {
            // EsperarCarga at the start and CargaTerminada at the end bracket the whole load in
            // the view model's waiting state.
            this.vm.EsperarCarga();
            // Si no se ha creado la pestaña la creamos.
            try
            {
                this.createUcTabControl();
                // For an existing account, the images and documents tabs (indices 6 and 7) are
                // passed to prenderTab. NuevoCuenta passes the same indices to apagarTab.
                _tabControl.prenderTab(6);
                _tabControl.prenderTab(7);
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox errorMsg = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                errorMsg.Show();
                return;
            }

            // Limpiar los datos de error que tuviera cada sub-pestaña
            _tabControl.ClearTabErrors();

            // Rellenar los datos de cuentas
            ucCuentasDatosGenerales.CargarCuenta(objCuenta);

            // Rellenar grid de cuentas Notas
            ucCuentasNotas.LoadGridNotas(objCuenta);

            // Carga los adjuntos de imagenes
            ucCuentasImagenes.LoadGrid(objCuenta);

            // Carga los adjuntos de archivos
            ucCuentasArchivos.LoadGrid(objCuenta);

            // Rellenar grid de cuentas Contactos
            ucCuentasContactos.LoadGridContactos(objCuenta);

            // Rellenar grid de cuentas Oportunidades
            ucCuentasOportunidades.LoadGridOportunidades(objCuenta);

            // Rellenar grid de cuentas Actividades
            ucCuentasActividades.LoadGridActividades(objCuenta);

            // Cargar grid de cuentas Cuentas Asociadas
            ucCuentasAsociadas.LoadGrid(objCuenta);

            // The view model takes the account only after every sub-control has been filled from
            // it.
            vm.CargarCuenta(objCuenta);
            vm.CargaTerminada();
        }

        // Prepara la página para insertar una nueva Cuenta
        public void NuevoCuenta()
        {
            // Selecting the general-data tab also creates the tab host if needed, which the
            // apagarTab calls below rely on.
            this.vm.EsperarCarga();
            // Seleccionar la primera pestaña
            try
            {
                this.setSubPantallaVisible(CRMCuentasEditViewModel.SubPantallas.DatosGenerales);
                ucCuentasDatosGenerales.limpiarTagsSeleccionadosEnCombo();
                _tabControl.apagarTab(6);
                _tabControl.apagarTab(7);
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox errorMsg = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                errorMsg.Show();
                return;
            }

            // Limpiar los datos de error que tuviera cada sub-pestaña
            _tabControl.ClearTabErrors();

            // Preparar nueva cuenta en ViewModel
            this.vm.NuevaCuenta();

            // Mostrar cuenta nueva en vista
            ucCuentasDatosGenerales.reset(vm.objCRMCuenta);
        }

        /// <summary>
        /// Resets every tab's grid to the view model's new account and then ends the waiting state.
        /// The activities tab is reloaded with LoadGridActividades instead of a reset.
        /// </summary>
        private void vm_ehObjetoNuevoCreado(object sender, EventArgs e)
        {
            // Asignación de objeto nuevo creado en ViewModel
            ucCuentasDatosGenerales.NuevoCuenta(vm.objCRMCuenta);

            // Rellenar grid de cuentas Notas
            ucCuentasNotas.ResetGridNotas(vm.objCRMCuenta);

            // Rellenar grid de imagenes
            ucCuentasImagenes.ResetGrid(vm.objCRMCuenta);

            // Rellenar grid de archivos
            ucCuentasArchivos.ResetGrid(vm.objCRMCuenta);

            // Rellenar grid de cuentas Contactos
            ucCuentasContactos.ResetGridContactos(vm.objCRMCuenta);

            // Rellenar grid de cuentas Oportunidades
            ucCuentasOportunidades.ResetGridOportunidades(vm.objCRMCuenta);

            // Rellenar grid de cuentas Actividades
            ucCuentasActividades.LoadGridActividades(vm.objCRMCuenta);

            // Rellenar grid de cuentas Cuentas Asociadas
            ucCuentasAsociadas.ResetGrid(vm.objCRMCuenta);

            this.CargaTerminada();
        }

        /// <summary>
        /// Public pass-through so outside code can set the view model's waiting state.
        /// </summary>
        public void EsperarCarga()
        {
            this.vm.EsperarCarga();
        }

        public void CargaTerminada()
        {
            this.vm.CargaTerminada();
        }

        /// <summary>
        /// Safe to call repeatedly. The first call builds the tab host, adds the eight tabs in a
        /// fixed order that gives indices 0 to 7, and places it in Contenido. Later calls only
        /// reapply the animation type, time and enabled flag from ScreenManager, so changed
        /// settings take effect without rebuilding.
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

                _tabControl = new Zalvovex.BrickControl.Presentation.Controls.UcTabTransitionControl(ScreenManager.Instance.AnimacionEdicionTabsTipo, ScreenManager.Instance.AnimacionEdicionTabsTiempo, ScreenManager.Instance.AnimacionesHabilitadas);
                _tabControl.addTab(Translator.Translate("Datos Generales"), "datosGenerales.png", this.ucCuentasDatosGenerales);
                _tabControl.addTab(Translator.Translate("Contactos"), "contactos.png", this.ucCuentasContactos);
                _tabControl.addTab(Translator.Translate("Oportunidades"), "imputacionDeCostos.png", this.ucCuentasOportunidades);
                _tabControl.addTab(Translator.Translate("Actividades"), "facturasDeVentas.png", this.ucCuentasActividades);
                _tabControl.addTab(Translator.Translate("Cuentas asociadas"), "observaciones.png", this.ucCuentasAsociadas);
                _tabControl.addTab(Translator.Translate("Notas"), "presupuestos.png", this.ucCuentasNotas);
                _tabControl.addTab(Translator.Translate("Imágenes"), "imagenesAdjuntas.png", this.ucCuentasImagenes);
                _tabControl.addTab(Translator.Translate("Documentos"), "documentosAdjuntos.png", this.ucCuentasArchivos);

                this.Contenido.Children.Add(_tabControl);
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox errorMsg = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                errorMsg.Show();
                return;
            }
        }

        /// <summary>
        /// Always reports true and releases nothing.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        public string getName()
        {
            return this.Name;
        }

        /// <summary>
        /// Styles the whole control tree through Estilizar. It does nothing until the first Loaded
        /// event has set the loaded flag.
        /// </summary>
        public void regionalizar()
        {
            if (!this.loaded)
                return;

            Estilizar.recorrerControles(this.Content);
        }

        public String ScreenId { get; set; }

        /// <summary>
        /// Has no body, so calling it has no effect.
        /// </summary>
        public void cambiarAnimacionTileView()
        {
        }

        /// <summary>
        /// Desactiva el botón de salir
        /// </summary>
        /// <param name="screenId"></param>
        public void edicionExterna(string screenId)
        {
            // Records the calling screen's id and disables the return button, so the user cannot
            // leave this screen from inside it.
            this.ScreenId = screenId;
            this.buttonRegresar.IsEnabled = false;
        }

        #endregion

        #endregion
    }
}
