/*
 * Shows the forgot-password dialog and hands the real work to its view model. The constructor
 * takes the view model declared in the window's own XAML resources, gives it the window's
 * Dispatcher and subscribes to its OnSentPassword event. Texts are translated once the layout root
 * has loaded, and the send button only delegates to the view model. The view model's success event
 * shows a confirmation and closes the window with DialogResult true, while the close button ends
 * it with false.
 */
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.LoginAplicacion;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Zalvovex.BrickControl.Silverlight.LoginAplicacion
{
    public partial class ChildWinForgotPassword : ChildWindow
    {
        /// <summary>
        /// Taken from the window's XAML resources in the constructor; the send handler and the
        /// success event both rely on it being set before the window is shown.
        /// </summary>
        private ForgotPasswordViewModel vm = null;

        /// <summary>
        /// Inicializa el formulario de "Olvidé mi contraseña"
        /// </summary>
        public ChildWinForgotPassword()
        {
            InitializeComponent();
            // The style is looked up by key in the application resources; the as cast yields null
            // when that resource is not a Style, which leaves the window with its default look.
            this.Style = Application.Current.Resources["Estilo_ChildWindowConFooter"] as Style;
            // Translation and focus wait for Loaded so the named child controls exist and the text
            // box is able to take focus.
            LayoutRoot.Loaded += new RoutedEventHandler(LayoutRoot_Loaded);

            //Se obtiene el viewmodel de los recursos del userControl ya cargados en el xaml
            vm = (ForgotPasswordViewModel)this.Resources["ViewModel"];
            // init runs here, before the send button can be pressed, and is given this window's
            // Dispatcher.
            vm.init(this.Dispatcher);
            vm.OnSentPassword += new EventHandler(ViewModel_OnSentPassword);
        }

        private void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {
            // A failure while translating or focusing is shown as a generic translated message box
            // instead of escaping the Loaded event.
            try
            {
                this.Title = Utility.Translator.Translate("¿Olvidó su contraseña?");
                labelEmail.Content = Utility.Translator.Translate("Ingrese su e-mail");
                buttonSendPassword.Content = Utility.Translator.Translate("Enviar contraseña");
                buttonClose.Content = Utility.Translator.Translate("Cerrar");
                busyIndicator.BusyContent = Utility.Translator.Translate("Por favor espere ...");
                textBoxEmail.Focus();
            }
            catch (Exception ex)
            {
                ChildWindow dialog = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"), Utility.Translator.Translate("Error interno, por favor intente más tarde"), Zalvovex.BrickControl.Util.Constantes.InformMessageType.Info, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.OK);
                dialog.Show();
            }
        }

        /// <summary>
        /// Dispara el envio de contraseña desde el viewmodel
        /// </summary>
        private void buttonSendPassword_Click(object sender, RoutedEventArgs e)
        {
            // Validation, encryption and the asynchronous call all happen in the view model, so
            // this returns at once; the outcome arrives later through OnSentPassword or the view
            // model's error properties.
            vm.sendPassword();
        }

        /// <summary>
        /// The view model raises this only when the service replies VALID_EMAIL.
        /// </summary>
        private void ViewModel_OnSentPassword(object sender, EventArgs e)
        {
            ChildWindow dialog = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"), Utility.Translator.Translate("Su contraseña se ha enviado exitosamente"), Zalvovex.BrickControl.Util.Constantes.InformMessageType.Info, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.OK, ChWinZalvovexMessageBox.FocusButton.OK, false);
            dialog.Show();
            // Setting DialogResult on a ChildWindow closes it, so the confirmation box stays up
            // while this dialog goes away and the caller sees true.
            this.DialogResult = true;
        }

        /// <summary>
        /// Cancela la operación.
        /// </summary>
        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            // The assignment alone closes the ChildWindow and tells the caller that nothing was
            // sent.
            this.DialogResult = false;
        }
    }
}
