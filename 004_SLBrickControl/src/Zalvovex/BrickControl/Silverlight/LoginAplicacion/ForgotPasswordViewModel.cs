/*
 * Backs the forgot-password dialog. It validates the typed e-mail on every change, sends an
 * encrypted copy to the BrickControl service together with the UI language, and turns the
 * asynchronous reply into either the OnSentPassword event or translated error text. ErrorTypeEmail
 * and ErrorEmail are shared by validation and by the service reply, and each validation clears
 * both first. IsBusy is raised after the request starts and is lowered first thing in the
 * callback, which runs through the base class's UiThread dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Text.RegularExpressions;
using Zalvovex.BrickControl.Presentation.Controls;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Utils.Config.Encrypters;
using Zalvovex.BrickControl.ViewModel;

namespace Zalvovex.BrickControl.Silverlight.LoginAplicacion
{
    public class ForgotPasswordViewModel : ViewModelBase
    {
        private string email;
        public string Email
        {
            get { return email; }
            // Each assignment notifies the binding and then revalidates, so error text appears or
            // clears while the user types; the validation result is ignored here.
            set 
            {
                email = value;
                OnPropertyChanged("Email");
                validateEmailFormat();
            }
        }

        /// <summary>
        /// Raised with a null sender and null arguments, and only for a VALID_EMAIL reply.
        /// </summary>
        public event EventHandler OnSentPassword;

        /// <summary>
        /// Holds "Error" after validation or the service rejects the address, and is empty after a
        /// passing validation.
        /// </summary>
        private string errorTypeEmail;

        public string ErrorTypeEmail
        {
            get { return errorTypeEmail; }
            set
            {
                errorTypeEmail = value;
                OnPropertyChanged("ErrorTypeEmail");
            }
        }

        private string errorEmail;

        public string ErrorEmail
        {
            get { return errorEmail; }
            set 
            {
                errorEmail = value;
                OnPropertyChanged("ErrorEmail");
            }
        }

        /// <summary>
        /// Records whether the last validated address matched the pattern with a trailing path; it
        /// is recomputed on every validation.
        /// </summary>
        private bool isNinjaAccess = false;
        public ForgotPasswordViewModel()
        {

        }

        /// <summary>
        /// Returns true when the e-mail is non-blank and matches either pattern; on false, both
        /// error properties are filled with the translated invalid-address text.
        /// </summary>
        private bool validateEmailFormat()
        {
            bool res = true;
            ErrorTypeEmail = string.Empty;
            ErrorEmail = string.Empty;
            isNinjaAccess = !string.IsNullOrWhiteSpace(email) && Regex.IsMatch(email, "^(([^<>()[\\]\\\\.,;:\\s@\\\"]+(\\.[^<>()[\\]\\\\.,;:\\s@\\\"]+)*)|(\\\".+\\\"))@((\\[[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\])|(([a-zA-Z\\-0-9]+\\.)+[a-zA-Z]{2,})\\/\\S+)$");
            if (string.IsNullOrWhiteSpace(email) || (!Regex.IsMatch(email, "^(([^<>()[\\]\\\\.,;:\\s@\\\"]+(\\.[^<>()[\\]\\\\.,;:\\s@\\\"]+)*)|(\\\".+\\\"))@((\\[[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\])|(([a-zA-Z\\-0-9]+\\.)+[a-zA-Z]{2,}))$") && !isNinjaAccess))
            {
                ErrorTypeEmail = "Error";
                ErrorEmail = Utility.Translator.Translate("E-mail inválido");
                res = false;
            }

            return res;
        }

        public void sendPassword()
        {
            try
            {
                // Validated again here because the button can be pressed without a fresh change to
                // Email; an invalid address sends nothing and leaves the error text in place.
                if (validateEmailFormat())
                {
                    string pass = EncrypterSilverlight.EncryptString(Email, string.Empty);
                    // After the operation name and the callback, the call passes null, the
                    // encrypted address and the two-letter UI language, for example "es" for a
                    // Spanish culture.
                    BrickControlService.Begin("SendLoginPassword", sendPasswordCallBack, null, pass,System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);
                    // Set only after Begin returns, so if Begin throws, the busy indicator never
                    // turns on and the catch shows the generic message.
                    IsBusy = true;
                }
            }
            catch (Exception ex)
            {
                ChildWindow dialog = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"), Utility.Translator.Translate("Error interno, por favor intente más tarde"), Zalvovex.BrickControl.Util.Constantes.InformMessageType.Info, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.OK);
                dialog.Show();
            }
        }

        private void sendPasswordCallBack(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The reply is handled through BeginInvoke on UiThread, so property changes and
            // dialogs happen on the dispatcher thread.
            base.UiThread.BeginInvoke(new Action(() =>
            {
                try
                {

                    // Cleared before the outcome is checked, so the busy indicator stops on
                    // success, rejection and error alike.
                    IsBusy = false;
                    // An Exception carried in ReturnValue means the call failed; the string result
                    // is read only otherwise.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        string res = clientEventArgs.LoadResult<string>();

                        if(res == "VALID_EMAIL")
                        {
                             OnSentPassword(null,null);
                        }
                        else
                        {
                            ErrorTypeEmail = "Error";

                            // Any reply other than VALID_EMAIL or INVALID_SUFFIX, null included,
                            // falls to the not-found message.
                            if (res == "INVALID_SUFFIX")
                            {
                                ErrorEmail = Utility.Translator.Translate("Sufijo no válido");
                            }
                            else
                            {
                                ErrorEmail = Utility.Translator.Translate("El e-mail no existe en BrickControl.com");
                            }
                        }
                    }
                    else
                    {
                        ChildWindow dialog = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"), Utility.Translator.Translate("Error interno, por favor intente más tarde"), Zalvovex.BrickControl.Util.Constantes.InformMessageType.Info, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.OK);
                        dialog.Show();
                    }
                }
                catch (Exception ex)
                {
                    ChildWindow dialog = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"), Utility.Translator.Translate("Error interno, por favor intente más tarde"), Zalvovex.BrickControl.Util.Constantes.InformMessageType.Info, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.OK);
                    dialog.Show();
                }
            }

            ));
        }
    }
}
