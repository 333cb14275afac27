/*
 * Edits a single role through a RolesEditorViewModel taken from the control's resources. Buttons
 * and the F4–F8 keys go through before* methods that check _vm.HasDataChanged. When there are
 * unsaved edits, they show a Yes/No/Cancel box whose Closed handler either saves with a follow-up
 * action (TIPO_ACCION_POSTERIOR) or discards the edits. The view model reports saves through
 * RolBCtlSaved, which is forwarded as RolSaved, and delete and back are raised to the host as
 * DeleteRol and ButtonBackClick. Typing in text boxes and checking tree items marks the data as
 * changed. A one-second timer re-attaches the tree check handler after each load, so checks made
 * while loading do not count as edits.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Infragistics.Controls.Menus;

using Zalvovex.Renrerix;
using Zalvovex.Renrerix.Core.Seguridad;
using System.Windows.Threading;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;

namespace Zalvovex.BrickControl.Silverlight.ModuloSeguridad.Roles
{
    public partial class UcRolesEditor : UserControl
    {
        /// <summary>
        /// The accion value tells the host what to do after the save, such as returning to the list
        /// or closing.
        /// </summary>
        public delegate void OnRolSaved(RolBCtl rol, TIPO_ACCION_POSTERIOR accion);
        public event OnRolSaved RolSaved;
        public event EventHandler ButtonBackClick;
        public event EventHandler DeleteRol;
        public String ScreenId { get; set; }
        /// <summary>
        /// Looked up under the "ViewModel" key; the as cast yields null if the resource is missing
        /// or of another type.
        /// </summary>
        RolesEditorViewModel _vm;
        System.Windows.Threading.DispatcherTimer myDispatcherTimer1;
        /// <summary>
        /// Field to focus whenever the editor becomes visible again. editRol and nuevoRol set it
        /// before the view switches.
        /// </summary>
        TextBox _focusTbox;
        /// <summary>
        /// _loaded guards the one-time setup. _keyPressed is set on every key release and cleared
        /// on each load and on each error-free save.
        /// </summary>
        bool _loaded, _keyPressed;
        
        public UcRolesEditor()
        {
            this.InitializeComponent();
            _vm = this.Resources["ViewModel"] as RolesEditorViewModel;
            _loaded = false;
            Loaded += new RoutedEventHandler(UcRolesEditor_Loaded);
            _focusTbox = null;
        }

        private void UcRolesEditor_Loaded(object sender, RoutedEventArgs e)
        {
            _keyPressed = false;
            // Focus is restored on every Loaded, before the one-time guard, because the transition
            // reloads the editor each time it is shown.
            if ( _focusTbox != null ){
                _focusTbox.Focus();
            }

            if (_loaded)
            {
                return;
            }
            _loaded = true;
            this.tbox_codRol.LostFocus += new System.Windows.RoutedEventHandler(tbox_codRol_LostFocus);
            this.tbox_descRol.LostFocus += new RoutedEventHandler(tbox_descRol_LostFocus);
            _vm.RolBCtlSaved += new RolesEditorViewModel.OnRolSaved(RolBCtlSaved);
            // init receives the dispatcher and ScreenId, so ScreenId must be set before this
            // control first loads.
            _vm.init(this.Dispatcher, this.ScreenId);
            _vm.OnLoadFinish += new EventHandler(onLoadFinish);

            // Created stopped; onLoadFinish starts it after each load completes.
            myDispatcherTimer1 = new System.Windows.Threading.DispatcherTimer();

            // Set a tick interval of 1 second.
            myDispatcherTimer1.Interval = new TimeSpan(0, 0, 0, 1);

            // Attach a method to be called when the timer raises its Tick event.
            myDispatcherTimer1.Tick += new EventHandler(Timer1_Tick);

            this.KeyUp += new KeyEventHandler(UcRolesEditor_KeyUp);
        }

        void UcRolesEditor_KeyUp(object sender, KeyEventArgs e)
        {
            _keyPressed = true;
            // Any key released in a text box other than Tab and F4–F8 marks the data as changed.
            // Navigation keys such as arrows count too.
            if (e.OriginalSource is TextBox && e.Key != Key.Tab && e.Key != Key.F4 && e.Key != Key.F5 && e.Key != Key.F6 && e.Key != Key.F7 && e.Key != Key.F8)
            {
                _vm.HasDataChanged = true;
            }
            // Shortcuts run the same before* paths as the buttons, but without the buttons'
            // try/catch around them.
            switch (e.Key)
            {
                case Key.F4:
                    beforeNuevoRol();
                    break;
                case Key.F5:
                    beforeRefrescar();
                    break;
                case Key.F6:
                    beforeSave();
                    break;
                case Key.F7:
                    beforeEliminar();
                    break;
                case Key.F8:
                    beforeRegresar();
                    break;
            }
        }

        public void Timer1_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the timer a one-shot. The tree starts counting check changes as
            // edits only one second after loading ends.
            myDispatcherTimer1.Stop();
            xamWebTree.ItemCheckChanging += new EventHandler<CheckChangingEventArgs>(xamWebTree_ItemCheckChanging);
        }

        void xamWebTree_ItemCheckChanging(object sender, CheckChangingEventArgs e)
        {
            _vm.HasDataChanged = true;
        }

        void onLoadFinish(object sender, EventArgs e)
        {
            // Detaching during a load keeps the view model's own check updates from setting
            // HasDataChanged. It also prevents a second subscription when the timer attaches the
            // handler again.
            xamWebTree.ItemCheckChanging -= xamWebTree_ItemCheckChanging;
            myDispatcherTimer1.Start();
        }

        void RolBCtlSaved(RolBCtl rol, TIPO_ACCION_POSTERIOR accion)
        {
            // The view model sets HayErrores when the save failed. In that case nothing is
            // forwarded to the host and an error box is shown instead.
            if (!_vm.HayErrores)
            {
                _keyPressed = false;
                if (RolSaved != null)
                {
                    RolSaved(rol, accion);
                }
                // After the host has added the saved role, the editor is cleared for the next new
                // role. This completes the Yes branch of beforeNuevoRol.
                if (accion == TIPO_ACCION_POSTERIOR.nuevoRol)
                {
                    nuevoRol();
                }
            }
            else
            {
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Presentation.Mensajes.Mensajes.get("B0914"), Presentation.Mensajes.Mensajes.get("B0920"), InformMessageType.Error, InformMessageButton.Ok);
                messageBox.Closed += new EventHandler(OnChWinOneButtonClosed);
                messageBox.Show();
            }
        }

        /// <summary>
        /// Establece en el editor el rol con el cual va a trabajar
        /// </summary>
        public void editRol(RolBCtl rol)
        {
            try
            {
                // Existing roles get focus on the description; new roles start at the code box.
                _focusTbox = tbox_descRol;
                _vm.editarRol(rol);
            }
            catch (Exception ex)
            {
                _vm.InformException = ex;
            }
        }

        public void nuevoRol()
        {
            try
            {
                _focusTbox = tbox_codRol;
                _focusTbox.Focus();
                _vm.nuevoRol();

                // Reset after loading the blank role, so the reset done by nuevoRol itself does
                // not count as a user edit.
                _vm.HasDataChanged = false;
            }
            catch (Exception ex)
            {
                _vm.InformException = ex;
            }
        }

        private void buttonNueva_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                beforeNuevoRol();
            }
            catch (Exception ex)
            {
                _vm.InformException = ex;
            }
        }

        private void beforeNuevoRol()
        {
            // With no pending edits the editor clears at once. Otherwise Yes saves with nuevoRol
            // and clears through RolBCtlSaved, No discards the edits and clears, and Cancel leaves
            // everything as it was.
            if (_vm.HasDataChanged == false)
            {
                nuevoRol();
            }
            else
            {
                ChWinZalvovexMessageBox messageBoxNuevo = new ChWinZalvovexMessageBox(Presentation.Mensajes.Mensajes.get("B0924"), Presentation.Mensajes.Mensajes.get("B0913"), InformMessageType.Confirm,
                        InformMessageButton.YesNoCancel, ChWinZalvovexMessageBox.FocusButton.Cancel, false);
                messageBoxNuevo.Closed += new EventHandler(zalvovexMessageBoxNuevo_Closed);
                messageBoxNuevo.Show();
            }
        }

        private void zalvovexMessageBoxNuevo_Closed(object sender, EventArgs e)
        {
            try
            {
                ChWinZalvovexMessageBox zalvovexMessageBoxNuevo = (ChWinZalvovexMessageBox)sender;
                switch (zalvovexMessageBoxNuevo.Result)
                {
                    case MessageBoxResult.Yes:
                        save(TIPO_ACCION_POSTERIOR.nuevoRol);
                        break;
                    case MessageBoxResult.No:
                        nuevoRol();
                        break;
                }
            }
            catch (Exception ex)
            {
                _vm.InformException = ex;
            }
        }

        private void buttonRefresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                beforeRefrescar();
            }
            catch (Exception ex)
            {
                _vm.InformException = ex;
            }
        }

        /// <summary>
        /// Refresh only applies to a role that exists. With no changes, an edited role is re-read
        /// and a new role gets an error. With changes, an edited role asks first and a new role
        /// gets an error.
        /// </summary>
        public void beforeRefrescar()
        {
            if (_vm.HasDataChanged == false)
            {
                if (_vm.TipoRol == RolesEditorViewModel.TIPO_ROL.editado)
                {
                    _vm.readRol();
                    this.tbox_descRol.Focus();
                }
                else
                {
                    ChWinZalvovexMessageBox messageBoxTextError = new ChWinZalvovexMessageBox(Presentation.Mensajes.Mensajes.get("B0924"), Presentation.Mensajes.Mensajes.get("B0919"), InformMessageType.Error,
                        InformMessageButton.Ok, ChWinZalvovexMessageBox.FocusButton.None, false);
                    messageBoxTextError.Closed += new EventHandler(OnChWinOneButtonClosed);
                    messageBoxTextError.Show();
                }
            }
            else
            {
                if (_vm.TipoRol == RolesEditorViewModel.TIPO_ROL.editado)
                {
                    ChWinZalvovexMessageBox messageBoxRefrescar = new ChWinZalvovexMessageBox(Presentation.Mensajes.Mensajes.get("B0924"), Presentation.Mensajes.Mensajes.get("B0913"), InformMessageType.Confirm,
                        InformMessageButton.YesNoCancel, ChWinZalvovexMessageBox.FocusButton.Cancel, false);
                    messageBoxRefrescar.Closed += new EventHandler(zalvovexMessageBoxRefrescar_Closed);
                    messageBoxRefrescar.Show();
                }
                else
                {
                    ChWinZalvovexMessageBox messageBoxSalvarCancelar = new ChWinZalvovexMessageBox(Presentation.Mensajes.Mensajes.get("B0924"), Presentation.Mensajes.Mensajes.get("B096"),
                        InformMessageType.Error, InformMessageButton.Ok, ChWinZalvovexMessageBox.FocusButton.None, false);
                    messageBoxSalvarCancelar.Closed += new EventHandler(OnChWinOneButtonClosed);
                    messageBoxSalvarCancelar.Show();
                }
            }
        }

        private void zalvovexMessageBoxRefrescar_Closed(object sender, EventArgs e)
        {
            try
            {
                ChWinZalvovexMessageBox zalvovexMessageBoxRefrescar = (ChWinZalvovexMessageBox)sender;
                switch (zalvovexMessageBoxRefrescar.Result)
                {
                    case MessageBoxResult.Yes:
                        // Yes saves without a follow-up action and No re-reads the role,
                        // discarding the edits. Both outcomes, and Cancel, end with focus on the
                        // description.
                        save(TIPO_ACCION_POSTERIOR.none);
                        break;
                    case MessageBoxResult.No:
                        _vm.readRol();
                        break;
                }
                this.tbox_descRol.Focus();
            }
            catch (Exception ex)
            {
                _vm.InformException = ex;
            }
        }

        private void buttonEliminar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                beforeEliminar();
            }
            catch (Exception ex)
            {
                _vm.InformException = ex;
            }
        }

        private void beforeEliminar()
        {
            // Only an existing role can be deleted. On Yes the role from the view model is raised
            // as the sender of DeleteRol, and UcRoles casts it back to RolBCtl.
            if (_vm.TipoRol == RolesEditorViewModel.TIPO_ROL.editado)
            {
                ChWinZalvovexMessageBox messageBoxEliminarCancelar = new ChWinZalvovexMessageBox(Presentation.Mensajes.Mensajes.get("B0924"), Utility.Translator.Translate("¿Desea eliminar el item seleccionado?"), InformMessageType.Confirm,
                    InformMessageButton.YesNoCancel, ChWinZalvovexMessageBox.FocusButton.Cancel, false);
                messageBoxEliminarCancelar.Closed += new EventHandler(zalvovexMessageBoxEliminar_Closed);
                messageBoxEliminarCancelar.Show();
            }
            else
            {
                ChWinZalvovexMessageBox messageBoxEliminarTextError = new ChWinZalvovexMessageBox(Presentation.Mensajes.Mensajes.get("B0924"), Presentation.Mensajes.Mensajes.get("B0919"),
                    InformMessageType.Error, InformMessageButton.Ok, ChWinZalvovexMessageBox.FocusButton.None, false);
                messageBoxEliminarTextError.Closed += new EventHandler(OnChWinOneButtonClosed);
                messageBoxEliminarTextError.Show();
            }
        }

        private void zalvovexMessageBoxEliminar_Closed(object sender, EventArgs e)
        {
            ChWinZalvovexMessageBox zalvovexMessageBoxNuevo = (ChWinZalvovexMessageBox)sender;
            if ((zalvovexMessageBoxNuevo.Result == MessageBoxResult.Yes)&&( DeleteRol != null)) {
                DeleteRol.Invoke(_vm.Rol, e);
            }
        }

        private void buttonVolver_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                beforeRegresar();
            }
            catch (Exception ex)
            {
                _vm.InformException = ex;
            }
        }

        private void beforeRegresar()
        {
            // With no changes the host is told at once. Otherwise Yes saves with retornar_listado,
            // so the host switches only after the save reports success, and No leaves without
            // saving.
            if (_vm.HasDataChanged == false)
            {
                if (ButtonBackClick != null)
                {
                    ButtonBackClick(null, null);
                }
            }
            else
            {
                ChWinZalvovexMessageBox messageBoxRegresar = new ChWinZalvovexMessageBox(Presentation.Mensajes.Mensajes.get("B0914"), Presentation.Mensajes.Mensajes.get("B0913"), InformMessageType.Confirm,
                        InformMessageButton.YesNoCancel);
                messageBoxRegresar.Closed += new EventHandler(OnChWinRetornarListadoClosed);
                messageBoxRegresar.Show();
                
            }
        }

        private void OnChWinRetornarListadoClosed(object sender, EventArgs e)
        {
            MessageBoxResult result = (sender as ChWinZalvovexMessageBox).Result;
            switch (result)
            {
                case MessageBoxResult.Yes: save(TIPO_ACCION_POSTERIOR.retornar_listado);
                    break;
                case MessageBoxResult.No:
                    if (ButtonBackClick != null)
                    {
                        ButtonBackClick(null, new EventArgs());
                    }
                    break;
            }
        }

        private void buttonGrabar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // save returns true when validation found errors. A clean save moves focus to the
                // description, and a failed one sends it to the code box.
                if ( beforeSave() == false ){
                    tbox_descRol.Focus();
                } else {
                    tbox_codRol.Focus();
                }
            }
            catch (Exception ex)
            {
                _vm.InformException = ex;
            }
        }

        private bool beforeSave()
        {
            return save(TIPO_ACCION_POSTERIOR.none);
        }

        /// <summary>
        /// Returns true only when existenDatosErroneos reports invalid data. Passing validation
        /// calls guardar, whose outcome arrives through RolBCtlSaved. An exception is passed to
        /// InformException and the method returns false.
        /// </summary>
        private bool save(TIPO_ACCION_POSTERIOR accion)
        {
            bool hayErrores = false;
            try
            {
                if (_vm.existenDatosErroneos() == false)
                {
                    _vm.guardar(accion);
                }
                else
                {
                    hayErrores = true;
                }
            }
            catch (Exception ex)
            {
                _vm.InformException = ex;
            }
            return hayErrores;
        }

        /// <summary>
        /// Returns true when nothing changed. Otherwise it returns false right away and the close
        /// is settled in the box's handler: Yes saves with cerrar and No closes the view model.
        /// </summary>
        public bool dispose()
        {
            bool dispose = true;
            try
            {
                if (!_vm.HasDataChanged)
                {
                    dispose = true;
                }
                else
                {
                    dispose = false;
                    ChWinZalvovexMessageBox messageBoxCerrarGantt = new ChWinZalvovexMessageBox(Presentation.Mensajes.Mensajes.get("B0914"), Presentation.Mensajes.Mensajes.get("B0913"), InformMessageType.Confirm,
                        InformMessageButton.YesNoCancel);
                    messageBoxCerrarGantt.Closed += new EventHandler(OnChWinCloseClosed);
                    messageBoxCerrarGantt.Show();
                } 
            }
            catch (Exception ex)
            {
                _vm.InformException = ex;
            }
            return dispose;
        }

        private void OnChWinCloseClosed(object sender, System.EventArgs e)
        {
            MessageBoxResult result = (sender as ChWinZalvovexMessageBox).Result;
            switch (result)
            {
                case MessageBoxResult.Yes: save(TIPO_ACCION_POSTERIOR.cerrar);
                    break;
                case MessageBoxResult.No:
                    _vm.Close();
                    break;
            }
        }

        /// <summary>
        /// After a one-button box, focus goes back to the field the user is most likely to correct:
        /// the description for an existing role, the code for a new one.
        /// </summary>
        private void OnChWinOneButtonClosed(object sender, System.EventArgs e)
        {
            MessageBoxResult result = (sender as ChWinZalvovexMessageBox).Result;
            if ( result == MessageBoxResult.OK) {
                if (_vm.TipoRol == RolesEditorViewModel.TIPO_ROL.editado)
                {
                    this.tbox_descRol.Focus();
                }
                else
                {
                    this.tbox_codRol.Focus();
                }
            }
        }


        /// <summary>
        /// Closes the view model, then tells the host to return to the list. Any exception here is
        /// swallowed.
        /// </summary>
        private void ConfirmDone(object sender, EventArgs e)
        {
            try
            {
                _vm.Close();
                if (ButtonBackClick != null)
                {
                    ButtonBackClick(null, new EventArgs());
                }
            }
            catch (Exception exGrabar)
            {
            }
        }

        public void regionalizar()
        {
            try
            {
                Estilos.Estilizar.recorrerControles(this.Content);
            }
            catch (Exception ex)
            {
                _vm.InformException = ex;
            }
        }

        /// <summary>
        /// Called by the host when the grid finishes its confirmation, to clear the busy state.
        /// </summary>
        public void setBusy(bool value)
        {
            _vm.IsBusy = value;
        }

        private void tbox_codRol_LostFocus(object sender, RoutedEventArgs e)
        {
            // Text reaches the view model only when a box loses focus, not on each keystroke.
            _vm.updateCodigo(tbox_codRol.Text);
        }
        private void tbox_descRol_LostFocus(object sender, RoutedEventArgs e)
        {
            _vm.updateDescripcion(tbox_descRol.Text);
        }
    }
}
