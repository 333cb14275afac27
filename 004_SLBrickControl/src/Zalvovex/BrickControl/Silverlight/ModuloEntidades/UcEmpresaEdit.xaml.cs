/*
 * Runs the add-and-edit form for a company. The form hosts six child panels as tabs and routes the
 * toolbar buttons and the F4–F8 keys to new, refresh, save, delete and close actions. Saving
 * checks every panel and marks the failing tabs. If the postal code is new, it is stored first and
 * its saved notification starts the company save. For an existing company, the save first confirms
 * the delegations grid and then the sales-invoice grid, each step continuing from the previous
 * one's ehConfirmDone event, before the view model stores the company. Unsaved-change prompts
 * answer through message-box callbacks, and the isNewSelected and isClosing flags carry the user's
 * choice until actualizarInfo is called.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Zalvovex.BrickControl.Presentation.Controls;
using System.Windows.Input;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.UserControls;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.BrickControl.ViewModel;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades
{
    /// <summary>
    /// Devuelve el formulario para el alta y la modificación de empresas.
    /// </summary>
    public partial class UcEmpresaEdit : UserControl, IUserControlManager
    {
        /// <summary>
        /// These texts are translated once, when the instance is built, and are reused by every
        /// confirmation box this form opens.
        /// </summary>
        string TITLE_CONFIRM = Utility.Translator.Translate("Confirmación");
        string MESSAGE_CONFITM = Utility.Translator.Translate("Desea guardar los cambios antes de continuar?");
        string MESSAGE_DELETE = Utility.Translator.Translate("Desea eliminar la información de la empresa?");

        public event EventHandler<RoutedEventArgs> ButtonCerrarClickEvent;

        /// <summary>
        /// Evento necesario para detectar cuando se realiza una operación de guardado satisfactorio.
        /// </summary>
        public event EventHandler<ViewModelEventArgs> OnNotifyEmpresaGuardada;

        /// <summary>
        /// Evento necesario para detectar cuando se han rellenado todos los campos de un formulario.
        /// </summary>
        public event EventHandler<ViewModelEventArgs> OnNotifyEmpresaInfoCompleta;

        /// <summary>
        /// Evento necesario para detectar cuando se produce una operación de borrado de una empresa.
        /// </summary>
        public event EventHandler<ViewModelEventArgs> OnNotifyEmpresaBorrada;

        /// <summary>
        /// Taken in the constructor from the XAML resource named "ViewModel". Every handler below
        /// depends on it and reports its exceptions through its InformException property.
        /// </summary>
        private EmpresaEditViewModel vm;

        /// <summary>
        /// These panels are created once in the constructor and added as tabs the first time
        /// createUcTabControl runs. Their tab indexes follow that add order: 0 general data, 1
        /// sales invoices, 2 delegations, 3 configuration, 4 images, 5 documents.
        /// </summary>
        UcEmpresaDatosGenerales ucEmpresaDatosGenerales;
        UcEmpresaFacturasVenta ucEmpresaFacturasVenta;
        UcEmpresaDelegaciones ucEmpresaDelegaciones;
        UcEmpresaConfig ucEmpresaConfig;
        UcArchivosAdjuntos ucArchivos;
        UcArchivosAdjuntos ucImagenes;

        /// <summary>
        /// isNewSelected makes actualizarInfo start a blank company after a save. isClosing makes
        /// it raise the close event. loaded keeps the wiring in UserControl_Loaded from running
        /// more than once.
        /// </summary>
        bool isNewSelected = false;
        bool isClosing = false;
        bool loaded = false;

        /// <summary>
        /// Built by the first setSubPantallaVisible call at the end of the constructor, so the
        /// other methods can use it without a null check.
        /// </summary>
        UcTabTransitionControl tabTransitionControl;

		/// <summary>
		/// The order here matters. The panels must exist before setSubPantallaVisible, because that
		/// call builds the tab control and adds them as tabs. The view model must be initialised
		/// with the dispatcher before its events are subscribed.
		/// </summary>
		public UcEmpresaEdit()
        {
            InitializeComponent();
            this.vm = (EmpresaEditViewModel)this.Resources["ViewModel"];
            this.vm.init(this.Dispatcher);
            this.vm.OnNotifyExistsEmpresa += new EmpresaEditViewModel.OnNotifyExistsEmpresaHandler(ViewModel_OnNotifyExistsEmpresa);
            this.vm.OnNotifyEmpresaSaved += new EmpresaEditViewModel.OnNotifyEmpresaSavedHandler(ViewModel_OnNotifyEmpresaSaved);
            this.vm.OnNotifyReloadEmpresa += new EventHandler<ViewModelEventArgs>(ViewModel_OnNotifyReloadEmpresa);
            this.vm.OnSubPantallaVisibleChanged += new EmpresaEditViewModel.OnSubPantallaVisibleChangedHandler(ViewModel_OnSubPantallaVisibleChanged);

            ucEmpresaDatosGenerales = new UcEmpresaDatosGenerales();
            ucEmpresaDatosGenerales.regionalizar();
            ucEmpresaDelegaciones = new UcEmpresaDelegaciones();
            ucEmpresaDelegaciones.regionalizar();
            ucEmpresaDelegaciones.ehConfirmDone += new EventHandler(ucEmpresaDelegaciones_ehConfirmDone);
            ucEmpresaConfig = new UcEmpresaConfig();
            ucEmpresaFacturasVenta = new UcEmpresaFacturasVenta();
            ucEmpresaFacturasVenta.regionalizar();
            ucEmpresaFacturasVenta.ehConfirmDone += new EventHandler(ucEmpresaFacturasVenta_ehConfirmDone);

            // Both attachment panels are created with the same "EMPRESA" argument and differ only
            // in TipoAdjunto. Their wait-animation events switch the view model's busy flag on and
            // off.
            ucImagenes = new UcArchivosAdjuntos("EMPRESA");
            ucImagenes.EmpezarAnimacionEspera += new EventHandler(ucImagenes_EmpezarAnimacionEspera);
            ucImagenes.TerminarAnimacionEspera += new EventHandler(ucImagenes_TerminarAnimacionEspera);
            ucImagenes.TipoAdjunto = "Imagen";

            ucArchivos = new UcArchivosAdjuntos("EMPRESA");
            ucArchivos.EmpezarAnimacionEspera += new EventHandler(ucArchivos_EmpezarAnimacionEspera);
            ucArchivos.TerminarAnimacionEspera += new EventHandler(ucArchivos_TerminarAnimacionEspera);
            ucArchivos.TipoAdjunto = "Otros";

            ucEmpresaDatosGenerales.ehRefrescarTitulo += new EventHandler(ucEmpresaDatosGenerales_ehRefrescarTitulo);

            // Besides selecting the first tab, this call creates tabTransitionControl.
            setSubPantallaVisible(EmpresaEditViewModel.SubPantallas.DatosGenerales);

            this.isNewSelected = false;
            this.isClosing = false;
            this.loaded = false;
        }


        /// <summary>
        /// Focus is taken on every Loaded event, but the handlers are attached only on the first
        /// one. Attaching them again would make each F-key press or postal-code save run its action
        /// twice. loaded is set before regionalizar because that method does nothing while the flag
        /// is false.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Focus();

                if(this.loaded)
                    return;

                this.loaded = true;
                this.ucEmpresaDatosGenerales.OnNotifyCPostalSaved += new UcEmpresaDatosGenerales.OnNotifyCPostalSavedHandler(ucEmpresaDatosGenerales_OnNotifyCPostalSaved);
                this.KeyUp += new KeyEventHandler(UcEmpresaEdit_KeyUp);
                this.regionalizar();
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Each function key calls the matching button handler with null sender and arguments, so
        /// those handlers must not depend on them. F4 new, F5 refresh, F6 save, F7 delete, F8
        /// close.
        /// </summary>
        void UcEmpresaEdit_KeyUp(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.F4 || e.Key == Key.F5 || e.Key == Key.F6 || e.Key == Key.F7 || e.Key == Key.F8))
            {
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
                }
            }
        }




        /// <summary>
        /// The checks are independent, so several tabs can be marked in one pass. The visible tab
        /// ends up being the last one that failed: if both the general data and the documents fail,
        /// tabs 0 and 5 are marked and tab 5 is shown.
        /// </summary>
        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                // Marks left by an earlier attempt are removed, so only this pass's failures stay
                // highlighted.
                this.tabTransitionControl.ClearTabErrors();

                bool err = false;

                // Comprobación de datos generales ok
                if (!this.ucEmpresaDatosGenerales.dataOk())
                {
                    this.setSubPantallaVisible(EmpresaEditViewModel.SubPantallas.DatosGenerales);
                    this.tabTransitionControl.SetTabError(0, Utility.Translator.Translate("Debe rellenar los campos que estan marcados con fondo rojo")); ;
                    err = true;
                }

                // Comprobación de datos de Facturación ok
                if (this.ucEmpresaFacturasVenta.HasDataError() && this.vm.IsEmpresaNueva)
                {
                    this.setSubPantallaVisible(EmpresaEditViewModel.SubPantallas.FacturasVenta);
                    this.tabTransitionControl.SetTabError(1);
                    err = true;
                }
                else
                {
                    //LIMPIA LA COLA PARA GRABAR LA INFORMACION DE LAS FACTURAS DE VENTA
                    foreach (Zalvovex.Renrerix.Core.BusinessObject cu in ucEmpresaFacturasVenta.vm.GrdMgr.DataSource)
                    {
                        cu.CleanExternalErrors();
                        cu.CleanInternalError();
                    }
                }

                // Comprobación de datos de Delegados ok
                if (this.ucEmpresaDelegaciones.HasDataError() && this.vm.IsEmpresaNueva)
                {
                    this.setSubPantallaVisible(EmpresaEditViewModel.SubPantallas.Delegaciones);
                    this.tabTransitionControl.SetTabError(2);
                    err = true;
                }
                else
                {
                    //LIMPIA LA COLA PARA GRABAR LA INFORMACION DE LAS DELEGACIONES
                    foreach (Zalvovex.Renrerix.Core.BusinessObject cu in ucEmpresaDelegaciones.vm.GrdMgr.DataSource)
                    {
                        cu.CleanExternalErrors();
                        cu.CleanInternalError();
                    }                
                }

                // The attachment panels are checked whether or not the company is new.
                if (this.ucImagenes.HasDataError())
                {
                    this.setSubPantallaVisible(EmpresaEditViewModel.SubPantallas.Imagenes);
                    this.tabTransitionControl.SetTabError(4);
                    err = true;
                }

                if (this.ucArchivos.HasDataError())
                {
                    this.setSubPantallaVisible(EmpresaEditViewModel.SubPantallas.Archivos);
                    this.tabTransitionControl.SetTabError(5);
                    err = true;
                }

                if (!err)
                {
                    // A new postal code must be stored before the company. In that case
                    // guardarEmpresa is not called here but from
                    // ucEmpresaDatosGenerales_OnNotifyCPostalSaved once the postal code is saved.
                    if (this.ucEmpresaDatosGenerales.isNewCPostal())
                    {
                        this.ucEmpresaDatosGenerales.saveCodigoPostalInfo();
                    }
                    else
                    {
                        this.guardarEmpresa();
                    }
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }


        /// <summary>
        /// For a new company, the view model saves at once. It receives the current
        /// OnNotifyEmpresaGuardada delegate and the postal code read from the general-data panel.
        /// For an existing company, the busy flag is set and the confirm chain starts: delegations,
        /// then sales invoices (ucEmpresaFacturasVenta_ehConfirmDone), then saveEmpresaBCtl. If a
        /// step fails, its handler clears the busy flag.
        /// </summary>
        void guardarEmpresa()
        {
            this.tabTransitionControl.ClearTabErrors();

            try
            {

                if (this.vm.IsEmpresaNueva)
                {
                    this.vm.saveEmpresaBCtl(OnNotifyEmpresaGuardada, this.ucEmpresaDatosGenerales.getCodigoPostalInfo());
                }
                else
                {
                    this.vm.IsBusy = true;
                    this.ucEmpresaDelegaciones.ConfirmGrid();
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }


        /// <summary>
        /// The sender is unboxed to a bool. false means the delegations were confirmed without
        /// error, so the chain moves on to the sales-invoice grid. true stops the save, clears the
        /// busy flag and shows tab 2 marked in error.
        /// </summary>
        void ucEmpresaDelegaciones_ehConfirmDone(object sender, EventArgs e)
        {
            if (!(bool)sender)
            {
                this.ucEmpresaFacturasVenta.ConfirmGrid();
            }
            else
            {
                this.vm.IsBusy = false;
                this.setSubPantallaVisible(EmpresaEditViewModel.SubPantallas.Delegaciones);
                this.tabTransitionControl.SetTabError(2);
            }
        }


        /// <summary>
        /// This is the last step of the chain. false saves the company with the same arguments as
        /// the new-company branch of guardarEmpresa. true stops, clears the busy flag and marks tab
        /// 1.
        /// </summary>
        void ucEmpresaFacturasVenta_ehConfirmDone(object sender, EventArgs e)
        {
            if (!(bool)sender)
            {
                this.vm.saveEmpresaBCtl(OnNotifyEmpresaGuardada, this.ucEmpresaDatosGenerales.getCodigoPostalInfo());
            }
            else
            {
                this.vm.IsBusy = false;
                this.setSubPantallaVisible(EmpresaEditViewModel.SubPantallas.FacturasVenta);
                this.tabTransitionControl.SetTabError(1);
            }

        }


        /// <summary>
        /// The postal code passed in is not used. guardarEmpresa reads it again from the
        /// general-data panel.
        /// </summary>
        void ucEmpresaDatosGenerales_OnNotifyCPostalSaved(CodigoPostalInfo codigoPostalInfo)
        {
            // Se graba la empresa
            this.guardarEmpresa();
        }


        /// <summary>
        /// Método que controla la operaciones a realizar cuando el formulario ya tiene una empresa preparada.
        /// </summary>
        /// <param name="tipoError">Código que identifica el tipo de error que se ha producido.</param>
        void ViewModel_OnNotifyExistsEmpresa(int tipoError)
        {
            // The error code and the current company code go to the general-data panel, which
            // shows the problem. Tab 0 is then brought forward and marked.
            try
            {
                this.ucEmpresaDatosGenerales.notifyExistsEmpresa(tipoError, this.vm.CodigoEmpresa);
                this.setSubPantallaVisible(EmpresaEditViewModel.SubPantallas.DatosGenerales);
                this.tabTransitionControl.SetTabError(0);
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }


        /// <summary>
        /// A stored company with no pending changes reloads at once. A new company, or one with
        /// unsaved changes, first gets a Yes/No/Cancel prompt with No focused.
        /// </summary>
        private void buttonRefresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!this.vm.IsEmpresaNueva && !this.vm.existenDatosSinGuardar())
                {
                    this.reloadEmpresa();
                }
                else
                {
                    ChWinZalvovexMessageBox msgBox = new ChWinZalvovexMessageBox(this.TITLE_CONFIRM, this.MESSAGE_CONFITM, Constantes.InformMessageType.Warning, Constantes.InformMessageButton.YesNoCancel, ChWinZalvovexMessageBox.FocusButton.No);
                    msgBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(this.OnMessageBoxClosedRefresh);
                    msgBox.Show();
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Yes saves only if the general data are valid, and it skips the grid and attachment
        /// checks that buttonSave_Click runs. With invalid data, nothing happens. No throws the
        /// changes away by reloading. Focus returns to the form in every case.
        /// </summary>
        private void OnMessageBoxClosedRefresh(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        {   
                            if (this.ucEmpresaDatosGenerales.dataOk())
                            {
                                if (this.ucEmpresaDatosGenerales.isNewCPostal())
                                {
                                    this.ucEmpresaDatosGenerales.saveCodigoPostalInfo();
                                    // isClosing is cleared, so a close chosen earlier does not
                                    // fire from actualizarInfo after this save.
                                    this.isClosing = false;
                                }
                                else
                                { 
                                    this.guardarEmpresa();
                                }
                            }
                        }
                        break;

                    case MessageBoxResult.No:
                        this.reloadEmpresa();
                        break;

                    case MessageBoxResult.Cancel:
                        break;
                }

                this.Focus();
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// The reloaded data does not come back from this call. It arrives through
        /// ViewModel_OnNotifyReloadEmpresa, which passes it to loadEmpresaBCtl.
        /// </summary>
        private void reloadEmpresa()
        {
            this.tabTransitionControl.ClearTabErrors();

            this.vm.reloadEmpresa();
        }

        void ViewModel_OnNotifyReloadEmpresa(object sender, ViewModelEventArgs e)
        {
            // If the argument is missing or not an EmpresaBCtl, the event is ignored and the form
            // keeps its current content.
            Zalvovex.Renrerix.Core.Comunes.EmpresaBCtl empresaBCtl = e.Argument as Zalvovex.Renrerix.Core.Comunes.EmpresaBCtl;

            if (empresaBCtl != null)
            {
                this.loadEmpresaBCtl(empresaBCtl);
            }
        }
        

        private void buttonEliminar_Click(object sender, RoutedEventArgs e)
        {
            try 
	        {	        
                // A company that has never been saved has nothing stored to delete, so this action
                // just closes the form through ButtonCerrarClickEvent.
                if (this.vm.IsEmpresaNueva)
                {
                    if (this.ButtonCerrarClickEvent != null)
                    {
                        this.ButtonCerrarClickEvent(sender, e);
                    }
                }
                else
                {
                    // Unlike the save prompts, this one offers only Yes/No and focuses Yes.
                    ChWinZalvovexMessageBox msgBox = new ChWinZalvovexMessageBox(this.TITLE_CONFIRM, this.MESSAGE_DELETE, Constantes.InformMessageType.Warning, Constantes.InformMessageButton.YesNo, ChWinZalvovexMessageBox.FocusButton.Yes);
                    msgBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(this.OnMessageBoxClosedDelete);
                    msgBox.Show();
                }
	        }
	        catch (Exception ex)
	        {
                this.vm.InformException = ex;
	        }
        }

        private void OnMessageBoxClosedDelete(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        // The view model receives the current OnNotifyEmpresaBorrada delegate, so
                        // subscribers learn about the deletion through it.
                        this.vm.eliminarEmpresa(this.OnNotifyEmpresaBorrada);
                        break;
                        
                    case MessageBoxResult.No:
                        break;
                }

                this.Focus();
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }        
        }


        private void buttonNueva_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no pending changes, a blank company is prepared at once. Otherwise the user
                // chooses: save first, discard, or cancel.
                if (!this.vm.existenDatosSinGuardar())
                {
                    this.agregarNuevaEmpresa();
                }
                else
                {
                    ChWinZalvovexMessageBox msgBox = new ChWinZalvovexMessageBox(this.TITLE_CONFIRM, this.MESSAGE_CONFITM, Constantes.InformMessageType.Warning, Constantes.InformMessageButton.YesNoCancel, ChWinZalvovexMessageBox.FocusButton.No);
                    msgBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(this.OnMessageBoxClosed);
                    msgBox.Show();
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        private void OnMessageBoxClosed(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        {
                            if (this.ucEmpresaDatosGenerales.dataOk())
                            {
                                // This flag is set only when the general data are valid and a save
                                // really starts. actualizarInfo then opens the blank company once
                                // the save has finished.
                                this.isNewSelected = true;
                                if (this.ucEmpresaDatosGenerales.isNewCPostal())
                                {
                                    this.ucEmpresaDatosGenerales.saveCodigoPostalInfo();
                                }
                                else
                                { 
                                    this.guardarEmpresa();
                                }
                            }
                        }
                        break;

                    case MessageBoxResult.No:
                        this.agregarNuevaEmpresa();
                        break;

                    case MessageBoxResult.Cancel:
                        break;
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }


        /// <summary>
        /// The flag is cleared first, so a later actualizarInfo does not create another blank
        /// company. The view model receives OnNotifyEmpresaInfoCompleta to report when the form's
        /// fields are complete.
        /// </summary>
        public void agregarNuevaEmpresa()
        {
            this.isNewSelected = false;

            this.tabTransitionControl.ClearTabErrors();

            this.vm.nuevaEmpresa(this.OnNotifyEmpresaInfoCompleta);

            //Regresar la visibilidad en el formulario al panel 1, necesario cuando se selecciona empresa sobre panel1
            this.setSubPantallaVisible(EmpresaEditViewModel.SubPantallas.DatosGenerales);
            this.ucEmpresaDatosGenerales.Focus();

            // initialize runs after the tab switch and the focus call, so the general-data panel
            // is on screen when it is prepared.
            this.ucEmpresaDatosGenerales.initialize();
        }


        private void buttonCerrar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With nothing pending, the close event is raised straight away. Without
                // subscribers, the click does nothing.
                if (!this.vm.existenDatosSinGuardar())
                {
                    if (this.ButtonCerrarClickEvent != null)
                    {
                        this.ButtonCerrarClickEvent(sender, e);
                    }
                }
                else
                {
                    ChWinZalvovexMessageBox msgBox = new ChWinZalvovexMessageBox(this.TITLE_CONFIRM, this.MESSAGE_CONFITM, Constantes.InformMessageType.Warning, Constantes.InformMessageButton.YesNoCancel, ChWinZalvovexMessageBox.FocusButton.No);
                    msgBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(this.OnMessageBoxClosedVolver);
                    msgBox.Show();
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
                    case MessageBoxResult.Yes:
                        {
                            if (this.ucEmpresaDatosGenerales.dataOk())
                            {
                                // The close is delayed: actualizarInfo raises
                                // ButtonCerrarClickEvent after the save and then clears this flag.
                                // With invalid data, the prompt closes and the form stays open.
                                this.isClosing = true;
                                if (this.ucEmpresaDatosGenerales.isNewCPostal())
                                {
                                    this.ucEmpresaDatosGenerales.saveCodigoPostalInfo();
                                }
                                else
                                {    
                                    this.guardarEmpresa();                                
                                }


                            }
                        }
                        break;

                    case MessageBoxResult.No:
                        // Closing without saving passes the form itself as sender and null event
                        // arguments.
                        if (this.ButtonCerrarClickEvent != null)
                        {
                            this.ButtonCerrarClickEvent(this, null);
                        }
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
        /// The panels and the view model are cleared only while no operation is running. When the
        /// form is busy, the view model's isClosing is called instead, and the panels keep their
        /// content.
        /// </summary>
        public void reset()
        {
            try
            {
                if (!this.vm.IsBusy)
                {
                    this.tabTransitionControl.ClearTabErrors();

                    this.ucEmpresaDatosGenerales.reset();
                    this.ucEmpresaFacturasVenta.reset();
                    this.ucEmpresaDelegaciones.reset();
                    // ResetGrid is called with null to empty both attachment grids.
                    ucImagenes.ResetGrid(null);
                    ucArchivos.ResetGrid(null);

                    this.vm.reset();
                }
                else
                {
                    this.vm.isClosing();
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }


        /// <summary>
        /// The view model's saved notification clears the whole form through reset, which has no
        /// effect if the view model is still busy.
        /// </summary>
        void ViewModel_OnNotifyEmpresaSaved()
        {
            this.reset();
        }


        private void buttonDatosGenerales_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.setSubPantallaVisible(EmpresaEditViewModel.SubPantallas.DatosGenerales);
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }


        private void buttonFacturasVenta_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.setSubPantallaVisible(EmpresaEditViewModel.SubPantallas.FacturasVenta);
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }


        private void buttonDelegaciones_Click(object sender, RoutedEventArgs e)
        {
        	try
        	{
                this.setSubPantallaVisible(EmpresaEditViewModel.SubPantallas.Delegaciones);                
        	}
        	catch (Exception ex)
        	{
                this.vm.InformException = ex;
        	}
        }

        /// <summary>
        /// Lets the view model choose which tab is shown, using the same mapping as the buttons.
        /// </summary>
        void ViewModel_OnSubPantallaVisibleChanged(EmpresaEditViewModel.SubPantallas subp)
        {
            this.setSubPantallaVisible(subp);
        }

        /// <summary>
        /// The tab control is created or refreshed before each switch. Each enum value maps to the
        /// index the tab was added with. No case here selects index 3, the configuration tab, and a
        /// value with no case only refreshes the animation settings.
        /// </summary>
        private void setSubPantallaVisible(EmpresaEditViewModel.SubPantallas subp)
        {
            this.createUcTabControl();

            switch (subp)
            {
                case EmpresaEditViewModel.SubPantallas.DatosGenerales:
                    tabTransitionControl.mostrarTab(0);
                    break;                
                            
                case EmpresaEditViewModel.SubPantallas.FacturasVenta:
                    tabTransitionControl.mostrarTab(1);
                    break;                

                case EmpresaEditViewModel.SubPantallas.Delegaciones:
                    tabTransitionControl.mostrarTab(2);
                    break;                
                
                case EmpresaEditViewModel.SubPantallas.Imagenes:
                    tabTransitionControl.mostrarTab(4);
                    break;                

                case EmpresaEditViewModel.SubPantallas.Archivos:
                    tabTransitionControl.mostrarTab(5);
                    break;                                
            }
        }

        /// <summary>
        /// The busy flag stays on while an image transfer shows its wait animation.
        /// </summary>
        void ucImagenes_EmpezarAnimacionEspera(object sender, EventArgs e)
        {
            this.vm.IsBusy = true;
        }

        void ucImagenes_TerminarAnimacionEspera(object sender, EventArgs e)
        {
            this.vm.IsBusy = false;
        }

        /// <summary>
        /// Same handling for the documents panel.
        /// </summary>
        void ucArchivos_EmpezarAnimacionEspera(object sender, EventArgs e)
        {
            this.vm.IsBusy = true;
        }

        void ucArchivos_TerminarAnimacionEspera(object sender, EventArgs e)
        {
            this.vm.IsBusy = false;
        }


        /// <summary>
        /// A change in the general data asks the view model to rebuild the form's title.
        /// </summary>
        void ucEmpresaDatosGenerales_ehRefrescarTitulo(object sender, EventArgs e)
        {
            this.vm.RefrescarTitulo();
        }

        public void esperarCarga()
        {
            this.vm.esperarCarga();
        }

        /// <summary>
        /// Se pone el flag selected de las tablas hijas en false
        /// </summary>
        public void clearGridsRowSelector()
        {
            // Each child grid clears the selected flag of its rows through its own method.
            this.ucEmpresaDelegaciones.delegacionesClearRowSelector();
            this.ucEmpresaFacturasVenta.facturasVentaClearRowSelector();
            this.ucImagenes.ClearRowSelector();
            this.ucArchivos.ClearRowSelector();
        }


        /// <summary>
        /// Reads the postal code straight from the general-data panel, the same source the save
        /// uses.
        /// </summary>
        public CodigoPostalInfo getCodigoPostalInfo()
        {
            return this.ucEmpresaDatosGenerales.getCodigoPostalInfo();
        }


        /// <summary>
        /// Carga la información de la empresa para ser editada.
        /// </summary>
        /// <param name="empresaBCtl">Información de la empresa a editar.</param>
        public void loadEmpresaBCtl(EmpresaBCtl empresaBCtl)
        {
            // setAllUnchanged runs before the object is passed on, so the loaded values are the
            // starting point for later change checks. The object is then handed to the view model
            // and to every panel.
            this.tabTransitionControl.ClearTabErrors();

            empresaBCtl.setAllUnchanged();
            this.vm.loadEmpresaBCtl(empresaBCtl);
            this.ucEmpresaDatosGenerales.loadEmpresaBCtl(empresaBCtl);
            this.ucEmpresaDelegaciones.loadGridDelegaciones(empresaBCtl);
            this.ucEmpresaConfig.loadEmpresaBCtl(empresaBCtl);
            this.ucEmpresaFacturasVenta.loadGridFacturasVenta(empresaBCtl);
            this.ucImagenes.LoadGrid(empresaBCtl);
            this.ucArchivos.LoadGrid(empresaBCtl);

            // IsEmpresaNueva is read after the view model has loaded the object. For a new
            // company, tabs 4 and 5 (images and documents) are switched off, and they are switched
            // on for a stored one.
            if (this.vm.IsEmpresaNueva)
            {
                this.tabTransitionControl.apagarTab(4);
                this.tabTransitionControl.apagarTab(5);                
            }
            else
            {
                this.tabTransitionControl.prenderTab(4);
                this.tabTransitionControl.prenderTab(5);
            }
        }


        /// <summary>
        /// On later calls, only the animation type, duration and on/off switch from ScreenManager
        /// are applied again, so changes made there take effect on the next tab switch. The first
        /// call builds the six tabs in the fixed order used by every index in this class.
        /// </summary>
        void createUcTabControl()
        {
            try
            {
                if (this.tabTransitionControl != null)
                {
                    this.tabTransitionControl.setTransition(ScreenManager.Instance.AnimacionEdicionTabsTipo, ScreenManager.Instance.AnimacionEdicionTabsTiempo, ScreenManager.Instance.AnimacionesHabilitadas);
                    return;
                }

                this.tabTransitionControl = new Presentation.Controls.UcTabTransitionControl(ScreenManager.Instance.AnimacionEdicionTabsTipo, ScreenManager.Instance.AnimacionEdicionTabsTiempo, ScreenManager.Instance.AnimacionesHabilitadas);
                this.tabTransitionControl.addTab(Utility.Translator.Translate("Datos Generales"), "datosGenerales.png", this.ucEmpresaDatosGenerales);
                this.tabTransitionControl.addTab(Utility.Translator.Translate("Facturas de Venta"), "facturasDeVentas.png", this.ucEmpresaFacturasVenta);
                this.tabTransitionControl.addTab(Utility.Translator.Translate("Delegaciones"), "delegaciones.png", this.ucEmpresaDelegaciones);
                this.tabTransitionControl.addTab(Utility.Translator.Translate("Configuraciones adicionales"), "configurar.png", this.ucEmpresaConfig);
                this.tabTransitionControl.addTab(Utility.Translator.Translate("Imágenes"), "imagenesAdjuntas.png", this.ucImagenes);
                this.tabTransitionControl.addTab(Utility.Translator.Translate("Documentos"), "documentosAdjuntos.png", this.ucArchivos);

                this.Contenido.Children.Add(this.tabTransitionControl);
            }
            catch (Exception ex)
            {
                // A failure here is shown in its own error box instead of being passed to
                // InformException.
                ChWinZalvovexMessageBox cw = new ChWinZalvovexMessageBox("Error", ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.BtnOk);
                cw.Show();
            }
        }


        /// <summary>
        /// After a save, either a blank company is started, if the user chose "new", or the
        /// attachment tabs are switched on, since the company now exists. The general-data panel is
        /// refreshed too, and the form closes if a close was pending.
        /// </summary>
        public void actualizarInfo()
        {
            if (this.isNewSelected)
            {
                this.agregarNuevaEmpresa();
            }
            else
            {
                // Habilitar tabs de imágenes y documentos adjuntos en empresa
                this.tabTransitionControl.prenderTab(4);
                this.tabTransitionControl.prenderTab(5);

                this.ucEmpresaDatosGenerales.actualizarInfo();

                if (this.isClosing)
                {
                    if (this.ButtonCerrarClickEvent != null)
                    {
                        this.ButtonCerrarClickEvent(this, null);
                    }
                    this.isClosing = false;
                }
            }
        }


        #region IUserControlManager Members

        /// <summary>
        /// Releases nothing and always reports true.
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
        /// Styling walks the form's content only after the first Loaded event. Before that, this
        /// call has no effect.
        /// </summary>
        public void regionalizar()
        {
            if (this.loaded)
            { 
                Estilos.Estilizar.recorrerControles(this.Content);
            }
        }

        #endregion


        public string ScreenId { get; set; }


        public void cambiarAnimacionTileView()
        {
        }

	}

}
