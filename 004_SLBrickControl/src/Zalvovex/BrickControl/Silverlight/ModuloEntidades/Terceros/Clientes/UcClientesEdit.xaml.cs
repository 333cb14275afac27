/*
 * Runs the client edit screen: it hosts six sub-controls as tabs, tracks unsaved changes across
 * them and drives new, refresh, save, delete and close through the view model taken from the XAML
 * resources. Every save path first stores a follow-up action in ProcesoDespuesDeGrabar. If the
 * postal code is new, it saves that first and resumes in GrabarCliente when the sub-control raises
 * OnNotifyCPostalSaved. GrabarCliente validates each sub-control and marks failing tabs, then in
 * edit mode confirms the delegations grid (whose ehConfirmDone calls the view model's save) or
 * calls the save directly. When the view model raises ehProcesoDespuesDeGrabar, the stored action
 * decides what happens next.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.UserControls;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core.Comunes;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Terceros.Clientes
{
    public partial class UcClientesEdit : UserControl, IUserControlManager
    {
        /// <summary>
        /// Read from the "ViewModel" resource in the constructor; every handler below dereferences
        /// it, so nothing may run before the constructor has set it.
        /// </summary>
        ClientesEditViewModel vm;

        /// <summary>
        /// Screen identifier set from outside; this class only stores it.
        /// </summary>
        public string ScreenId { get; set; }

        /// <summary>
        /// Follow-up action read by vm_ehProcesoDespuesDeGrabar: "Nuevo", "Refrescar", "Regresar",
        /// "Cargar" or "Cerrar". Each save entry point sets it before saving starts. The empty
        /// default, or any other value, makes that handler do nothing.
        /// </summary>
        public string ProcesoDespuesDeGrabar = "";

        /// <summary>
        /// Sub-controls built once in the constructor and reused for every client.
        /// createUcTabControl adds them as tabs 0 to 5 in field order from here down. The numeric
        /// tab indices used throughout the file depend on that order.
        /// </summary>
        UcClientesDatosGenerales ucClientesDatosGenerales;
        UcClientesContactos ucClientesContactos;        
        UcClientesDelegaciones ucClientesDelegaciones;
        UcClientesConfig ucClientesConfig;
        /// <summary>
        /// Both attachment controls are the same type, built with the same argument; only
        /// TipoAdjunto ("Otros" here, "Imagen" for the images one) tells them apart.
        /// </summary>
        UcArchivosAdjuntos ucClientesArchivosAdjuntos;
        UcArchivosAdjuntos ucClientesImagenes;
        
        
        /// <summary>
        /// Guards UserControl_Loaded so its setup runs once, and makes regionalizar a no-op until
        /// that has happened.
        /// </summary>
        bool loaded;
        #region Eventos Externos

        /// <summary>
        /// Raised when the screen is left, either directly (no changes, or the user answers No) or
        /// after a save whose follow-up is "Regresar". It is checked for null before each raise.
        /// </summary>
        public event EventHandler ButtonCerrarClickEvent;
        /// <summary>
        /// Raised only for the "Cerrar" follow-up, with null sender and args, and without a null
        /// check, so a subscriber must exist when SaveAndClose is used.
        /// </summary>
        public event EventHandler CerrarVentana;
        /// <summary>
        /// Not raised here; the delegate is handed to vm.GrabarCliente on each save.
        /// </summary>
        public event EventHandler ehClienteGrabado;
        /// <summary>
        /// Not raised here; the delegate is handed to vm.EliminarCliente when deletion is
        /// confirmed.
        /// </summary>
        public event EventHandler ehClienteEliminado;
        #endregion

        
        #region Constructores
        /// <summary>
        /// Wiring order matters: the view model must be fetched and initialised before any
        /// sub-control or view-model event is hooked, because those handlers use vm.
        /// </summary>
        public UcClientesEdit()
        {
            // Must run before the Resources lookup, since the resource dictionary is filled by the
            // XAML.
            this.InitializeComponent();

            // The resource must exist and be a ClientesEditViewModel; a wrong type throws here,
            // and a missing one leaves vm null so the next line throws.
            vm = (ClientesEditViewModel)this.Resources["ViewModel"];
            vm.init(Dispatcher);


            //Creamos los sub-ucontrols
            this.ucClientesDatosGenerales = new UcClientesDatosGenerales();            
            this.ucClientesDatosGenerales.regionalizar();
            // El siguiente enlace es para Guardar un nuevo codigo postal
            this.ucClientesDatosGenerales.OnNotifyCPostalSaved +=new UcClientesDatosGenerales.OnNotifyCPostalSavedHandler(ucClientesDatosGenerales_OnNotifyCPostalSaved);


            this.ucClientesContactos = new UcClientesContactos();
            
            this.ucClientesConfig = new UcClientesConfig();
            
            this.ucClientesDelegaciones = new UcClientesDelegaciones();
            // In edit mode saving goes through the delegations grid confirmation; this handler
            // receives its outcome and either saves the client or reports the error.
            this.ucClientesDelegaciones.ehConfirmDone += new EventHandler(ucClientesDelegaciones_ehConfirmDone);

            this.ucClientesImagenes = new UcArchivosAdjuntos("CLIENTE");
            // Both attachment controls drive the same vm.IsBusy flag through their start/end wait
            // events.
            this.ucClientesImagenes.EmpezarAnimacionEspera += new EventHandler(ucClientesImagenes_EmpezarAnimacionEspera);
            this.ucClientesImagenes.TerminarAnimacionEspera += new EventHandler(ucClientesImagenes_TerminarAnimacionEspera);
            this.ucClientesImagenes.TipoAdjunto = "Imagen";
            
            this.ucClientesArchivosAdjuntos = new UcArchivosAdjuntos("CLIENTE");
            this.ucClientesArchivosAdjuntos.EmpezarAnimacionEspera += new EventHandler(ucClientesArchivosAdjuntos_EmpezarAnimacionEspera);
            this.ucClientesArchivosAdjuntos.TerminarAnimacionEspera += new EventHandler(ucClientesArchivosAdjuntos_TerminarAnimacionEspera);
            this.ucClientesArchivosAdjuntos.TipoAdjunto = "Otros";
           
            
            // El siguiente enlace es para refrescar el titulo del grid de Delegaciones cuando se agrega nueva delegacion por defecto
            this.ucClientesDatosGenerales.ehRefrescarTitulo += new EventHandler(ucClientesDatosGenerales_ehRefrescarTitulo);

            // These view-model events drive the UI side: post-save follow-up, loading a client,
            // duplicate code or tax identifier, and a freshly created blank client.
            vm.ehProcesoDespuesDeGrabar += new EventHandler(vm_ehProcesoDespuesDeGrabar);
            vm.ehCargarCliente += new EventHandler(vm_ehCargarCliente);
            vm.ehExisteCodigo += new EventHandler(vm_ehExisteCliente);
            vm.ehExisteIdentificadorFiscal += new EventHandler(vm_ehExisteIdentificadorFiscal);
            vm.ehObjetoNuevoCreado += new EventHandler(vm_ehObjetoNuevoCreado);

            // Lets the first Loaded event perform the one-time setup.
            loaded = false;
        }

        /// <summary>
        /// Called when the entered code already exists. sender is passed on with an "as string"
        /// cast, so a non-string sender arrives as null. setSubPantallaVisible creates the tab
        /// control if needed before tab 0 is flagged. Exceptions go to vm.InformException, not to a
        /// message box.
        /// </summary>
        void vm_ehExisteCliente(object sender, EventArgs e)
        {
            try
            {
                ucClientesDatosGenerales.NotificaExisteCliente(sender as string);
                setSubPantallaVisible(ClientesEditViewModel.SubPantallas.DatosGenerales);
                _tabControl.SetTabError(0);
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }
        /// <summary>
        /// Same flow as vm_ehExisteCliente for a duplicate tax identifier: notify the general-data
        /// control, show its tab and flag tab 0.
        /// </summary>
        void vm_ehExisteIdentificadorFiscal(object sender, EventArgs e)
        {
            try
            {
                ucClientesDatosGenerales.NotificaExisteIdentificadorFiscal();
                setSubPantallaVisible(ClientesEditViewModel.SubPantallas.DatosGenerales);
                _tabControl.SetTabError(0);
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }            
        }


        /// <summary>
        /// The tag arrives as the sender and is cast directly, so a non-string sender throws
        /// InvalidCastException here.
        /// </summary>
        void ucClientesDatosGenerales_ehRefrescarTitulo(object sender, EventArgs e)
        {
            string tag = (string)sender;
            vm.RefrescarTitulo(tag);
        }
        
        /// <summary>
        /// Wait animation start and end from the images and attachments controls simply toggle the
        /// shared busy flag on the view model.
        /// </summary>
        void ucClientesImagenes_EmpezarAnimacionEspera(object sender, EventArgs e)
        {
            this.vm.IsBusy = true;
        }
        void ucClientesImagenes_TerminarAnimacionEspera(object sender, EventArgs e)
        {
            this.vm.IsBusy = false;
        }
        void ucClientesArchivosAdjuntos_EmpezarAnimacionEspera(object sender, EventArgs e)
        {
            this.vm.IsBusy = true;
        }
        void ucClientesArchivosAdjuntos_TerminarAnimacionEspera(object sender, EventArgs e)
        {
            this.vm.IsBusy = false;
        }

        /// <summary>
        /// Loaded can fire more than once for the same control, and without the flag KeyUp would be
        /// subscribed again on each firing, so each key press would act several times.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded)
                    return;

                // Set before regionalizar, which returns immediately while loaded is false.
                loaded = true;

                //Controles de teclas
                this.KeyUp += new KeyEventHandler(UcClientesEdit_KeyUp); 

                regionalizar();
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox ms = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, BrickControl.Util.Constantes.InformMessageType.Error);
                ms.Show();
            }
        }

        //*****************************
        // CONTROLES DE TECLAS EN LA ENTIDAD
        //******************************
        void UcClientesEdit_KeyUp(object sender, KeyEventArgs e)
        {
            // Function keys map onto the toolbar handlers with null sender and args; any other key
            // is ignored. Through F8, ButtonCerrarClickEvent is then raised with a null sender.
            switch (e.Key)
            {
                case Key.F4:// NUEVO CLIENTE
                    buttonNueva_Click(null, null);
                    break;

                case Key.F5: // REFRESCAR LA BUSQUEDA
                    buttonRefresh_Click(null, null);
                    break;

                case Key.F6:// GUARDAR
                    buttonSave_Click(null, null);
                    break;

                case Key.F7:// ELIMINAR
                    buttonEliminar_Click(null, null);
                    break;

                case Key.F8:// CERRAR
                    buttonCerrar_Click(null, null);
                    break;

            }
        }

        #endregion

        #region Gestion Entidades

        /// <summary>
        /// Dispatches on the follow-up stored before the save. sender is cast to
        /// ClienteTercerosBCtl before the switch, so a different sender type throws even for
        /// branches that do not use it.
        /// </summary>
        void vm_ehProcesoDespuesDeGrabar(object sender, EventArgs e)
        {
            ClienteTercerosBCtl objClienteTerceroBCtl = (ClienteTercerosBCtl)sender;

            switch (ProcesoDespuesDeGrabar)
            {
                case "Nuevo":
                    // "Nuevo": after saving, the screen is reset to a blank client.
                    NuevoCliente();
                    break;

                case "Refrescar":
                    // "Refrescar": reloads the saved client from the view model.
                    vm.RefrescarCliente();
                    break;

                case "Regresar":
                    if (this.ButtonCerrarClickEvent != null)
                    {
                        ButtonCerrarClickEvent(sender, e);
                    }
                    break;

                case "Cargar":
                    // "Cargar" (plain save): reloads every sub-control with the client object the
                    // view model sent as sender.
                    CargarCliente(objClienteTerceroBCtl);
                    break;

                case "Cerrar":
                    // "Cerrar" (from SaveAndClose): raised with null arguments and no subscriber
                    // check.
                    this.CerrarVentana(null,null);
                    break;    
            }
        }

        /// <summary>
        /// The view model hands over the client to show as the sender; it must be a
        /// ClienteTercerosBCtl.
        /// </summary>
        void vm_ehCargarCliente(object sender, EventArgs e)
        {
            ClienteTercerosBCtl objClienteTerceroBCtl = (ClienteTercerosBCtl)sender;
            CargarCliente(objClienteTerceroBCtl);
        }

       

        /// <summary>
        /// F4 or the New button. With no pending changes in the view model or the five sub-controls
        /// checked, it resets straight away. Otherwise it asks whether to save first, with focus on
        /// Cancel, and zalvovexMessageBoxNuevo_Closed acts on the answer.
        /// </summary>
        private void buttonNueva_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!vm.HasDataChanged() && !ucClientesContactos.HasDataChanged() && !ucClientesDelegaciones.HasDataChanged() && !ucClientesImagenes.HasDataChanged() && !ucClientesArchivosAdjuntos.HasDataChanged())
                {
                    NuevoCliente();
                    return;
                }

                ChWinZalvovexMessageBox zalvovexMessageBoxNuevo = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Confirmación"), Utility.Translator.Translate("Desea guardar los cambios antes de continuar?"), BrickControl.Util.Constantes.InformMessageType.Confirm, BrickControl.Util.Constantes.InformMessageButton.YesNoCancel, ChWinZalvovexMessageBox.FocusButton.Cancel, false);
                zalvovexMessageBoxNuevo.Closed += new EventHandler(zalvovexMessageBoxNuevo_Closed);
                zalvovexMessageBoxNuevo.Show();
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox ms = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, BrickControl.Util.Constantes.InformMessageType.Error);
                ms.Show();
            }
        }

        /// <summary>
        /// Yes saves and then, through the "Nuevo" follow-up, resets the screen. No discards the
        /// changes and resets. Cancel, or any other result, leaves everything as it is.
        /// </summary>
        void zalvovexMessageBoxNuevo_Closed(object sender, EventArgs e)
        {
            try
            {
                ChWinZalvovexMessageBox zalvovexMessageBox = (sender as ChWinZalvovexMessageBox);
                if (zalvovexMessageBox.Result == System.Windows.MessageBoxResult.Yes)
                {
                    this.ProcesoDespuesDeGrabar = "Nuevo";
                    //Primero comprobamos si el código postal es nuevo
                    if (ucClientesDatosGenerales.isCodigoPostalNuevo())
                    {
                        // GrabarCliente is not called here; it runs from
                        // ucClientesDatosGenerales_OnNotifyCPostalSaved once the sub-control
                        // raises OnNotifyCPostalSaved.
                        ucClientesDatosGenerales.saveCodigoPostalNuevo();
                    }
                    else
                    {
                        GrabarCliente();
                    }
                }
                else if (zalvovexMessageBox.Result == System.Windows.MessageBoxResult.No)
                {
                    NuevoCliente();
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox ms = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, BrickControl.Util.Constantes.InformMessageType.Error);
                ms.Show();
            }
        }

        /// <summary>
        /// Refresh only makes sense while a client is open, so any state other than "Edicion" shows
        /// an information message and stops.
        /// </summary>
        private void buttonRefresh_Click(object sender, RoutedEventArgs e)
        {
            if (vm.EstadoFormulario != "Edicion")
            {
                ChWinZalvovexMessageBox zalvovexMessageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"), Utility.Translator.Translate("No hay un cliente seleccionado."), BrickControl.Util.Constantes.InformMessageType.Information);
                zalvovexMessageBox.Show();
                return;
            }

            try
            {
                if (!vm.HasDataChanged() && !ucClientesContactos.HasDataChanged() && !ucClientesDelegaciones.HasDataChanged() && !ucClientesImagenes.HasDataChanged() && !ucClientesArchivosAdjuntos.HasDataChanged())
                {
                    // Old tab error marks are removed before reloading, so no mark from a failed
                    // save survives the refresh.
                    _tabControl.ClearTabErrors();
                    vm.RefrescarCliente();
                    return;
                }

                ChWinZalvovexMessageBox zalvovexMessageBoxRefrescar = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Confirmación"), Utility.Translator.Translate("Desea guardar los cambios antes de continuar?"), BrickControl.Util.Constantes.InformMessageType.Confirm, BrickControl.Util.Constantes.InformMessageButton.YesNoCancel);
                zalvovexMessageBoxRefrescar.Closed += new EventHandler(zalvovexMessageBoxRefrescar_Closed);
                zalvovexMessageBoxRefrescar.Show();

            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox ms = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, BrickControl.Util.Constantes.InformMessageType.Error);
                ms.Show();
            }
        }

        /// <summary>
        /// Yes saves with the "Refrescar" follow-up; No clears tab errors and reloads, discarding
        /// changes; Cancel does nothing.
        /// </summary>
        void zalvovexMessageBoxRefrescar_Closed(object sender, EventArgs e)
        {
            try
            {
                ChWinZalvovexMessageBox zalvovexMessageBox = (sender as ChWinZalvovexMessageBox);
                if (zalvovexMessageBox.Result == System.Windows.MessageBoxResult.Yes)
                {
                    this.ProcesoDespuesDeGrabar = "Refrescar";
                    //Primero comprobamos si el código postal es nuevo
                    if (ucClientesDatosGenerales.isCodigoPostalNuevo())
                    {
                        ucClientesDatosGenerales.saveCodigoPostalNuevo();
                    }
                    else
                    {
                        GrabarCliente();
                    }

                }
                else if (zalvovexMessageBox.Result == System.Windows.MessageBoxResult.No)
                {
                    _tabControl.ClearTabErrors();
                    vm.RefrescarCliente();
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox ms = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, BrickControl.Util.Constantes.InformMessageType.Error);
                ms.Show();
            }
        }

        /// <summary>
        /// Deletion needs an open client ("Edicion" state); only a Yes/No confirmation is offered.
        /// </summary>
        private void buttonEliminar_Click(object sender, RoutedEventArgs e)
        {
            if (vm.EstadoFormulario != "Edicion")
            {
                ChWinZalvovexMessageBox zalvovexMessageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"), Utility.Translator.Translate("No hay un cliente seleccionado."), BrickControl.Util.Constantes.InformMessageType.Information);
                zalvovexMessageBox.Show();
                return;
            }

            ChWinZalvovexMessageBox zalvovexMessageBoxEliminar = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Confirmación") , Utility.Translator.Translate("Desea eliminar los datos del cliente seleccionado?"), BrickControl.Util.Constantes.InformMessageType.Confirm, BrickControl.Util.Constantes.InformMessageButton.YesNo);
            zalvovexMessageBoxEliminar.Closed += new EventHandler(zalvovexMessageBoxEliminar_Closed);
            zalvovexMessageBoxEliminar.Show();
        }

        /// <summary>
        /// The current invocation list of ehClienteEliminado is passed as a value. A handler
        /// subscribed after this point is not called for this deletion, and with no subscribers
        /// null is passed.
        /// </summary>
        void zalvovexMessageBoxEliminar_Closed(object sender, EventArgs e)
        {
            if ((sender as ChWinZalvovexMessageBox).Result == System.Windows.MessageBoxResult.Yes)
            {
                vm.EliminarCliente(this.ehClienteEliminado);
            }
        }

        /// <summary>
        /// Public entry used from outside the screen: saves with the "Cerrar" follow-up, so
        /// CerrarVentana is raised once the view model reports the save.
        /// </summary>
        public void SaveAndClose()
        {
            this.ProcesoDespuesDeGrabar = "Cerrar";
            //Primero comprobamos si el código postal es nuevo
            if (ucClientesDatosGenerales.isCodigoPostalNuevo())
            {
                ucClientesDatosGenerales.saveCodigoPostalNuevo();
            }
            else
            {
                GrabarCliente();
            }
        }

        /// <summary>
        /// F6 or Save button: saves with the "Cargar" follow-up, which reloads the saved client
        /// into every tab.
        /// </summary>
        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            this.ProcesoDespuesDeGrabar = "Cargar";
            //Primero comprobamos si el código postal es nuevo
            if (ucClientesDatosGenerales.isCodigoPostalNuevo())
            {
                ucClientesDatosGenerales.saveCodigoPostalNuevo();
            }
            else 
            {
                GrabarCliente();
            }

        }
        
        /// <summary>
        /// Second half of every save whose postal code was new; the CodigoPostalInfo argument is
        /// not used.
        /// </summary>
        void ucClientesDatosGenerales_OnNotifyCPostalSaved(CodigoPostalInfo codigoPostalInfo)
        {
            //Despues de la notificación de insercion del nuevo CP, continuamos con la bateria de guardado
            GrabarCliente();
        }
        
        /// <summary>
        /// Validates every sub-control before saving. The checks are independent, so several tabs
        /// can be flagged at once. Each failing check also switches to its tab, so the last failing
        /// one stays on screen. Example: errors in general data and contacts flag tabs 0 and 1 and
        /// leave tab 1 visible.
        /// </summary>
        private void GrabarCliente() 
        {
            // Marks from a previous attempt are cleared first, so only this attempt's errors stay
            // flagged.
            _tabControl.ClearTabErrors();

            //Antes de nada copiamos los valores de las tags seleccionadas al Objeto de Bus
            ucClientesDatosGenerales.cargarTagsSeleccionadasEnObjeto();

            //Lo siguiente es mirar si existe algun error en los subcontroles
            try
            {
                // Starts false; any one failing check below is enough to block the save.
                bool hayErrores = false;

                //1) Primero miramos si hay errores en los datos generales
                if (ucClientesDatosGenerales.ExistenDatosErroneos())
                {
                    setSubPantallaVisible(ClientesEditViewModel.SubPantallas.DatosGenerales);
                    _tabControl.SetTabError(0,Utility.Translator.Translate("Debe rellenar los campos que estan marcados con fondo rojo"));
                    hayErrores = true;

                }
                //2) Miramos si hay errores en los contactos
                if (ucClientesContactos.HasDataError())
                {
                    this.setSubPantallaVisible(ClientesEditViewModel.SubPantallas.Contactos);
                    _tabControl.SetTabError(1);
                    hayErrores = true;
                }
                //3.1) Miramos si hay errores en las configuraciones o si estamos creando un cliente
                if (ucClientesDelegaciones.HasDataError() && this.vm.EstadoFormulario == "Creacion")
                {
                    // Delegation errors only block the save in "Creacion" state. In every other
                    // case, including creation without errors, the else branch clears internal and
                    // external errors on every object in the grid's DataSource, so stale marks do
                    // not linger there.
                    this.setSubPantallaVisible(ClientesEditViewModel.SubPantallas.Delegaciones);
                    _tabControl.SetTabError(2);
                    hayErrores = true;
                }
                else
                {
                    //Si estamos en edición, limpiamos los errores que hubiera en las delegaciones, ya
                    //que estas se actualizan a parte, en la confirmación: en el Grid, Grid.UpdateWCF()...
                    foreach (BusinessObject obj in (System.Collections.IEnumerable)ucClientesDelegaciones.vm.GrdMgr.DataSource)
                    {
                        // DataSource is enumerated as a non-generic sequence, and each item is
                        // cast to BusinessObject; any other item type throws and lands in the
                        // catch below.
                        obj.CleanExternalErrors();
                        obj.CleanInternalError();
                    }
                }
                //3.2) Miramos si hay errores en las configuraciones (Imágenes)
                if (ucClientesImagenes.HasDataError())
                {
                    // Tab 3 (additional configuration) has no check; images and documents use tabs
                    // 4 and 5.
                    this.setSubPantallaVisible(ClientesEditViewModel.SubPantallas.Imagenes);
                    _tabControl.SetTabError(4);
                    hayErrores = true;
                }
                //3.3) Miramos si hay errores en las configuraciones (Archivos adjuntos)
                if (ucClientesArchivosAdjuntos.HasDataError())
                {
                    this.setSubPantallaVisible(ClientesEditViewModel.SubPantallas.Archivos);
                    _tabControl.SetTabError(5);
                    hayErrores = true;
                }

                //Finalmente, si no hay ningún error lo grabamos
                if (!hayErrores)
                {
                    // Stays true until the view model's save flow ends, or until
                    // ucClientesDelegaciones_ehConfirmDone clears it on a grid validation error.
                    vm.IsBusy = true;

                    // In "Edicion" the delegations grid is confirmed first and its ehConfirmDone
                    // callback calls the save. In any other state the client is saved directly.
                    if (this.vm.EstadoFormulario == "Edicion")
                    {
                        //Pedimos la confirmación de los datos del grid, y este ya se encarga de llamar a la subida
                        this.ucClientesDelegaciones.ConfirmGrid();
                    }
                    else
                    {
                        vm.GrabarCliente(this.ehClienteGrabado);
                    }
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox ms = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, BrickControl.Util.Constantes.InformMessageType.Error);
                ms.Show();
            }
        }

        /// <summary>
        /// sender carries a bool that says whether the grid confirmation found validation errors;
        /// any other sender type throws on the cast.
        /// </summary>
        void ucClientesDelegaciones_ehConfirmDone(object sender, EventArgs e)
        {
            bool bAnyValidationError_ = (bool)sender;

            if (!bAnyValidationError_)
            {
                //Llamamos a la grabación de cliente, a partir de aquí no hay nada que comprobar
                this.vm.GrabarCliente(this.ehClienteGrabado);
            }
            else
            {
                // The busy flag set in GrabarCliente is released here because no save will follow;
                // the delegations tab is shown and flagged as tab 2.
                this.vm.IsBusy = false;
                this.setSubPantallaVisible(ClientesEditViewModel.SubPantallas.Delegaciones);
                _tabControl.SetTabError(2);
            }
        }

        /// <summary>
        /// F8 or Close button. With no pending changes, the screen is left at once. Otherwise the
        /// save prompt appears and zalvovexMessageBoxRegresar_Closed decides.
        /// </summary>
        public void buttonCerrar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!vm.HasDataChanged() && !ucClientesContactos.HasDataChanged() && !ucClientesDelegaciones.HasDataChanged() && !ucClientesImagenes.HasDataChanged() && !ucClientesArchivosAdjuntos.HasDataChanged())
                {
                    if (this.ButtonCerrarClickEvent != null)
                    {
                        ButtonCerrarClickEvent(sender, e);
                    }
                    return;
                }
                ChWinZalvovexMessageBox zalvovexMessageBoxRegresar = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Confirmación"), Utility.Translator.Translate("Desea guardar los cambios antes de continuar?"), BrickControl.Util.Constantes.InformMessageType.Confirm, BrickControl.Util.Constantes.InformMessageButton.YesNoCancel);
                zalvovexMessageBoxRegresar.Closed += new EventHandler(zalvovexMessageBoxRegresar_Closed);
                zalvovexMessageBoxRegresar.Show();
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox ms = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, BrickControl.Util.Constantes.InformMessageType.Error);
                ms.Show();
            }
        }

        /// <summary>
        /// Yes saves with the "Regresar" follow-up, so leaving happens only after the view model
        /// reports the save. No leaves without saving. Cancel stays on the screen.
        /// </summary>
        void zalvovexMessageBoxRegresar_Closed(object sender, EventArgs e)
        {
            try
            {
                ChWinZalvovexMessageBox zalvovexMessageBox = (sender as ChWinZalvovexMessageBox);
                if (zalvovexMessageBox.Result == System.Windows.MessageBoxResult.Yes)
                {
                    this.ProcesoDespuesDeGrabar = "Regresar";
                    //Primero comprobamos si el código postal es nuevo
                    if (ucClientesDatosGenerales.isCodigoPostalNuevo())
                    {
                        ucClientesDatosGenerales.saveCodigoPostalNuevo();
                    }
                    else
                    {
                        GrabarCliente();
                    }
                }
                else if (zalvovexMessageBox.Result == System.Windows.MessageBoxResult.No)
                {
                    if (this.ButtonCerrarClickEvent != null)
                    {
                        ButtonCerrarClickEvent(sender, e);
                    }
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox ms = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, BrickControl.Util.Constantes.InformMessageType.Error);
                ms.Show();
            }
        }

        #endregion

        #region IManager de la Pantalla
        /// <summary>
        /// True when the view model or any of the five checked sub-controls reports changes; the
        /// same test guards New, Refresh and Close.
        /// </summary>
        public bool HasDataChanged()
        {
            if (vm.HasDataChanged() || ucClientesContactos.HasDataChanged() || ucClientesDelegaciones.HasDataChanged() || ucClientesImagenes.HasDataChanged() || ucClientesArchivosAdjuntos.HasDataChanged())
                return true;
            else
                return false;
        }

        #endregion

        /// <summary>
        /// Creates the tab control on first use, then switches to the tab at the fixed index for
        /// the requested section; enum values not handled here leave the current tab as it is.
        /// </summary>
        private void setSubPantallaVisible(ClientesEditViewModel.SubPantallas subp)
        {
            createUcTabControl();
           
            switch (subp)
            {
                case ClientesEditViewModel.SubPantallas.DatosGenerales:
                    _tabControl.mostrarTab(0);
                    break;

                case ClientesEditViewModel.SubPantallas.Contactos:
                    _tabControl.mostrarTab(1);
                    break;

                case ClientesEditViewModel.SubPantallas.Delegaciones:
                    _tabControl.mostrarTab(2);
                    break;

                case ClientesEditViewModel.SubPantallas.Imagenes:
                    _tabControl.mostrarTab(4);
                    break;

                case ClientesEditViewModel.SubPantallas.Archivos:
                    _tabControl.mostrarTab(5);
                    break;
            }
        } 

        #region Interfaces de comunicaciones con la pantalla

        /// <summary>
        /// Este método se encarga de cargar los datos de un cliente en la pantalla.
        /// Corresponde al evento ehClienteSeleccionado
        /// </summary>
        /// <param name="objClienteTerceroBCtl"></param>
        public void CargarCliente(ClienteTercerosBCtl objClienteTerceroBCtl)
        {
            // Shows the waiting state first; vm.CargaTerminada at the end releases it.
            vm.EsperarCarga();

            //Al cargar el cliente siempre se habilitan todos los Tabs
            try
            {
                createUcTabControl();
                // Images and documents (tabs 4 and 5) are switched off by NuevoCliente and
                // switched back on here. If this block throws, the load ends after the error
                // message, before any data is filled.
                _tabControl.prenderTab(4);
                _tabControl.prenderTab(5);
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox ms = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, BrickControl.Util.Constantes.InformMessageType.Error);
                ms.Show();
                return;
            }
            _tabControl.ClearTabErrors();
            
            //Rellenamos los datos de la cabecera del cliente en la Vista del ViewModel
            vm.CargarCliente(objClienteTerceroBCtl);

            ucClientesDatosGenerales.CargarCliente(objClienteTerceroBCtl);

            //Rellenamos los datos del grid de contactos
            ucClientesContactos.LoadGridContactos(objClienteTerceroBCtl);

            //Rellenamos los datos del grid de delegaciones
            ucClientesDelegaciones.LoadGridDelegaciones(objClienteTerceroBCtl);

            ucClientesConfig.loadClienteTercerosBCtl(objClienteTerceroBCtl);

            ucClientesImagenes.LoadGrid(objClienteTerceroBCtl);

            ucClientesArchivosAdjuntos.LoadGrid(objClienteTerceroBCtl);


            //Finalmente deshabilitamos la pantalla de espera
            vm.CargaTerminada();
        }

        /// <summary>
        /// Este método va a Preparar la pantalla en modo Alta sobre un nuevo Cliente.
        /// Corresponde al evento ehClienteNuevo
        /// </summary>
        public void NuevoCliente()
        {
            // Only prepares the screen; the sub-controls are filled later in
            // vm_ehObjetoNuevoCreado when the view model raises ehObjetoNuevoCreado.
            vm.EsperarCarga();

            //Antes de nada ponemos en modo de edición solo los campos generales
            try
            {
                setSubPantallaVisible(ClientesEditViewModel.SubPantallas.DatosGenerales);
                // Clears tag selections left from the previous client before the blank one
                // arrives.
                ucClientesDatosGenerales.limpiarTagsSeleccionadosEnCombo();
                //Imagenes y Documentos se ponen como apagados inicialmente
                _tabControl.apagarTab(4);
                // A client that is not yet saved has its images and documents tabs off until
                // CargarCliente turns them on again.
                _tabControl.apagarTab(5);
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox ms = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, BrickControl.Util.Constantes.InformMessageType.Error);
                ms.Show();
                return;
            }

            _tabControl.ClearTabErrors();
            
            vm.NuevoCliente();
        }

        /// <summary>
        /// Receives the blank client built by the view model and resets every sub-control with
        /// vm.objClienteTerceroBCtl, then ends the waiting state started in NuevoCliente.
        /// </summary>
        void vm_ehObjetoNuevoCreado(object sender, EventArgs e)
        {
            //Aqui recibimos un objeto nuevo ya con todas las referncias creadas
            //Lo ponemos en todos los grids

            ucClientesDatosGenerales.NuevoCliente(vm.objClienteTerceroBCtl);
            ucClientesContactos.ResetGridContactos(vm.objClienteTerceroBCtl);
            ucClientesDelegaciones.ResetGridDelegaciones(vm.objClienteTerceroBCtl);
            ucClientesConfig.loadClienteTercerosBCtl(vm.objClienteTerceroBCtl);
            ucClientesImagenes.ResetGrid(vm.objClienteTerceroBCtl);
            ucClientesArchivosAdjuntos.ResetGrid(vm.objClienteTerceroBCtl);

            //Finalmente deshabilitamos la pantalla de espera
            CargaTerminada();
        }

        /// <summary>
        /// Public pass-throughs so callers outside the screen can start and end the view model's
        /// waiting state.
        /// </summary>
        public void EsperarCarga()
        {
            vm.EsperarCarga();
        }

        public void CargaTerminada()
        {
            vm.CargaTerminada();
        }

        #endregion

        /// <summary>
        /// Null until the first createUcTabControl call, which happens lazily from
        /// setSubPantallaVisible or CargarCliente.
        /// </summary>
        private UcTabTransitionControl _tabControl;

        /// <summary>
        /// On later calls it only reapplies the transition type, time and enabled flag from
        /// ScreenManager.Instance, so changed animation settings take effect. The first call builds
        /// the six tabs in the order that fixes indices 0 to 5 and adds the control to Contenido
        /// once.
        /// </summary>
        public void createUcTabControl()
        {
            try
            {
                if (_tabControl != null)
                {
                    _tabControl.setTransition(ScreenManager.Instance.AnimacionEdicionTabsTipo,
                                              ScreenManager.Instance.AnimacionEdicionTabsTiempo,
                                              ScreenManager.Instance.AnimacionesHabilitadas);
                    return;
                }
                _tabControl = new UcTabTransitionControl(ScreenManager.Instance.AnimacionEdicionTabsTipo,
                                                         ScreenManager.Instance.AnimacionEdicionTabsTiempo,
                                                         ScreenManager.Instance.AnimacionesHabilitadas);

                _tabControl.addTab(Utility.Translator.Translate("Datos Generales"), "datosGenerales.png", ucClientesDatosGenerales);
                _tabControl.addTab(Utility.Translator.Translate("Contactos"), "contactos.png", ucClientesContactos);
                _tabControl.addTab(Utility.Translator.Translate("Delegaciones"), "delegaciones.png", ucClientesDelegaciones);
                _tabControl.addTab(Utility.Translator.Translate("Configuraciones adicionales"), "configurar.png", ucClientesConfig);
                _tabControl.addTab(Utility.Translator.Translate("Imágenes"), "imagenesAdjuntas.png", ucClientesImagenes);
                _tabControl.addTab(Utility.Translator.Translate("Documentos"), "documentosAdjuntos.png", ucClientesArchivosAdjuntos);

                // Added only on the first call; later calls return early, so the tab control is
                // never inserted twice.
                Contenido.Children.Add(_tabControl);
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox ms = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, BrickControl.Util.Constantes.InformMessageType.Error);
                ms.Show();
            }
        }

        #region IUserControlManager Members

        /// <summary>
        /// Returns true without releasing sub-controls or unhooking any handler.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        /// <summary>
        /// Returns the control's XAML Name.
        /// </summary>
        public string getName()
        {
            return this.Name;
        }
        #endregion

        /// <summary>
        /// Passes the rendered content to Estilizar.recorrerControles, but only once the control
        /// has loaded; before that the call does nothing.
        /// </summary>
        public void regionalizar()
        {
            if (!loaded)
                return;
            Estilizar.recorrerControles(base.Content);
        }
        /// <summary>
        /// Has no body; calling it has no effect.
        /// </summary>
        public void cambiarAnimacionTileView()
        {
        }
    }
}
