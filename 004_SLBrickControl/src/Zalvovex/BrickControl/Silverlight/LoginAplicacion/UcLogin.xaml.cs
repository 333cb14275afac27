/*
 * Code-behind for the login screen. It takes the LoginViewModel from its resources, initializes it
 * with the dispatcher and subscribes to its login-error and subscription-ended events. At
 * construction it decides whether to log in automatically from stored access data: a browser
 * cookie when running in the browser, or isolated storage application settings when running out of
 * browser. When the underlay loads, it connects the panel to the view model and then either signs
 * out a previous Microsoft session or starts the automatic login. Subscription outcomes open
 * dialogs whose close results call matching view-model actions. Login errors show a message box
 * that resets the panel.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.IO.IsolatedStorage;

using System.Windows.Threading;

using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Presentation.Controls;

using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.Renrerix.Utils;

namespace Zalvovex.BrickControl.Silverlight.LoginAplicacion
{
    public partial class UcLogin : UserControl
    {
        /// <summary>
        /// View model declared in the XAML resources; every handler below reads or changes its
        /// state.
        /// </summary>
        private LoginViewModel vm;

        public UcLogin()
        {
            InitializeComponent();
            // The auto-login decision made later in this constructor is only acted on in
            // UnderLay_Loaded, once the underlay element has loaded.
            UnderLay.Loaded += new RoutedEventHandler(UnderLay_Loaded);
            vm = (LoginViewModel)Resources["ViewModel"];
            // The view model gets this control's Dispatcher before any of its events are
            // subscribed.
            vm.init(this.Dispatcher);

            vm.OnLoginError += new EventHandler(ViewModel_OnLoginError);
            vm.OnSuscripcionFinalizada += new EventHandler(ViewModel_OnSuscripcionFinalizada);
            // Pressing Enter anywhere in the control reaches UcLogin_KeyUp, which runs the panel's
            // enter action.
            this.KeyUp += this.UcLogin_KeyUp;

            try
            {
                // The same access key is read from a cookie in the browser and from isolated
                // storage settings out of browser.
                if (!Application.Current.IsRunningOutOfBrowser)
                {
                    // AutoLogin is true only when the cookie exists; UnderLay_Loaded uses this
                    // flag to decide whether to call login.
                    vm.AutoLogin = CookiesHelper.Exists("brickcontrol-access");
                    if (vm.AutoLogin)
                    {
                        vm.setAccessData(CookiesHelper.Read("brickcontrol-access"));
                        // hideLogin is passed true each time stored access data has been applied,
                        // and false where automatic login is turned off.
                        uC_Panel.hideLogin(true);
                    }
                }
                else
                {
                    IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;
                    // If the key is absent, AutoLogin is not assigned here and keeps whatever
                    // value the view model already holds.
                    if (settings.Contains("brickcontrol-access"))
                    {
                        // For a remote app the stored access data is ignored and AutoLogin is
                        // cleared, so UnderLay_Loaded will not call login.
                        if (Auxiliares.Settings.isRemoteApp)
                        {
                            uC_Panel.hideLogin(false);
                            vm.AutoLogin = false;
                        }
                        else
                        {
                            vm.setAccessData(settings["brickcontrol-access"].ToString());
                            uC_Panel.hideLogin(true);
                        }   
                    }
                }
            }
            catch
            {
                // Any failure while reading or applying stored access data falls back to manual
                // login.
                vm.AutoLogin = false;
            }
        }

        /// <summary>
        /// Hands the view model to the panel first, because both the sign-out and the login calls
        /// that follow go through the panel.
        /// </summary>
        private void UnderLay_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                uC_Panel.ViewModel = vm;
                // When the last login used Microsoft, that session is signed out instead of
                // logging in automatically, even if AutoLogin is true.
                if (UserData.LastLoginType == "MICROSOFT")
                {
                    uC_Panel.signOutMicrosoft();
                }
                else
                {
                    if (vm.AutoLogin)
                    {
                        uC_Panel.login();
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are passed to the view model through InformException rather than thrown
                // out of the event handler.
                vm.InformException = ex;
            }
        }

        private void customizerControl_OnOpacityChanged(double newValue)
        {

        }

        /// <summary>
        /// Focus moves to the panel before its enter action runs.
        /// </summary>
        void UcLogin_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                this.uC_Panel.Focus();
                this.uC_Panel.enterMethod();
            }
        }

        /// <summary>
        /// In the browser, the plug-in itself must hold focus before a control inside it can take
        /// keyboard focus, so the plug-in is focused before the mail box. Focus failures are
        /// ignored.
        /// </summary>
        void messageBox_OnClosedEvent(MessageBoxResult result)
        {
            try
            {
                if (!Application.Current.IsRunningOutOfBrowser)
                {
                    HtmlPage.Plugin.Focus();
        
                }
                this.uC_Panel.TextBoxMail.Focus();
            }
            catch (Exception)
            {

            }
        }

        private void MouseClickLogin(object sender, RoutedEventArgs e)
        {
            ((Storyboard)Resources["StPlayBullDozer"]).Begin();
        }

        private void OnClick(object sender, RoutedEventArgs e)
        {
            ((Storyboard)Resources["STCambio"]).Begin();
        }

        /// <summary>
        /// sender carries a LoginInfo.Result value rather than the object that raised the event.
        /// Casting any other type throws, and the catch below forwards that exception to
        /// InformException.
        /// </summary>
        private void ViewModel_OnSuscripcionFinalizada(object sender, EventArgs e)
        {
            try
            {
                // Busy state is cleared before any dialog opens, whichever result arrived.
                vm.IsBusy = false;
                // The three trial results use the same dialog type but different close handlers.
                // The three paid-subscription expiries share one yes/no message box. Any other
                // result shows nothing.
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
        /// For a user who expired within the trial period, Subscribe and NewTrial call the actions
        /// that need no prior login. Any other result, or a sender of another type, does nothing.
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
        /// For an expired trial, Subscribe opens the user's subscription through abrirMiSuscripcion
        /// and NewTrial starts a new trial. Any other result, or a sender of another type, does
        /// nothing.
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
        /// For a trial that finished without data, both choices use the view model's Historico
        /// variants. Any other result, or a sender of another type, does nothing.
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
        /// Only Yes acts; No leaves the login screen as it is.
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
        /// sender is the error text; if it is not a string, message becomes null.
        /// </summary>
        private void ViewModel_OnLoginError(object sender, EventArgs e)
        {
            try
            {
                String message = sender as String;
                ChWinZalvovexMessageBox childWin = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"), message, InformMessageType.Interrogation, InformMessageButton.OK);
                // After the user closes the error, the login is reset: the panel gets
                // hideLogin(false), and auto-login and busy state are cleared. An external user is
                // then signed out of the provider used: a loginType of MICROSOFT signs out
                // Microsoft, and any other value signs out Google.
                childWin.OnChWinZalvovexMessageBoxClosed += result =>
                {
                    this.uC_Panel.hideLogin(false);
                    vm.AutoLogin = false;
                    vm.IsBusy = false;
                    if (vm.IsExternalUser)
                    {
                        if (vm.loginType == "MICROSOFT")
                        {
                            this.uC_Panel.signOutMicrosoft();
                        }
                        else
                        {
                            this.uC_Panel.signOutGoogle();
                        } 
                    }
                };
                childWin.Show();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
    }
}
