/*
 * Runs the project edit screen. It builds six sub-controls (general data, contacts, budgets, extra
 * configuration, image and document attachments), shows them as tabs in a tab control that is
 * created on first use, and sends toolbar buttons and the F4–F8 keys to the new, refresh, save,
 * delete and close actions. Each save first stores the follow-up step in ProcesoDespuesDeGrabar,
 * saves a pending new postal code if there is one, checks the tabs and hands the project to the
 * view model. When the view model reports the save, the stored step runs.
 */
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.ModuloObras.Proyectos;
using Zalvovex.BrickControl.Silverlight.UserControls;
using Zalvovex.BrickControl.Util;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.Util;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Proyectos
{
    public partial class UcProyectosEdit : UserControl, IUserControlManager
    {
        #region Propiedades y Campos

        /// <summary>
        /// View model taken from the XAML resources in the constructor; it holds the edited project
        /// (objObraBCtl), EstadoFormulario and IsBusy, and raises the events this control handles.
        /// </summary>
        private ProyectosEditViewModel vm;
        /// <summary>
        /// Sub-controls are created once in the constructor and reused for every project; the order
        /// in which createUcTabControl adds them fixes the tab indices 0 to 5 used throughout the
        /// file.
        /// </summary>
        private UcProyectosDatosGenerales ucProyectosDatosGenerales;
        private UcProyectosContactos ucProyectosContactos;
        private UcProyectosPresupuestos ucProyectosPresupuestos;
        private UcProyectosConfig ucProyectosConfig;
        /// <summary>
        /// Both attachment fields use the same control type and are told apart by TipoAdjunto:
        /// ucImagenes ("Imagen") is tab 4 and ucArchivos ("Otros") is tab 5.
        /// </summary>
        private UcArchivosAdjuntos ucArchivos;
        private UcArchivosAdjuntos ucImagenes;

        /// <summary>
        /// Set by the first Loaded event; it stops the key handler from being attached twice and
        /// makes regionalizar do nothing before the content has loaded.
        /// </summary>
        private bool loaded;

        /// <summary>
        /// Created lazily by createUcTabControl, which setSubPantallaVisible, CargarProyecto and
        /// NuevoProyecto call before they use it.
        /// </summary>
        private UcTabTransitionControl _tabControl;

        /// <summary>
        /// Raised with null sender and arguments when a save started through SaveAndClose is
        /// reported done.
        /// </summary>
        public event EventHandler CerrarVentana;
        /// <summary>
        /// Evento que notifica a la ventana cuando debe cerrar la ventana
        /// </summary>
        public event EventHandler ButtonCerrarClickEvent;

        /// <summary>
        /// Neither event is raised in this class; they are handed to vm.GrabarProyecto and
        /// vm.EliminarProyecto respectively.
        /// </summary>
        public event EventHandler ehProyectoGrabado;
        public event EventHandler ehProyectoEliminado;
        /// <summary>
        /// Holds the step to run after a save: "Nuevo", "Refrescar", "Regresar", "Cargar" or
        /// "Cerrar"; any other value runs nothing. Each save entry point sets it before saving, and
        /// vm_ehProcesoDespuesDeGrabar reads it when the view model reports the save.
        /// </summary>
        public string ProcesoDespuesDeGrabar = "";

        #endregion

        #region Eventos de limpieza

        /// <summary>
        /// Metodo de limpieza de memoria
        /// </summary>
        /// <returns></returns>
        public bool Dispose()
        {
            // Releases nothing and reports success; the sub-controls and event subscriptions stay
            // in place.
            return true;
        }

        /// <summary>
        /// Recupera el nombre de la pantalla
        /// </summary>
        /// <returns></returns>
        public string getName()
        {
            return this.Name;
        }

        /// <summary>
        /// Evento que regionaliza todos los controles TextBox al usuario que se ha
        /// logeado en el sistema
        /// </summary>
        public void regionalizar()
        {
            // A call made before the Loaded handler has run does nothing; UserControl_Loaded calls
            // it again once loaded is true.
            if (loaded)
            {
                Estilizar.recorrerControles(this.Content);
            }
        }

        public string ScreenId { get; set; }

        /// <summary>
        /// Left empty, so calling it has no effect on this screen.
        /// </summary>
        public void cambiarAnimacionTileView()
        {

        }

        #endregion

        #region Eventos de Formulario
        /// <summary>
        /// Constructor de la clase. Donde se inicializa todo el formulario
        /// </summary>
        public UcProyectosEdit()
        {
            try
            {
                InitializeComponent();

                // The view model is the resource keyed "ViewModel" in the XAML and is given this
                // control's Dispatcher before any sub-control or handler uses it.
                vm = (this.Resources["ViewModel"] as ProyectosEditViewModel);
                vm.init(Dispatcher);

                // The sub-controls are built here but go on screen only when createUcTabControl
                // first runs.
                ucProyectosDatosGenerales = new UcProyectosDatosGenerales();
                ucProyectosDatosGenerales.regionalizar();
                // When general data finishes saving a new postal code it raises this event, and
                // the handler then saves the project; this is the second half of the two-step
                // save.
                ucProyectosDatosGenerales.OnNotifyCPostalSaved += ucProyectosDatosGenerales_OnNotifyCPostalSaved;
                ucProyectosContactos = new UcProyectosContactos();
                ucProyectosPresupuestos = new UcProyectosPresupuestos();
                // Editing a budget row can change the currency values shown in general data, so
                // every end of a row edit refreshes them.
                ucProyectosPresupuestos.xamWebGridPresupuestos.RowExitedEditMode += new EventHandler<EditingRowEventArgs>(xamWebGridPresupuestos_RowExitedEditMode);
                ucProyectosConfig = new UcProyectosConfig();
                // Both attachment controls get the same "PROYECTO" constructor argument, and both
                // drive the single vm.IsBusy flag while they work.
                ucImagenes = new UcArchivosAdjuntos("PROYECTO");
                ucImagenes.EmpezarAnimacionEspera += ucImagenes_EmpezarAnimacionEspera;
                ucImagenes.TerminarAnimacionEspera += ucImagenes_TerminarAnimacionEspera;
                ucImagenes.TipoAdjunto = "Imagen";
                ucArchivos = new UcArchivosAdjuntos("PROYECTO");
                ucArchivos.EmpezarAnimacionEspera += ucArchivos_EmpezarAnimacionEspera;
                ucArchivos.TerminarAnimacionEspera += ucArchivos_TerminarAnimacionEspera;
                ucArchivos.TipoAdjunto = "Otros";

                // These subscriptions pass the view model's results back to the tabs: a duplicate
                // code or a currency mismatch points the user to tab 0, a load request fills every
                // tab, a new object resets them, and a finished save runs the step stored in
                // ProcesoDespuesDeGrabar.
                vm.ehProcesoDespuesDeGrabar += vm_ehProcesoDespuesDeGrabar;
                vm.ehExisteCodigo += vm_ehExisteProyecto;
                vm.ehCargarProyecto += vm_ehCargarProyecto;
                vm.ehObjetoNuevoCreado += vm_ehObjetoNuevoCreado;
                vm.ehMonedaBasePreciosDiferente += vm_ehMonedaBasePreciosDiferente;
                ucProyectosDatosGenerales.ehRefrescarTitulo += ucProyectosDatosGenerales_ehRefrescarTitulo;

                loaded = false;
            }
            catch (Exception ex)
            {
                // Construction errors go to NotifyErrorsHelper and straight to a message box
                // instead of through vm.InformException, which the other handlers use.
                NotifyErrorsHelper.NotifyException(ex);
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();

            }
        }

        /// <summary>
        /// Evento que ocurre cuando se consulta un Proyecto por su codigo. Este evento lo que hace es
        /// notificarle al Usario que el codigo existe y establecer el foco en el Tab de datos generales.
        /// </summary>
        /// <param name="sender">Viene el codigo que existe</param>
        /// <param name="e"></param>
        private void vm_ehExisteProyecto(object sender, EventArgs e)
        {
            try
            {
                // The sender carries the duplicate code as a string; a sender of any other type
                // gives null here.
                ucProyectosDatosGenerales.NotificaExisteProyecto(sender as String);
                // Switching to tab 0 also creates the tab control if needed, so SetTabError(0) on
                // the next line has an instance to mark.
                setSubPantallaVisible(ProyectosEditViewModel.SubPantallas.DatosGenerales);
                _tabControl.SetTabError(0);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Evento que ocurre cuando se cambia la moneda base de precios por una no compatible.
        /// Este evento lo que hace es
        /// notificarle al Usuario que la moneda de precios base es diferente y establecer el foco en el Tab de datos generales.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vm_ehMonedaBasePreciosDiferente(object sender, EventArgs e)
        {
            try
            {
                // Unlike the duplicate-code case, no value is passed; general data shows its own
                // currency message.
                ucProyectosDatosGenerales.NotificaMonedaBasePreciosDiferente();
                setSubPantallaVisible(ProyectosEditViewModel.SubPantallas.DatosGenerales);
                _tabControl.SetTabError(0);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Evento que ocurre cuando ocurre algún cambio en el MonedaBase del presupuesto
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void xamWebGridPresupuestos_RowExitedEditMode(object sender, EditingRowEventArgs e)
        {
            try
            {
                // Runs every time a row leaves edit mode, whether or not its currency value
                // changed.
                ucProyectosDatosGenerales.ActualizarValorMonedaPresupuestos();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Método que prende el busy indicator
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ucImagenes_EmpezarAnimacionEspera(object sender, EventArgs e)
        {
            // The image and document attachment controls both set and clear this one vm.IsBusy
            // flag.
            vm.IsBusy = true;
        }

        /// <summary>
        /// Método que apaga el busy indicator
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ucImagenes_TerminarAnimacionEspera(object sender, EventArgs e)
        {
            vm.IsBusy = false;
        }

        /// <summary>
        /// Método que prende el busy indicator
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ucArchivos_EmpezarAnimacionEspera(object sender, EventArgs e)
        {
            vm.IsBusy = true;
        }

        /// <summary>
        /// Método que apaga el busy indicator
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ucArchivos_TerminarAnimacionEspera(object sender, EventArgs e)
        {
            vm.IsBusy = false;
        }



        /// <summary>
        /// Evento que refresca el titulo de la pantalla por si se cambia
        /// el nombre del proyecto.
        /// Debe ir asociado desde el inicio, porque desde el grab aun no se cargan los eventos
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ucProyectosDatosGenerales_ehRefrescarTitulo(object sender, EventArgs e)
        {
            vm.RefrescarTitulo();
        }


        /// <summary>
        /// Método cuando se carga la pantalla, en que se asocian las teclas de acceso
        /// y se regionalizan los controles
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire again when the control is added to the visual tree once more;
                // the early return stops a second KeyUp subscription, which would make every
                // shortcut run twice.
                if (loaded)
                {
                    return;
                }

                loaded = true;
                KeyUp += new KeyEventHandler(UcProyectosEdit_KeyUp);

                // Called after loaded is set to true; before that, regionalizar skips the styling
                // pass.
                regionalizar();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void UcProyectosEdit_KeyUp(object sender, KeyEventArgs e)
        {
            // Shortcuts reuse the button handlers with a null sender and null arguments: F4 new,
            // F5 refresh, F6 save, F7 delete, F8 close. With F8, those nulls are passed on to
            // ButtonCerrarClickEvent subscribers when nothing has changed.
            switch (e.Key)
            {
                case Key.F4:
                    this.buttonNueva_Click(null, null);
                    break;
                case Key.F5:
                    this.buttonRefresh_Click(null, null);
                    break;
                case Key.F6:
                    this.buttonSave_Click(null, null);
                    break;
                case Key.F7:
                    this.buttonEliminar_Click(null, null);
                    break;
                case Key.F8:
                    this.buttonCerrar_Click(null, null);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Este metodo ejecuta el proceso indicado despues de grabar el Proyecto
        /// </summary>
        private void vm_ehProcesoDespuesDeGrabar(object sender, EventArgs e)
        {
            try
            {
                // The view model passes the saved project as the sender; any other type makes the
                // cast throw, and the catch sends that to InformException.
                ObraBCtl objObraBCtl = (ObraBCtl)sender;
                // Example: pressing Save sets "Cargar", so after the view model saves, the saved
                // ObraBCtl is loaded back into every tab. Answering Yes on the close prompt sets
                // "Regresar", so ButtonCerrarClickEvent is raised with the saved project as its
                // sender.
                switch (ProcesoDespuesDeGrabar)
                {
                    case "Nuevo":
                        this.NuevoProyecto();
                        break;
                    case "Refrescar":
                        vm.RefrescarProyecto();
                        break;
                    case "Regresar":
                        if (ButtonCerrarClickEvent != null)
                        {
                            ButtonCerrarClickEvent(sender, e);
                        }
                        break;
                    case "Cargar":
                        CargarProyecto(objObraBCtl);
                        break;
                    case "Cerrar":
                        // CerrarVentana gets null sender and arguments, unlike the "Regresar"
                        // case.
                        CerrarVentana(null, null);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Este metodo carga todos los datos del Proyecto recibido
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vm_ehCargarProyecto(object sender, EventArgs e)
        {
            try
            {
                // The sender is the project to show; CargarProyecto fills the view model and every
                // tab from it.
                ObraBCtl objObraBCtl = (ObraBCtl)sender;

                CargarProyecto(objObraBCtl);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #endregion

        #region Eventos de Botones

        /// <summary>
        /// Evento cuando se presiona el boton Nuevo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonNueva_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Unsaved changes are checked in three places only: the view model, the contacts
                // tab and the budgets tab.
                if (!vm.HasDataChanged() && !ucProyectosContactos.HasDataChanged() && !ucProyectosPresupuestos.HasDataChanged())
                {
                    NuevoProyecto();
                }
                else
                {
                    // Yes/No/Cancel prompt with No focused; zalvovexMessageBoxNuevo_Closed handles
                    // the answer, so this method returns before the user replies.
                    ChWinZalvovexMessageBox zalvovexMessageBoxNuevo = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Confirmación"),
                                    Utility.Translator.Translate("Desea guardar los cambios antes de continuar?"),
                                    Constantes.InformMessageType.Question, Constantes.InformMessageButton.YesNoCancel, ChWinZalvovexMessageBox.FocusButton.No, false);
                    zalvovexMessageBoxNuevo.Closed += new EventHandler(zalvovexMessageBoxNuevo_Closed);
                    zalvovexMessageBoxNuevo.Show();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Evento que se ejecuta cuando se cierra el mensaje de grabar por Nuevo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void zalvovexMessageBoxNuevo_Closed(object sender, EventArgs e)
        {
            try
            {
                ChWinZalvovexMessageBox zalvovexMessageBox = sender as ChWinZalvovexMessageBox;
                // Yes saves first and starts the new project only after the save is reported; No
                // drops the edits and starts it now; Cancel or any other result leaves the screen
                // as it is.
                if (zalvovexMessageBox.Result == MessageBoxResult.Yes)
                {
                    ProcesoDespuesDeGrabar = "Nuevo";
                    // If general data holds a new postal code, it is saved first and its saved
                    // event calls GrabarProyecto; otherwise the project is saved directly. In both
                    // cases the follow-up step is already "Nuevo".
                    if(ucProyectosDatosGenerales.isCodigoPostalNuevo())
                    {
                        ucProyectosDatosGenerales.saveCodigoPostalNuevo();
                    }
                    else
                    {
                        GrabarProyecto();
                    }
                }
                else if (zalvovexMessageBox.Result == MessageBoxResult.No)
                {
                    NuevoProyecto();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Evento cuando se presiona el boton Refrescar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonRefresh_Click(object sender, RoutedEventArgs e)
        {
            // Refresh needs a loaded project, shown by the "Edicion" state; in any other state
            // only a warning appears.
            if (vm.EstadoFormulario == "Edicion")
            {
                try
                {
                    if (!vm.HasDataChanged() && !ucProyectosContactos.HasDataChanged() && !ucProyectosPresupuestos.HasDataChanged())
                    {
                        // Tab error marks are cleared before reloading so they do not stay on data
                        // they no longer refer to.
                        _tabControl.ClearTabErrors();
                        vm.RefrescarProyecto();
                    }
                    else
                    {
                        ChWinZalvovexMessageBox zalvovexMessageBoxRefrescar = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Confirmación"),
                                 Utility.Translator.Translate("Desea guardar los cambios antes de continuar?"),
                                 Constantes.InformMessageType.Question, Constantes.InformMessageButton.YesNoCancel);
                        zalvovexMessageBoxRefrescar.Closed += new EventHandler(zalvovexMessageBoxRefrescar_Closed);
                        zalvovexMessageBoxRefrescar.Show();
                    }
                }
                catch (Exception ex)
                {
                    vm.InformException = ex;
                }
            }
            else
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"), Utility.Translator.Translate("No hay un Proyecto seleccionado."),
                                Constantes.InformMessageType.Warning, Constantes.InformMessageButton.Ok).Show();
            }
        }

        /// <summary>
        /// Evento que se ejecuta cuando se cierra el mensaje de grabar por Refrescar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void zalvovexMessageBoxRefrescar_Closed(object sender, EventArgs e)
        {
            try
            {
                ChWinZalvovexMessageBox zalvovexMessageBox = sender as ChWinZalvovexMessageBox;
                // Same three-way handling as the New prompt, with "Refrescar" as the follow-up
                // step and a reload instead of a new project on No.
                if (zalvovexMessageBox.Result == MessageBoxResult.Yes)
                {
                    ProcesoDespuesDeGrabar = "Refrescar";
                    if (ucProyectosDatosGenerales.isCodigoPostalNuevo())
                    {
                        ucProyectosDatosGenerales.saveCodigoPostalNuevo();
                    }
                    else
                    {
                        GrabarProyecto();
                    }
                }
                else if (zalvovexMessageBox.Result == MessageBoxResult.No)
                {
                    _tabControl.ClearTabErrors();
                    vm.RefrescarProyecto();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Evento cuando se presiona el boton Eliminar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonEliminar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Delete is offered only in the "Edicion" state; the prompt has Yes and No only,
                // and only Yes does anything.
                if (vm.EstadoFormulario == "Edicion")
                {
                    ChWinZalvovexMessageBox zalvovexMessageBoxEliminar = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Confirmación"),
                        Utility.Translator.Translate("Desea eliminar los datos del Proyecto seleccionado?"),
                        Constantes.InformMessageType.Question, Constantes.InformMessageButton.YesNo);
                    zalvovexMessageBoxEliminar.Closed += new EventHandler(zalvovexMessageBoxEliminar_Closed);
                    zalvovexMessageBoxEliminar.Show();
                }
                else
                {
                    new ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"), Utility.Translator.Translate("No hay un Proyecto seleccionado."),
                        Constantes.InformMessageType.Warning, Constantes.InformMessageButton.Ok).Show();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Evento que se ejecuta cuando se cierra el mensaje de eliminar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void zalvovexMessageBoxEliminar_Closed(object sender, EventArgs e)
        {
            try
            {
                ChWinZalvovexMessageBox zalvovexMessageBox = sender as ChWinZalvovexMessageBox;
                if (zalvovexMessageBox.Result == MessageBoxResult.Yes)
                {
                    // The view model performs the delete and receives ehProyectoEliminado.
                    vm.EliminarProyecto(ehProyectoEliminado);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Graba el Proyecto y cierra la ventana
        /// </summary>
        public void SaveAndClose()
        {
            try
            {
                // Public entry for the host window: the follow-up step "Cerrar" raises
                // CerrarVentana once the view model reports the save.
                ProcesoDespuesDeGrabar = "Cerrar";
                if (ucProyectosDatosGenerales.isCodigoPostalNuevo())
                {
                    ucProyectosDatosGenerales.saveCodigoPostalNuevo();
                }
                else
                {
                    GrabarProyecto();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Evento cuando se presiona el boton Grabar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With "Cargar", the saved project is loaded back from the object the view model
                // returns; CargarProyecto also turns on tabs 4 and 5, which a new project has
                // turned off.
                ProcesoDespuesDeGrabar = "Cargar";
                if (ucProyectosDatosGenerales.isCodigoPostalNuevo())
                {
                    ucProyectosDatosGenerales.saveCodigoPostalNuevo();
                }
                else
                {
                    GrabarProyecto();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Evento que ocurre cuando el codigo postal nuevo se ha grabado, y graba el Proyecto
        /// </summary>
        /// <param name="codigoPostalInfo"></param>
        private void ucProyectosDatosGenerales_OnNotifyCPostalSaved(CodigoPostalInfo codigoPostalInfo)
        {
            // The postal code argument is not used; the project save reads the screen again, and
            // the ProcesoDespuesDeGrabar value set before the postal code save still chooses the
            // follow-up step.
            GrabarProyecto();
        }


        /// <summary>
        /// Método que se encarga de verificar que los datos ingresados en el formulario 
        /// sean coherentes y válidos y luego de esto manda a grabar a la base de datos
        /// </summary>
        private void GrabarProyecto()
        {
            // Errors from an earlier attempt are cleared first, so only problems found in this
            // pass stay marked.
            _tabControl.ClearTabErrors();

            //Se carga los datos del formulario a las variables del modelo
            ucProyectosDatosGenerales.cargarTagsSeleccionadasEnObjeto();
            try
            {
                // Every check runs even after one fails, so all faulty tabs are flagged in one
                // pass. Each failing check also switches to its tab, so the last failing one in
                // the order 0, 1, 2, 4, 5 is left showing. Example: errors in contacts and
                // documents mark tabs 1 and 5 and leave tab 5 on screen. Tab 3 (configuration) is
                // not checked.
                bool hayErrores = false;
                if (ucProyectosDatosGenerales.ExistenDatosErroneos())
                {
                    setSubPantallaVisible(ProyectosEditViewModel.SubPantallas.DatosGenerales);
                    // Only tab 0 gets a message text; the other tabs are flagged without one.
                    _tabControl.SetTabError(0, Utility.Translator.Translate("Debe rellenar los campos que estan marcados con fondo rojo"));
                    hayErrores = true;
                }

                if (ucProyectosContactos.HasDataError())
                {
                    setSubPantallaVisible(ProyectosEditViewModel.SubPantallas.Contactos);
                    _tabControl.SetTabError(1);
                    hayErrores = true;
                }

                if (ucProyectosPresupuestos.HasDataError())
                {
                    setSubPantallaVisible(ProyectosEditViewModel.SubPantallas.Presupuestos);
                    _tabControl.SetTabError(2);
                    hayErrores = true;
                }

                if (ucImagenes.HasDataError())
                {
                    setSubPantallaVisible(ProyectosEditViewModel.SubPantallas.Imagenes);
                    _tabControl.SetTabError(4);
                    hayErrores = true;
                }

                if (ucArchivos.HasDataError())
                {
                    setSubPantallaVisible(ProyectosEditViewModel.SubPantallas.Archivos);
                    _tabControl.SetTabError(5);
                    hayErrores = true;
                }

                if (!hayErrores)
                {
                    // General data is copied into the project only after every check passes, right
                    // before the view model save; a failed check skips both the copy and the save.
                    ucProyectosDatosGenerales.screenToObject();
                    vm.GrabarProyecto(ehProyectoGrabado);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Evento cuando se presiona el boton Cerrar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonCerrar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no changes, the close request goes straight to the host through
                // ButtonCerrarClickEvent; with no subscriber, nothing happens.
                if (!vm.HasDataChanged() && !ucProyectosContactos.HasDataChanged() && !ucProyectosPresupuestos.HasDataChanged())
                {
                    if (ButtonCerrarClickEvent != null)
                    {
                        ButtonCerrarClickEvent(sender, e);
                    }
                }
                else
                {
                    ChWinZalvovexMessageBox zalvovexMessageBoxRegresar = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Confirmación"),
                                                Utility.Translator.Translate("Desea guardar los cambios antes de continuar?"),
                                                Constantes.InformMessageType.Question, Constantes.InformMessageButton.YesNoCancel);
                    zalvovexMessageBoxRegresar.Closed += new EventHandler(zalvovexMessageBoxRegresar_Closed);
                    zalvovexMessageBoxRegresar.Show();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Evento que se ejecuta cuando se cierra el mensaje de regresar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void zalvovexMessageBoxRegresar_Closed(object sender, EventArgs e)
        {
            try
            {
                ChWinZalvovexMessageBox zalvovexMessageBox = sender as ChWinZalvovexMessageBox;
                // Yes saves with "Regresar" so the host is asked to close after the save; No
                // closes without saving; Cancel keeps the screen open.
                if (zalvovexMessageBox.Result == MessageBoxResult.Yes)
                {
                    ProcesoDespuesDeGrabar = "Regresar";
                    if (ucProyectosDatosGenerales.isCodigoPostalNuevo())
                    {
                        ucProyectosDatosGenerales.saveCodigoPostalNuevo();
                    }
                    else
                    {
                        GrabarProyecto();
                    }
                }
                else if (zalvovexMessageBox.Result == MessageBoxResult.No)
                {
                    if (ButtonCerrarClickEvent != null)
                    {
                        // Here the sender passed on is the message box, not a button.
                        ButtonCerrarClickEvent(sender, e);
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        #endregion

        /// <summary>
        /// Maps a sub-screen to its tab index; the numbers follow the addTab order in
        /// createUcTabControl, and index 3 (configuration) has no case. The tab control is created
        /// first, so callers can use _tabControl right after this call.
        /// </summary>
        void setSubPantallaVisible(ProyectosEditViewModel.SubPantallas subp)
        {
            createUcTabControl();
            switch (subp)
            {
                case ProyectosEditViewModel.SubPantallas.DatosGenerales:
                    _tabControl.mostrarTab(0);
                    break;
                case ProyectosEditViewModel.SubPantallas.Contactos:
                    _tabControl.mostrarTab(1);
                    break;
                case ProyectosEditViewModel.SubPantallas.Presupuestos:
                    _tabControl.mostrarTab(2);
                    break;
                case ProyectosEditViewModel.SubPantallas.Imagenes:
                    _tabControl.mostrarTab(4);
                    break;
                case ProyectosEditViewModel.SubPantallas.Archivos:
                    _tabControl.mostrarTab(5);
                    break;
                default:
                    break;
            }
        }

        #region Estructura CRUD

        /// <summary>
        /// Metodos que recargan los datos del Proyecto que se selecciono en Tiles
        /// </summary>
        public void CargarProyecto(ObraBCtl objObraBCtl)
        {
            try
            {
                vm.EsperarCarga();

                // If setting up the tabs fails, a message box shows the error and the method
                // returns before any tab is filled and before vm.CargaTerminada.
                try
                {
                    createUcTabControl();
                    // Tabs 4 and 5 (images, documents) are turned on for a loaded project;
                    // NuevoProyecto turns them off.
                    _tabControl.prenderTab(4);
                    _tabControl.prenderTab(5);
                }
                catch (Exception ex)
                {
                    new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
                    return;
                }

                _tabControl.ClearTabErrors();

                // The view model gets the project first, then each sub-control loads the same
                // ObraBCtl instance in tab order.
                vm.CargarProyecto(objObraBCtl);
                ucProyectosDatosGenerales.CargarProyecto(objObraBCtl);
                ucProyectosContactos.LoadGridContactos(objObraBCtl);
                ucProyectosPresupuestos.LoadGridPresupuestos(objObraBCtl);
                ucProyectosConfig.loadObraBCtl(objObraBCtl);
                ucImagenes.LoadGrid(objObraBCtl);
                ucArchivos.LoadGrid(objObraBCtl);
                vm.CargaTerminada();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Metodo que prepara la pantalla para un Proyecto nuevo
        /// </summary>
        public void NuevoProyecto()
        {
            try
            {
                vm.EsperarCarga();

                try
                {
                    // Showing tab 0 also creates the tab control, which the apagarTab calls below
                    // need.
                    setSubPantallaVisible(ProyectosEditViewModel.SubPantallas.DatosGenerales);
                    ucProyectosDatosGenerales.limpiarTagsSeleccionadosEnCombo();
                    _tabControl.apagarTab(4);
                    _tabControl.apagarTab(5);
                }
                catch (Exception ex)
                {
                    new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
                    return;
                }

                _tabControl.ClearTabErrors();

                // The tabs are not reset here; vm_ehObjetoNuevoCreado resets them with the new
                // object when the view model raises ehObjetoNuevoCreado.
                vm.NuevoProyecto(true);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Evento que ocurre cuando se creo un nuevo Proyecto
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vm_ehObjetoNuevoCreado(object sender, EventArgs e)
        {
            // Every tab gets the view model's new objObraBCtl, and CargaTerminada runs after all
            // the resets.
            ucProyectosDatosGenerales.NuevoProyecto(vm.objObraBCtl);
            ucProyectosContactos.ResetGridContactos(vm.objObraBCtl);
            ucProyectosConfig.loadObraBCtl(vm.objObraBCtl);
            ucProyectosPresupuestos.ResetGridPresupuestos(vm.objObraBCtl);
            ucImagenes.ResetGrid(vm.objObraBCtl);
            ucArchivos.ResetGrid(vm.objObraBCtl);
            CargaTerminada();
            // A new project that already holds budgets is marked Modified; with zero budgets, its
            // persistence state stays as the view model set it.
            if (vm.objObraBCtl.Presupuestos.Count > 0)
            {
                vm.objObraBCtl.PersistenceState = PersistenceStateEnum.Modified;
            }
        }


        /// <summary>
        /// Verificamos si la Obra O alguno de sus Hijos han sufrido cambios
        /// </summary>
        /// <returns></returns>
        public bool HasDataChanged()
        {
            // Returns false while any of the three is still null; after that, it returns true as
            // soon as one of them reports changes.
            if (vm != null && ucProyectosContactos != null && ucProyectosPresupuestos != null)
            {
                if (vm.HasDataChanged() || ucProyectosContactos.HasDataChanged() || ucProyectosPresupuestos.HasDataChanged())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Both methods pass straight through to the view model; vm_ehObjetoNuevoCreado uses
        /// CargaTerminada to end the new-project setup.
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

        #region Estructura Tabs

        public void createUcTabControl()
        {
            try
            {
                // On later calls only the transition settings are refreshed from ScreenManager, so
                // animation changes made after creation take effect without rebuilding the tabs.
                if (_tabControl != null)
                {
                    _tabControl.setTransition(ScreenManager.Instance.AnimacionEdicionTabsTipo,
                    ScreenManager.Instance.AnimacionEdicionTabsTiempo,
                    ScreenManager.Instance.AnimacionesHabilitadas);
                    return;
                }
                _tabControl = new UcTabTransitionControl(
                    ScreenManager.Instance.AnimacionEdicionTabsTipo,
                    ScreenManager.Instance.AnimacionEdicionTabsTiempo,
                    ScreenManager.Instance.AnimacionesHabilitadas);

                // The addTab order fixes the indices used everywhere else: 0 general data, 1
                // contacts, 2 budgets, 3 configuration, 4 images, 5 documents. Inserting or
                // reordering a tab means changing every mostrarTab, SetTabError, prenderTab and
                // apagarTab index in this class.
                _tabControl.addTab(Utility.Translator.Translate("Datos Generales"), "datosGenerales.png", ucProyectosDatosGenerales);
                _tabControl.addTab(Utility.Translator.Translate("Contactos"), "contactos.png", ucProyectosContactos);
                _tabControl.addTab(Utility.Translator.Translate("Presupuestos"), "presupuestos.png", ucProyectosPresupuestos);
                _tabControl.addTab(Utility.Translator.Translate("Configuraciones adicionales"), "configurar.png", ucProyectosConfig);
                _tabControl.addTab(Utility.Translator.Translate("Imágenes"), "imagenesAdjuntas.png", ucImagenes);
                _tabControl.addTab(Utility.Translator.Translate("Documentos"), "documentosAdjuntos.png", ucArchivos);
                // The tab control is added to the Contenido panel only when it is first created.
                Contenido.Children.Add(_tabControl);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        #endregion
    }
}
