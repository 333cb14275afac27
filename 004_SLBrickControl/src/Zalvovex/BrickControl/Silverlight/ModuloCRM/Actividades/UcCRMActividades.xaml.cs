/*
 * Hosts a CRM activity screen in one of two modes. In list mode it shows a list of activities and
 * slides to an edit form. In external mode, opened from another module through editExternal, it
 * shows only the edit form. editExternal must run before the Loaded event, because
 * UserControl_Loaded reads its flags to choose the mode. Events from the list call
 * showActividadEdit, which builds a fresh edit control, and that control's save, new, delete and
 * close events come back to update the list or switch views. Dispose asks whether to save pending
 * edits, and isClosing ties that answer to the later save event.
 */
#region usings
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;

#endregion

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM.Actividades
{
    public partial class UcCRMActividades : UserControl, IUserControlManager
    {
        #region atributos
        /// <summary>
        /// In list mode, slot 0 holds the list and slot 1 the edit form; in external mode the only
        /// slot, 0, holds the edit form.
        /// </summary>
        private ZalvovexTransitionControl transitionControl;

        /// <summary>
        /// Dispose checks for unsaved changes only when this is not Listado.
        /// </summary>
        private ActiveForm activeForm;

        /// <summary>
        /// Taken from the XAML resources; it receives header text and every caught exception.
        /// </summary>
        private CRMActividadesViewModel vm;

        /// <summary>
        /// Created only in list mode, so it stays null after editExternal; the save and delete
        /// handlers test for that.
        /// </summary>
        private UcCRMActividadesList ucCRMActividadesList;
        public UcCRMActividadesEdit ucCRMActividadesEdit;

        /// <summary>
        /// Keeps UserControl_Loaded from building the layout twice and gates regionalizar.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Set when the user answers Yes on closing, so the next save event closes the view model
        /// instead of refreshing the list.
        /// </summary>
        private bool isClosing;

        /// <summary>
        /// Set only by editExternal; it switches Loaded, showActividadEdit and the close handler to
        /// single-form mode.
        /// </summary>
        private bool isEditExternal;
        private long idActividadExternal;
        private String tipoActividadExternal;
        private Object crmEntidadExternal;
        /// <summary>
        /// Stays null when the entity is none of the three CRM types checked in editExternal, and
        /// is passed on as-is to the edit control.
        /// </summary>
        private String crmTipoEntidadExternal;
        private bool isNuevaActividadExternal;

        #endregion

        #region datos estáticos

        /// <summary>
        /// Tarea, Llamada and Evento match the type codes TAR, LLA and EVE in showActividadEdit.
        /// </summary>
        private enum ActiveForm { Listado, Tarea, Llamada, Evento };

        private string TITLE_LISTADO = Utility.Translator.Translate("Listado de Actividades");
        private string TITLE_CONFIRM = Utility.Translator.Translate("Confirmación");
        private string MESSAGE_CONFITM = Utility.Translator.Translate("¿Desea guardar los cambios antes de continuar?");
        #endregion

        #region propiedades
        /// <summary>
        /// Passed to the view model and the list, and used to close the screen in external mode.
        /// </summary>
        public string ScreenId { get; set; }
        #endregion

        #region constructores
        public UcCRMActividades()
        {
            InitializeComponent();

            // Needs InitializeComponent to have run first, so that the ViewModel resource declared
            // in the XAML exists.
            vm = (CRMActividadesViewModel)Resources["ViewModel"];

            transitionControl = new ZalvovexTransitionControl(ScreenManager.Instance.AnimacionListaEdicionTipo,
                                                         ScreenManager.Instance.AnimacionListaEdicionTiempo,
                                                         ScreenManager.Instance.AnimacionesHabilitadas);

            this.isClosing = false;
            this.loaded = false;
        }


        #endregion

        #region eventos UI
        /// <summary>
        /// Stores what the edit form needs so that Loaded can open it directly instead of the list.
        /// </summary>
        public void editExternal(String screenId, String tipoActividad, long idActividad, Object crmEntidad)
        {
            this.ScreenId = screenId;
            this.isEditExternal = true;
            this.tipoActividadExternal = tipoActividad;
            this.idActividadExternal = idActividad;
            this.crmEntidadExternal = crmEntidad;

            // Turns the entity's runtime type into a type code; for example, a CrmCuentas gives
            // "CUENTA".
            if (crmEntidad is Zalvovex.Renrerix.Core.CRM.CrmContacto)
                this.crmTipoEntidadExternal = "CONTACTO";
            else if (crmEntidad is Zalvovex.Renrerix.Core.CRM.CrmCuentas)
                this.crmTipoEntidadExternal = "CUENTA";
            else if (crmEntidad is Zalvovex.Renrerix.Core.CRM.CrmOportunidades)
                this.crmTipoEntidadExternal = "OPORTUNIDAD";

            // An id of 0 means a new activity, so the form opens empty.
            isNuevaActividadExternal = (idActividad == 0);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

            try
            {
                // Loaded can fire again when the control is re-added to the tree, and this return
                // avoids adding the transition control a second time.
                if (loaded)
                    return;

                // Set before regionalizar, because that method does nothing while loaded is false.
                loaded = true;

                // Estilizar componentes
                this.regionalizar();

                // iniciar valores del viewmodel
                vm.init(Dispatcher, ScreenId);
                if (!isEditExternal)
                {

                    ucCRMActividadesList = new UcCRMActividadesList(ScreenId);
                    ucCRMActividadesList.CellDoubleClickEvent += new EventHandler<GridManager.DoubleClickRowEventArgs>(ucCRMActividadesList_CellDoubleClickEvent);
                    ucCRMActividadesList.ButtonNuevaClickEvent += new EventHandler<RoutedEventArgs>(ucCRMActividadesList_ButtonNuevaClickEvent);
                    ucCRMActividadesList.ButtonEditClickEvent += new EventHandler<RoutedEventArgs>(ucCRMActividadesList_ButtonEditClickEvent);

                 
                    // The placeholder object reserves slot 1, so setItemAt(1, ...) in
                    // showActividadEdit has an item to replace.
                    this.transitionControl.addItem(ucCRMActividadesList);
                    this.transitionControl.addItem(new object());
                    vm.ActividadesHeader = TITLE_LISTADO;
                    activeForm = ActiveForm.Listado;
                    (((this.xamTileManager.Items[0] as Infragistics.Controls.Layouts.XamTile).Content as Grid)).Children.Add(transitionControl);

                }
                else
                {
                    // Only one placeholder is added, and showActividadEdit then puts the edit form
                    // into slot 0.
                    this.transitionControl.addItem(new object());
                    vm.ActividadesHeader = Utility.Translator.Translate("Actividad");
                    (((this.xamTileManager.Items[0] as Infragistics.Controls.Layouts.XamTile).Content as Grid)).Children.Add(transitionControl);
                    this.showActividadEdit(isNuevaActividadExternal, tipoActividadExternal, idActividadExternal);
                }
            }
            catch (Exception ex)
            {
                // Errors are handed to the view model instead of leaving the event handler.
                vm.InformException = ex;
            }
        }

       
        #endregion

        #region eventos usercontrol UcCRMActividadesList

        private void ucCRMActividadesList_CellDoubleClickEvent(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            // The list sends the activity type code as sender; a sender that is not a string
            // becomes null and matches no case in showActividadEdit.
            showActividadEdit(false, (sender as String), ucCRMActividadesList.SelectedCRMActividad.IdActividad);
        }

        private void ucCRMActividadesList_ButtonNuevaClickEvent(object sender, RoutedEventArgs e)
        {
            // Id 0 together with true asks for a blank new activity.
            showActividadEdit(true, (sender as String), 0);
        }

        private void ucCRMActividadesList_ButtonEditClickEvent(object sender, RoutedEventArgs e)
        {
            showActividadEdit(false, (sender as String), ucCRMActividadesList.SelectedCRMActividad.IdActividad);
        }
        #endregion

        #region eventos usercontrol UcCRMActividadesEdit

        /// <summary>
        /// Builds a new edit control on every call, sets the header and activeForm from the type
        /// code, wires the four edit events, then shows the form in the slot the mode requires.
        /// </summary>
        private void showActividadEdit(bool isNuevaActividad, String tipoActividad, long idActividad)
        {
            try
            {
                ucCRMActividadesEdit = new UcCRMActividadesEdit(isNuevaActividad, tipoActividad, idActividad, crmTipoEntidadExternal, crmEntidadExternal);
                // A type code that matches no case leaves the header and activeForm unchanged, but
                // the form is still shown.
                switch (tipoActividad)
                {
                    case "TAR":
                        vm.ActividadesHeader = Utility.Translator.Translate("Tarea");
                        activeForm = ActiveForm.Tarea;
                        break;
                    case "LLA":
                        vm.ActividadesHeader = Utility.Translator.Translate("Llamado");
                        activeForm = ActiveForm.Llamada;
                        break;
                    case "EVE":
                        vm.ActividadesHeader = Utility.Translator.Translate("Evento");
                        activeForm = ActiveForm.Evento;
                        break;
                }

                ucCRMActividadesEdit.SavedCRMActividad += new EventHandler<EventArgs>(ucCRMActividadesEdit_SavedCRMActividad);
                ucCRMActividadesEdit.NewCRMActividad += new EventHandler<RoutedEventArgs>(ucCRMActividadesEdit_NewCRMActividad);
                ucCRMActividadesEdit.DeletedCRMActividad += new EventHandler<EventArgs>(ucCRMActividadesEdit_DeletedCRMActividad);
                ucCRMActividadesEdit.ClosedCRMActividad += new EventHandler<RoutedEventArgs>(ucCRMActividadesEdit_ClosedCRMActividad);

                if (ucCRMActividadesEdit != null)
                {
                    if (!isEditExternal)
                    {
                        // The edit form replaces slot 1, the current animation settings are
                        // applied again, and the view moves to it.
                        this.transitionControl.setItemAt(1, ucCRMActividadesEdit);
                        transitionControl.setTransition(ScreenManager.Instance.AnimacionListaEdicionTipo,
                                                            ScreenManager.Instance.AnimacionListaEdicionTiempo,
                                                            ScreenManager.Instance.AnimacionesHabilitadas);
                        this.transitionControl.mostrar(1);
                    }
                    else
                    {
                        // In external mode there is no list behind the form, so the back action is
                        // turned off.
                        ucCRMActividadesEdit.setDesactivarRegresar();
                        this.transitionControl.setItemAt(0, ucCRMActividadesEdit);
                        transitionControl.mostrar(0);
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// The sender is the saved activity, which the list uses to refresh its row.
        /// </summary>
        private void ucCRMActividadesEdit_SavedCRMActividad(object sender, EventArgs e)
        {
            try
            {
                // When the save was started by Dispose's Yes answer, the screen closes instead.
                if (!isClosing)
                {
                    if (ucCRMActividadesList != null)
                    {
                        ucCRMActividadesList.actualizarListado((sender as Zalvovex.Renrerix.Core.CRM.CRMActividad));
                    }
                }
                else
                    vm.Close();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ucCRMActividadesEdit_NewCRMActividad(object sender, RoutedEventArgs e)
        {
            try
            {
                // Lets the user start another activity of the type the edit form sends, without
                // going back to the list.
                showActividadEdit(true, (sender as String), 0);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ucCRMActividadesEdit_DeletedCRMActividad(object sender, EventArgs e)
        {
            try
            {
                if (ucCRMActividadesList != null)
                {
                    // The sender is the deleted activity; in external mode there is no list and
                    // nothing is removed.
                    ucCRMActividadesList.borrarActividadDeListado((sender as Zalvovex.Renrerix.Core.CRM.CRMActividad));
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ucCRMActividadesEdit_ClosedCRMActividad(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!isEditExternal)
                {
                    vm.ActividadesHeader = TITLE_LISTADO;
                    // Goes back to the previous item, which is the list in slot 0.
                    this.transitionControl.mostrarAnterior();
                    activeForm = ActiveForm.Listado;
                }
                else //Si fue abierto desde otro modulo
                {
                    // With no list to return to, the whole screen is closed by its id.
                    Presentation.Util.ContenedorPantallasManager.cerrarPantalla(this.ScreenId);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #endregion

        /// <summary>
        /// Returns false while the confirmation dialog is open; the actual closing then happens in
        /// OnMessageBoxClosed.
        /// </summary>
        public Boolean Dispose()
        {
            Boolean canClose = true;
            // The check runs only while an edit form is shown and reports unsaved changes;
            // otherwise the method returns true at once.
            if (activeForm != ActiveForm.Listado && ucCRMActividadesEdit != null && ucCRMActividadesEdit.existenCambiosPorConfirmar())
            {
                canClose = false;
                ChWinZalvovexMessageBox zalvovexMessageBox = new ChWinZalvovexMessageBox(TITLE_CONFIRM, MESSAGE_CONFITM, Util.Constantes.InformMessageType.INFORMATION, Util.Constantes.InformMessageButton.YESNOCANCEL, ChWinZalvovexMessageBox.FocusButton.NO, false);
                zalvovexMessageBox.OnChWinZalvovexMessageBoxClosed += OnMessageBoxClosed;
                zalvovexMessageBox.Show();
            }
            return canClose;
        }

        /// <summary>
        /// Yes sets isClosing before saving, so the Saved handler closes the view model after the
        /// save. No closes without saving. Cancel and any other result leave the screen open.
        /// </summary>
        private void OnMessageBoxClosed(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    // seleccionó Si, guardar cambios
                    case MessageBoxResult.Yes:
                        isClosing = true;
                        ucCRMActividadesEdit.guardarActividad();
                        break;
                    // seleccionó no, cerrar formulario
                    case MessageBoxResult.No:
                        vm.Close();
                        break;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #region Manager

        public string getName()
        {
            return this.Name;
        }

        public void regionalizar()
        {
            // Before Loaded sets loaded, styling is skipped.
            if (loaded)
            {
                Estilos.Estilizar.recorrerControles(this.Content);
            }
        }
        #endregion
    }

    public class UnidadTiempo
    {
        public string Value { get; set; }

        /// <summary>
        /// Returns the first item whose Value equals value by string comparison, or null when the
        /// list is null or nothing matches; for example, items "H" and "D" searched for "D" return
        /// the second.
        /// </summary>
        public static UnidadTiempo GetUnidadTiempo(List<UnidadTiempo> list, string value)
        {
            UnidadTiempo unidadTiempo = null;

            if (list != null)
            {
                foreach (UnidadTiempo unidad in list)
                {
                    if (unidad.Value == value)
                    {
                        unidadTiempo = unidad;
                        break;
                    }
                }
            }
            return unidadTiempo;
        }
    }
}
