/*
 * Code-behind for a login form that reads mail and password from its own tbox_mail and pbox_Pass
 * controls rather than from a panel. A button click, or Enter in the password box, pushes the mail
 * text into its binding, copies the password into the view model, and calls login only if the view
 * model holds no validation errors. CheckValidationErrors keeps that error list in step with the
 * validation errors of the bound controls. Two checkboxes switch animations on and off.
 * Subscription-ended results open the same dialogs and view-model actions as in UcLogin. Login
 * errors show a message box that resets nothing.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using Zalvovex.BrickControl.Presentation;

using Zalvovex.BrickControl.Presentation.Controls;
using System.Windows.Browser;
using System.Windows.Threading;

using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Util.Constantes;

using Zalvovex.Renrerix.Utils;

namespace Zalvovex.BrickControl.Silverlight.LoginAplicacion
{
    public partial class UcLoginDesarrollo : UserControl
    {
        /// <summary>
        /// View model declared in the XAML resources and shared by every handler here.
        /// </summary>
        private LoginViewModel vm;

        public UcLoginDesarrollo()
        {
            InitializeComponent();
            vm = (LoginViewModel)Resources["ViewModel"];
            // Unlike UcLogin, no stored access data is read, so this form never logs in
            // automatically.
            vm.init(this.Dispatcher);
            vm.OnLoginError += new EventHandler(ViewModel_OnLoginError);
            vm.OnSuscripcionFinalizada += new EventHandler(ViewModel_OnSuscripcionFinalizada);
        }

        private void BotonLoginClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Bindings are flushed first, so validation errors for the text currently entered
                // are already in Errors when the count is checked.
                checkBindings();
                // With even one error left in Errors, login is skipped and nothing else happens in
                // this method.
                if (vm.Errors.Count == 0)
                {
                    vm.login();
                }
            }
            catch (ArgumentException ex) // WPF: el PasswordBox no se enlaza, "Password inválido" llega aquí y no como error de validación
            {
                // ArgumentException text is stored in MsgException, while every other exception
                // goes to InformException.
                vm.MsgException = ex.Message;
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void checkBindings()
        {
            // UpdateSource pushes the mail text into its bound source right away instead of
            // waiting for the binding's usual update trigger.
            this.tbox_mail.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            vm.Password = this.pbox_Pass.Password; // WPF: la contraseña del PasswordBox no se enlaza
        }

        /// <summary>
        /// Keeps vm.Errors matching the validation errors raised by bound controls: Added puts an
        /// error into the list and Removed takes it out. BotonLoginClick relies on this list being
        /// current.
        /// </summary>
        private void CheckValidationErrors(object sender, ValidationErrorEventArgs e)
        {
            try
            {
                switch (e.Action)
                {
                    case ValidationErrorEventAction.Added:
                        vm.Errors.Add(e.Error);
                        break;
                    case ValidationErrorEventAction.Removed:
                        vm.Errors.Remove(e.Error);
                        break;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void pbox_Pass_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Passing null for both arguments works because BotonLoginClick uses neither of
                // them.
                this.BotonLoginClick(null,null);
            }
        }

        /// <summary>
        /// Checking the box writes straight to IsAnimationsEnabled, and unchecking it below sets
        /// the flag back to false.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            vm.IsAnimationsEnabled = true;
            
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            vm.IsAnimationsEnabled = false;
        }

        /// <summary>
        /// Dispatches results the same way as UcLogin, except that IsBusy is not cleared first. A
        /// sender that is not a LoginInfo.Result makes the cast throw into the catch.
        /// </summary>
        private void ViewModel_OnSuscripcionFinalizada(object sender, EventArgs e)
        {
            try
            {
                switch ((LoginInfo.Result)sender)
                {
                    case LoginInfo.Result.UserExpiredWithinFreeTrialPeriod:
                        ChildWinPruebaGratuitaFinalizada childWinSuscrGratuitaPlazoLoginFinalizado = new ChildWinPruebaGratuitaFinalizada();
                        childWinSuscrGratuitaPlazoLoginFinalizado.Closed += new EventHandler(this.childWinSuscrGratuitaPlazoLoginFinalizado_Closed);
                        childWinSuscrGratuitaPlazoLoginFinalizado.Show();
                        break;
                    case LoginInfo.Result.Trial_Expired:
                        ChildWinPruebaGratuitaFinalizada childWinSuscrGratuitaFinalizada = new ChildWinPruebaGratuitaFinalizada();
                        childWinSuscrGratuitaFinalizada.Closed += new EventHandler(this.childWinSuscrGratuitaFinalizada_Closed);
                        childWinSuscrGratuitaFinalizada.Show();
                        break;
                    case LoginInfo.Result.UserFreeTrialFinishedWithoutData:
                        ChildWinPruebaGratuitaFinalizada childWinSuscrGratuitaFinalizadaSinDatos = new ChildWinPruebaGratuitaFinalizada();
                        childWinSuscrGratuitaFinalizadaSinDatos.Closed += new EventHandler(this.childWinSuscrGratuitaFinalizadaSinDatos_Closed);
                        childWinSuscrGratuitaFinalizadaSinDatos.Show();
                        break;
                    case LoginInfo.Result.Suscrption_Expired or LoginInfo.Result.Suscrption_NotPaid_Expired or LoginInfo.Result.PagoPuntual_Expired:
                        ChWinZalvovexMessageBox childWinSuscrPagoFinalizada = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"),
                                    Utility.Translator.Translate("Su Suscripción a BrickControl.com ha caducado.\n¿Desea renovarla?"), InformMessageType.Interrogation, InformMessageButton.YesNo);
                        childWinSuscrPagoFinalizada.OnChWinZalvovexMessageBoxClosed +=
                            new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(childWinSuscrPagoFinalizada_OnChWinZalvovexMessageBoxClosed);
                        childWinSuscrPagoFinalizada.Show();
                        break;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Subscribe and NewTrial call the view-model actions that need no prior login. Any other
        /// result does nothing.
        /// </summary>
        private void childWinSuscrGratuitaPlazoLoginFinalizado_Closed(object sender, EventArgs e)
        {
            ChildWinPruebaGratuitaFinalizada childWin = sender as ChildWinPruebaGratuitaFinalizada;
            if (childWin != null)
            {
                switch (childWin.Result)
                {
                    case ChildWinPruebaGratuitaFinalizada.ResultType.Subscribe:
                        vm.suscribirmeSinLoginPrevio();
                        break;
                    case ChildWinPruebaGratuitaFinalizada.ResultType.NewTrial:
                        vm.nuevaPruebaGratuitaSinLoginPrevio();
                        break;
                }
            }
        }

        /// <summary>
        /// Subscribe opens the user's subscription and NewTrial starts a new trial. Any other
        /// result, or a sender of another type, does nothing.
        /// </summary>
        private void childWinSuscrGratuitaFinalizada_Closed(object sender, EventArgs e)
        {
            ChildWinPruebaGratuitaFinalizada childWin = sender as ChildWinPruebaGratuitaFinalizada;
            if (childWin != null)
            {
                switch (childWin.Result)
                {
                    case ChildWinPruebaGratuitaFinalizada.ResultType.Subscribe:
                        vm.abrirMiSuscripcion();
                        break;
                    case ChildWinPruebaGratuitaFinalizada.ResultType.NewTrial:
                        vm.nuevaPruebaGratuita();
                        break;
                }
            }
        }

        /// <summary>
        /// Both choices call the Historico variants of the view-model actions. Any other result
        /// does nothing.
        /// </summary>
        private void childWinSuscrGratuitaFinalizadaSinDatos_Closed(object sender, EventArgs e)
        {
            ChildWinPruebaGratuitaFinalizada childWin = sender as ChildWinPruebaGratuitaFinalizada;
            if (childWin != null)
            {
                switch (childWin.Result)
                {
                    case ChildWinPruebaGratuitaFinalizada.ResultType.Subscribe:
                        vm.suscribirmeDesdeHistorico();
                        break;
                    case ChildWinPruebaGratuitaFinalizada.ResultType.NewTrial:
                        vm.nuevaPruebaGratuitaDesdeHistorico();
                        break;
                }
            }
        }

        /// <summary>
        /// Only Yes calls abrirMiSuscripcion.
        /// </summary>
        private void childWinSuscrPagoFinalizada_OnChWinZalvovexMessageBoxClosed(MessageBoxResult result)
        {
            try
            {
                if (result == MessageBoxResult.Yes)
                {
                    vm.abrirMiSuscripcion();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Shows the error text, which is null if sender is not a string. Unlike UcLogin, closing
        /// the box does not reset auto-login, busy state or any external sign-in.
        /// </summary>
        private void ViewModel_OnLoginError(object sender, EventArgs e)
        {
            try
            {
                String message = sender as String;
                ChWinZalvovexMessageBox childWin = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"), message, InformMessageType.Interrogation, InformMessageButton.OK);
                childWin.Show();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
    }
}
