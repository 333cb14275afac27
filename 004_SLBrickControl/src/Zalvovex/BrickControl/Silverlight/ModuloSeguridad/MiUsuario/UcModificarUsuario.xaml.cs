/*
 * Lets the current user edit their own account, optionally including a password change, on top of
 * ModificarUsuarioViewModel. On the first Loaded the screen is translated and the tutorial button
 * is set from UserInfo.FuncionesVideos keyed by ScreenId. F6 is wired to save, and then the view
 * model is initialised and started. Password boxes push their text into the view model, and
 * binding validation errors are mirrored into _vm.Errors. Dispose refuses to close while there are
 * errors or unsaved changes. For changes it asks Yes/No: Yes saves and closes once the save
 * reports no errors, and No closes without saving.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.Mensajes;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Utils;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloSeguridad.MiUsuario
{
    public partial class UcModificarUsuario : UserControl, IUserControlManager
    {
        #region PROPIEDADES Y VARIABLES

        public String ScreenId { get; set; }

        private ModificarUsuarioViewModel _vm;
        /// <summary>
        /// Keeps the Loaded setup to a single run and tells regionalizar whether the visual tree is
        /// ready.
        /// </summary>
        private Boolean _loaded;

        #endregion

        #region CONSTRUCTOR UC

        public UcModificarUsuario()
        {
            InitializeComponent();
            _vm     = (ModificarUsuarioViewModel)Resources["ViewModel"];
            _loaded = false;
        }

        #endregion

        private void UserControl_Loaded(Object sender, RoutedEventArgs e)
        {
            try
            {
                // _loaded is set before regionalizar because regionalizar only restyles once
                // _loaded is true.
                if (_loaded) return;
                _loaded = true;
                regionalizar();

                // ContainsKey is reached only when both the dictionary and ScreenId are non-null.
                if (BrickControl.Auxiliares.UserInfo.FuncionesVideos != null && ScreenId != null && BrickControl.Auxiliares.UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    _vm.TutorialAvailable = true;
                    _vm.TutorialTooltip = Translator.Translate(Constants.VIDEOTUTORIAL_DISPONIBLE);
                }
                else
                {
                    _vm.TutorialAvailable = false;
                    _vm.TutorialTooltip = Translator.Translate(Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                }

                // Subscribed inside the one-time block, so F6 triggers a single save per key
                // release.
                KeyUp += UcModificarUsuario_KeyUp;

                // init receives the UI dispatcher and screen id and has to run before start.
                _vm.init(Dispatcher, ScreenId);
                _vm.start();
            }
            catch (Exception ex)
            {
                // Any setup failure is handed to the view model to report instead of escaping the
                // Loaded event.
                _vm.InformException = ex;
            }
        }

        // WPF can't bind a PasswordBox: each password box hands its text to the view model
        private void password_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // The handler assumes it is wired only to PasswordBox controls; any other sender
            // throws here.
            PasswordBox box = (PasswordBox)sender;
            try
            {
                // Any box that is neither the current-password box nor the new-password box is
                // treated as the repeat field.
                if (box == txtPasswordAct) _vm.PasswordAct = box.Password;
                else if (box == txtPasswNew) _vm.PasswNew = box.Password;
                else _vm.PasswRepNew = box.Password;
            }
            catch (ArgumentException ex) // WPF: el PasswordBox no se enlaza, lo que el setter rechaza llega aquí y no como error de validación
            {
                // The setter's rejection message is shown through MsgException.
                _vm.MsgException = ex.Message;
            }
        }

        private void UcModificarUsuario_KeyUp(object sender, KeyEventArgs e)
        {
            Key key = e.Key;
            switch (key)
            {
                case Key.F6: // ShortCut: Guardar
                    // Reuses the save button handler, which ignores its arguments, so passing
                    // nulls is fine.
                    objBtnGuardar_Click(null, null);
                break;
                default: break;
            }
        }


        /// <summary>
        /// Receives the answer to the unsaved-changes prompt raised in Dispose. Results other than
        /// Yes or No, if any, leave the screen open.
        /// </summary>
        private void OnChWinZalvovexMessageBoxClosed(MessageBoxResult result)
        {
            if (result == MessageBoxResult.Yes)
            {
                // Subscribed before guardar so the completion of this save is observed.
                _vm.OnConfirmDone += OnConfirmDone;
                _vm.guardar();
            }
            else
            {
                if (result == MessageBoxResult.No)
                {
                    _vm.Close();
                }
            }
        }

        private void OnConfirmDone(object sender, EventArgs e)
        {
            // Closes only when the save left no errors; otherwise the screen stays open with the
            // errors visible.
            if (!_vm.hasErrors())
            {
                _vm.Close();
            }
        }

        #region FUNCIONES PUBLIC

        public void objBtnGuardar_Click(object sender, RoutedEventArgs e)
        {
            try { _vm.guardar(); }
            catch (Exception ex) { _vm.InformException = ex; }
        }

        #endregion

        private void chkCambiaPass_Checked(object sender, RoutedEventArgs e)
        {
            // Checking the box switches the view model to password-editing state, and unchecking
            // it returns to the default state.
            _vm.setNewState(ModificarUsuarioViewModel.state.editPass);
        }

        private void chkCambiaPass_Unchecked(object sender, RoutedEventArgs e)
        {
            _vm.setNewState(ModificarUsuarioViewModel.state.defecto);
        }

        /// <summary>
        /// Keeps _vm.Errors in step with binding validation errors: Added adds the error and
        /// Removed takes it out.
        /// </summary>
        private void CheckValidationErrors(object sender, ValidationErrorEventArgs e)
        {
            try
            {
                switch (e.Action)
                {
                    case ValidationErrorEventAction.Added:
                        _vm.Errors.Add(e.Error);
                        break;
                    case ValidationErrorEventAction.Removed:
                        _vm.Errors.Remove(e.Error);
                        break;
                }
            }
            catch (Exception exception)
            {
                _vm.InformException = exception;
            }
        }


        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Uses the same three checks as on load. The stored URL opens in a new window
                // through the hyperlink button, and a malformed URL ends in the error box below.
                if (BrickControl.Auxiliares.UserInfo.FuncionesVideos != null && ScreenId != null && BrickControl.Auxiliares.UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    var ti = new ZalvovexHyperlinkButton()
                    {
                        NavigateUri = new Uri(BrickControl.Auxiliares.UserInfo.FuncionesVideos[ScreenId]),
                        TargetName = "_blank"
                    };

                    ti.OnClickPublic();
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox chWin = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error);
                chWin.Show();
            }
        }

        public string getName()
        {
            // Returns an empty string rather than the control's Name.
            return String.Empty;
        }
        /// <summary>
        /// Returns whether the screen may close right now. Errors are checked first, so a screen
        /// with both errors and changes gets the error notice, not the save prompt. When the answer
        /// is false, any closing happens later through OnChWinZalvovexMessageBoxClosed.
        /// </summary>
        public bool Dispose()
        {
            Boolean resultado   = true;
            String  strCaption  = Mensajes.get("B0914");
            try
            {
                if (_vm.hasErrors())
                {
                    resultado = false;
                    ChWinZalvovexMessageBox chWin = new ChWinZalvovexMessageBox(
                        strCaption, Translator.Translate(Mensajes.get("B021")), InformMessageType.None
                        , InformMessageButton.OK);
                    chWin.Show();
                }
                else if (_vm.HayCambios)
                {
                    resultado = false;
                    ChWinZalvovexMessageBox chWin = new ChWinZalvovexMessageBox(
                        strCaption, Mensajes.get("B0913"), InformMessageType.Info, InformMessageButton.YesNo);
                    chWin.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(OnChWinZalvovexMessageBoxClosed);
                    chWin.Show();
                }
            }
            catch (Exception ex) { throw ex; }
            return resultado;
        }
        public void regionalizar()
        {
            #region Traduccion de los controles del UC
            try
            {
                // Does nothing before the first Loaded.
                if (_loaded)
                {
                    Estilizar.recorrerControles(Content);
                }
            }
            catch (Exception ex) { _vm.InformException = ex; }
            #endregion
        }

        public void cambiarAnimacionTileView()
        {
        }
    }
}
