/*
 * Drives the sign-in screen: it validates the entered e-mail and password, starts password,
 * Microsoft or Google logins against the BrickControl service, and turns each asynchronous reply
 * into either a started session or an error event. Every service call goes through
 * BrickControlService.Begin with a callback that posts its work through UiThread.BeginInvoke
 * before touching bound properties. A successful reply fills UserInfo, UserData and the user
 * context of both service clients. It then requests the subscribing company, and that request's
 * callback opens the main page. The last LoginInfo reply is kept in a field so abrirMiSuscripcion
 * and the subscription callbacks can reuse it. Credentials can be saved after a login and read
 * back through setAccessData for automatic sign-in.
 */
#region using

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO.IsolatedStorage;
using System.ServiceModel;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Mensajes;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.Auxiliares;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.WebVentas;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Utils.Config.Encrypters;
using Utility;

#endregion

namespace Zalvovex.BrickControl.Silverlight.LoginAplicacion
{
    /// <summary>
    /// View model bound by the login view; the view reacts to OnLoginError,
    /// OnSuscripcionFinalizada, IsBusy and the property-change notifications raised here.
    /// </summary>
    public class LoginViewModel : ViewModelBase
    {
        /// <summary>
        /// Accepts a local part made of dot-separated runs without spaces or special characters, or
        /// a quoted string, then "@", then either a bracketed group of four 1–3 digit numbers or
        /// dot-separated labels ending in a label of at least two letters.
        /// </summary>
        public const string EMAIL_PATTERN = @"^(([^<>()[\]\\.,;:\s@\""]+(\.[^<>()[\]\\.,;:\s@\""]+)*)|(\"".+\""))@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\])|(([a-zA-Z\-0-9]+\.)+[a-zA-Z]{2,}))$";
        /// <summary>
        /// Same shape as EMAIL_PATTERN, but in the domain-name branch the domain must be followed
        /// by "/" and at least one non-whitespace character. The bracketed-number branch takes no
        /// suffix, so such an address matches both patterns.
        /// </summary>
        public const string NINJA_PATTERN = @"^(([^<>()[\]\\.,;:\s@\""]+(\.[^<>()[\]\\.,;:\s@\""]+)*)|(\"".+\""))@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\])|(([a-zA-Z\-0-9]+\.)+[a-zA-Z]{2,})\/\S+)$";
        /// <summary>
        /// Marker that precedes the user code inside saved access data; setAccessData splits on it
        /// and on ACCESS_DATA_PASS.
        /// </summary>
        private const string ACCESS_DATA_USER = "USR=";
        private const string ACCESS_DATA_PASS = "PASS=";

        /// <summary>
        /// Raised with the message text as the sender and null event arguments, both for refused
        /// logins and for warnings on logins that are still accepted.
        /// </summary>
        public event EventHandler OnLoginError;
        /// <summary>
        /// Raised with the LoginInfo.Result value as the sender when the subscription, trial or
        /// one-off payment has expired.
        /// </summary>
        public event EventHandler OnSuscripcionFinalizada;
        public ObservableCollection<ValidationError> Errors { get; set; }

        /// <summary>
        /// Tooltip made of the translated "Ingresar con" prefix and the provider name; the provider
        /// name itself is not translated.
        /// </summary>
        public string TooTipMicrosoft
        {
            get { return Translator.Translate("Ingresar con") + " " + "Microsoft"; }
        }
        /// <summary>
        /// Starts collapsed; the constructor makes it visible only when running out of browser with
        /// external login enabled.
        /// </summary>
        Visibility botonMicrosoftVisible = Visibility.Collapsed;
        /// <summary>
        /// Setting this property also requests the external provider data, so showing the Microsoft
        /// button triggers a service call.
        /// </summary>
        public Visibility BotonMicrosoftVisible
        {
            get { return botonMicrosoftVisible; }
            set
            {
                botonMicrosoftVisible = value;
                getExternalProviderData();
                OnPropertyChanged("BotonMicrosoftVisible");
            }
        }

        /// <summary>
        /// Filled by getExternalProviderDataCallBack from the service reply; it stays null until
        /// that reply arrives.
        /// </summary>
        public Dictionary<string, string> ExternalProviderData
        {
            get; set;
        }

        public string TooTipGoogle
        {
            get { return Translator.Translate("Ingresar con") + " " + "Google"; }
        }

        /// <summary>
        /// Backing field for BotonGoogleVisible; it starts collapsed and the constructor never
        /// changes it.
        /// </summary>
        Visibility botonGoogletVisible = Visibility.Collapsed;
        /// <summary>
        /// The setter calls getExternalProviderData, but that method only checks the Microsoft
        /// button, so showing only the Google button requests nothing.
        /// </summary>
        public Visibility BotonGoogleVisible
        {
            get { return botonGoogletVisible; }
            set
            {
                botonGoogletVisible = value;
                getExternalProviderData();
                OnPropertyChanged("BotonGoogleVisible");
            }
        }

        /// <summary>
        /// Holds the user as typed or as restored; the constructor and setAccessData assign it
        /// directly, so those values skip the setter's checks.
        /// </summary>
        private string _user;
        public string Usuario
        {
            get { return _user; }
            set
            {
                // The flag is updated before validation, so it follows the last value offered even
                // when the setter then throws. A null value makes Regex.IsMatch throw
                // ArgumentNullException.
                isNinjaAccess = Regex.IsMatch(value, NINJA_PATTERN);

                // Accepts a plain e-mail or the slash-suffixed form; anything else raises a
                // translated ArgumentException, which binding validation can show as an input
                // error.
                if (!Regex.IsMatch(value, EMAIL_PATTERN) && !isNinjaAccess)
                    throw new ArgumentException(Translator.Translate("E-mail inválido"));

                // Reached only by values that passed validation; the login callback also comes
                // through here when it replaces an external user's e-mail with the user code.
                _user = value;
                OnPropertyChanged("Usuario");
            }
        }

        /// <summary>
        /// Backing field for Password; like _user it starts empty and is overwritten directly by
        /// setAccessData.
        /// </summary>
        private string _passw;
        public string Password
        {
            get { return _passw; }
            set
            {
                // An empty string is rejected; null fails earlier with a NullReferenceException on
                // Length.
                if (value.Length == 0)
                    throw new ArgumentException(Translator.Translate("Password inválido"));

                _passw = value;
                OnPropertyChanged("Password");
            }
        }

        /// <summary>
        /// True when the user matched NINJA_PATTERN. It skips the ticket checker, skips saving
        /// credentials and trims the user name at the slash.
        /// </summary>
        private bool isNinjaAccess;
        /// <summary>
        /// Starts true; credentials are only saved after a login while this is true.
        /// </summary>
        private bool isSessionAlive;
        public bool IsSessionAlive
        {
            get { return isSessionAlive; }
            set { isSessionAlive = value; OnPropertyChanged("IsSessionAlive"); }
        }

        /// <summary>
        /// When true, the login callback replaces Usuario with the user code returned by the server
        /// before building the session.
        /// </summary>
        private bool isExternalUser;
        public bool IsExternalUser
        {
            get { return isExternalUser; }
            set { isExternalUser = value; OnPropertyChanged("IsExternalUser"); }
        }

        /// <summary>
        /// Tags the kind of login in use: it is stored in UserData.LastLoginType, and only the
        /// value "BRICKCONTROL" leads to credentials being kept in isolated storage.
        /// </summary>
        public string loginType { get; set; }
        /// <summary>
        /// Passed to navigatePaginaPrincipal whenever the main page is opened.
        /// </summary>
        public bool IsAnimationsEnabled { get; set; }

        /// <summary>
        /// Backing field for the password-mail status: -2 idle, 1 sent and accepted, 0 address
        /// rejected, -1 service failure.
        /// </summary>
        private int _sentMailSuccess;

        public int SentMailSucess
        {
            get { return _sentMailSuccess; }
            set { _sentMailSuccess = value; OnPropertyChanged("SentMailSucess"); }
        }

        /// <summary>
        /// Set by setAccessData; while true the login methods start a request even if IsBusy is
        /// already set.
        /// </summary>
        public bool AutoLogin { get; set; }

        /// <summary>
        /// Last reply from a login or subscription call, reused by abrirMiSuscripcion; it is null
        /// until the first reply arrives.
        /// </summary>
        LoginInfo loginInfo;

        /// <summary>
        /// Sets the defaults the view expects before any interaction and may start the external
        /// provider request.
        /// </summary>
        public LoginViewModel()
        {
            // Assigning the backing fields skips the Usuario and Password setters, which would
            // reject these empty strings.
            _user = string.Empty;
            _passw = string.Empty;
            isSessionAlive = true;
            AutoLogin = false;
            IsAnimationsEnabled = false;
            // Starts the password-mail status at the idle value -2.
            SentMailSucess = -2;
            Errors = new ObservableCollection<ValidationError>();
            Mensajes.load();
            // Si estamos en modo OOB, mostramos el botón de login externo (si está habilitado)
            if (Application.Current.IsRunningOutOfBrowser && Settings.isExternalLoginEnabled)
                BotonMicrosoftVisible = Visibility.Visible;
        }

        public void setAccessData(string accessData)
        {
            // The capture group keeps the markers in the split result. For decrypted text
            // "USR=alice PASS=p" the parts are "", "USR=", "alice", "PASS=", "p". The text must
            // contain no other occurrence of either marker or the indexes shift.
            string[] d = Regex.Split(EncrypterSilverlight.DecryptString(accessData, string.Empty), "(" + ACCESS_DATA_USER + "|" + ACCESS_DATA_PASS + ")");
            // Index 2 is the text between the two markers.
            _user = d[2];
            // The password part is decrypted a second time, so the saved password part must itself
            // be encrypted text.
            _passw = EncrypterSilverlight.DecryptString(d[4], string.Empty);
            // Lets login start even if a request is marked busy; no property-change notification
            // is raised for these values.
            AutoLogin = true;
        }

        /// <summary>
        /// Sends the authorization code with the client IP; the reply goes through the same
        /// callback as a password login.
        /// </summary>
        public void loginByMicrosoft(string code)
        {
            try
            {
                // The lock and the IsBusy check together keep a second click from starting a
                // parallel login while one is pending.
                lock (this)
                {
                    if (!IsBusy || AutoLogin)
                    {
                        object[] param = { code, UserData.clientIPAddress };
                        BrickControlService.Begin("LoginByMicrosoft", loginBrickControlCallback, null, param);
                        // IsBusy is set only after Begin returns; if Begin throws, the flag keeps
                        // its old value and the exception goes to InformException.
                        IsBusy = true;
                    }
                }
            }
            catch (Exception e) { InformException = e; }
        }

        /// <summary>
        /// Same flow as loginByMicrosoft, using the LoginByGoogle operation.
        /// </summary>
        public void loginByGoogle(string code)
        {
            try
            {
                lock (this)
                {
                    if (!IsBusy || AutoLogin)
                    {
                        object[] param = { code, UserData.clientIPAddress };
                        BrickControlService.Begin("LoginByGoogle", loginBrickControlCallback, null, param);
                        IsBusy = true;
                    }
                }
            }
            catch (Exception e) { InformException = e; }
        }

        /// <summary>
        /// Sends the token without touching IsBusy; the callback clears IsBusy and ignores the
        /// reply.
        /// </summary>
        public void revokeMicrosoftToken(string token)
        {
            object[] param = { token };
            BrickControlService.Begin("RevokeMicrosoftToken", revokeMicrosoftTokenCallBack, null, param);
        }

        /// <summary>
        /// Clears IsBusy on the UI thread; neither a result nor a fault in the reply is inspected.
        /// </summary>
        void revokeMicrosoftTokenCallBack(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate
            {
                try
                {
                    IsBusy = false;
                }
                catch (Exception e) { InformException = e; }
            });
        }

        /// <summary>
        /// Only asks for provider data while the Microsoft button is visible; otherwise nothing is
        /// sent and ExternalProviderData is left as it was.
        /// </summary>
        public void getExternalProviderData()
        {
            if (BotonMicrosoftVisible == Visibility.Visible)
            {
                object[] param = { };
                BrickControlService.Begin("GetExternalProviderData", getExternalProviderDataCallBack, null, param);
            }
        }

        /// <summary>
        /// Clears IsBusy, then either stores the returned dictionary or rethrows the returned
        /// exception so it reaches InformException.
        /// </summary>
        void getExternalProviderDataCallBack(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate
            {
                try
                {
                    IsBusy = false;
                    // A fault comes back as an Exception in ReturnValue rather than as a thrown
                    // error, so it is rethrown here to take the common catch path.
                    if (clientEventArgs.ReturnValue is Exception)
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                    else
                    {
                        ExternalProviderData = clientEventArgs.LoadResult<Dictionary<string, string>>();
                    }
                }
                catch (Exception e) { InformException = e; }
            });
        }

        /// <summary>
        /// Comportamiento de la acción de logar.
        /// </summary>
        public void login() {
            // Sends user and password, each encrypted with EncrypterSilverlight and an empty key
            // argument, plus the client IP. As in the external logins, the lock and IsBusy stop a
            // duplicate request unless AutoLogin is set.
            try
            {
                lock (this)
                {
                    if (!IsBusy || AutoLogin)
                    {
                        object[] param = { EncrypterSilverlight.EncryptString(Usuario, string.Empty), EncrypterSilverlight.EncryptString(Password, string.Empty), UserData.clientIPAddress };
                        BrickControlService.Begin("LoginBrickControl", loginBrickControlCallback, null, param);
                        IsBusy = true;
                    }
                }
            }
            catch (Exception e) { InformException = e; }
        }

        /// <summary>
        /// Runs on the UI thread and works in stages. Each stage rethrows failures wrapped with a
        /// label naming that stage, and the outer catch clears IsBusy, reports the wrapped
        /// exception and raises a generic login error. A successful reply builds the session; a
        /// refused one raises OnLoginError or OnSuscripcionFinalizada.
        /// </summary>
        void loginBrickControlCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate
            {
                try
                {
                    // A null reply is turned into an exception so it goes through the outer catch
                    // like any other failure.
                    if (clientEventArgs.ReturnValue == null)
                        throw new NullReferenceException("loginBrickControlCallback: clientEventArgs.ReturnValue is Null");
                    else if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        try
                        {
                            // The reply is stored in the field here, so abrirMiSuscripcion can use
                            // it later even when this login was refused.
                            loginInfo = clientEventArgs.LoadResult<LoginInfo>();
                        }
                        catch (Exception e)
                        {
                            throw new Exception("Login Callback: clientEventArgs.LoadResult", e);
                        }

                        try
                        {
                            // The translator from the reply is installed before any message is
                            // built, so the texts below come out in the user's language.
                            if (loginInfo.Translator != null)
                                Translator.SetTranslator(loginInfo.Translator);
                        }
                        catch (Exception e)
                        {
                            throw new Exception("Login Callback: Translator.SetTranslator", e);
                        }

                        // Stays empty for results without a case below, such as Logged and the
                        // expiry results.
                        string errmsg = string.Empty;
                        try
                        {
                            // Maps the result to a user message. The five SuscrError cases also
                            // report the problem through NotificarErroresInternos, with a
                            // description and the current Usuario.
                            switch (loginInfo.LoginResult)
                            {
                                case LoginInfo.Result.Not_Found:
                                    string userCode = loginInfo.Usuario != null ? loginInfo.Usuario.Codigo + " " : string.Empty;
                                    // A provider message from the reply wins. Otherwise the user
                                    // code is joined into the text before translation, so with
                                    // code "ABC" the text passed to Translate is "El e-mail ABC no
                                    // existe en BrickControl.com".
                                    errmsg = !string.IsNullOrEmpty(loginInfo.ExternalLoginMessage) ? loginInfo.ExternalLoginMessage : Translator.Translate("El e-mail " + userCode + "no existe en BrickControl.com");
                                    break;
                                case LoginInfo.Result.Bad_Password:
                                    errmsg = Translator.Translate("Contraseña incorrecta");
                                    break;
                                case LoginInfo.Result.Inactive_User:
                                    errmsg = Translator.Translate("ErrorLogin_UsrInactivo");
                                    break;
                                case LoginInfo.Result.Not_LicAssigned:
                                    errmsg = Translator.Translate("ErrorLogin_SinLicAsig");
                                    break;
                                case LoginInfo.Result.Not_LicAssigned_Advise:
                                    errmsg = Translator.Translate("ErrorLogin_SinLicAsigMantenimiento");
                                    break;
                                case LoginInfo.Result.Suscrption_NotExists:
                                    errmsg = Translator.Translate("ErrorLogin_SuscrNoExiste");
                                    break;
                                case LoginInfo.Result.Suscrption_Canceled:
                                    errmsg = Translator.Translate("ErrorLogin_SuscrCancelada");
                                    break;
                                case LoginInfo.Result.PagoPuntualNoConfirmada:
                                    errmsg = Translator.Translate("ErrorLogin_PagoPuntualNoConfirmado");
                                    break;
                                case LoginInfo.Result.PagoPuntualNoConfirmada_Advise:
                                    errmsg = Translator.Translate("ErrorLogin_PagoPuntualNoConfirmadoMantenimiento");
                                    break;
                                case LoginInfo.Result.Suscrption_NotPaid:
                                    errmsg = Translator.Translate("ErrorLogin_SuscrNoPaga");
                                    break;
                                case LoginInfo.Result.Suscrption_NotPaid_Advise:
                                    errmsg = Translator.Translate("ErrorLogin_SuscrNoPagaMantenimiento");
                                    break;
                                case LoginInfo.Result.Invalid_UserSuffix:
                                    errmsg = Translator.Translate("Sufijo no válido");
                                    break;
                                case LoginInfo.Result.ConnectUsrNotFound:
                                    errmsg = Translator.Translate("LoginCorrecto_SinPermisos");
                                    break;
                                // This and the following four cases show the same generic text to
                                // the user and send a different internal description to the
                                // service.
                                case LoginInfo.Result.SuscrError_VacGeneral:
                                    errmsg = Translator.Translate("Error interno, por favor intente más tarde.");
                                    object[] param1 = { "ERROR BrickControl: WebRegistro con datos del esquema vacíos", "Usuario: " + Usuario };
                                    // The notification is asynchronous, and its callback only
                                    // handles a returned fault.
                                    BrickControlService.Begin("NotificarErroresInternos", notificarErroresInternosCallback, null, param1);
                                    break;
                                case LoginInfo.Result.SuscrError_RegIdIncorrecto:
                                    errmsg = Translator.Translate("Error interno, por favor intente más tarde.");
                                    object[] param2 = { "ERROR BrickControl: RegId en NetConfiguraciones no se corresponde con el de WebRegistro", "Usuario: " + Usuario };
                                    BrickControlService.Begin("NotificarErroresInternos", notificarErroresInternosCallback, null, param2);
                                    break;
                                case LoginInfo.Result.SuscrError_SuscrActIncorrecto:
                                    errmsg = Translator.Translate("Error interno, por favor intente más tarde.");
                                    object[] param3 = { "ERROR BrickControl: WebRegistro tiene como estado un valor vacío o incorrecto", "Usuario: " + Usuario };
                                    BrickControlService.Begin("NotificarErroresInternos", notificarErroresInternosCallback, null, param3);
                                    break;
                                case LoginInfo.Result.SuscrError_WSuscrActIncorrecto:
                                    errmsg = Translator.Translate("Error interno, por favor intente más tarde.");
                                    object[] param4 = { "ERROR BrickControl: WebSuscripciones tiene como estado un valor vacío o incorrecto", "Usuario: " + Usuario };
                                    BrickControlService.Begin("NotificarErroresInternos", notificarErroresInternosCallback, null, param4);
                                    break;
                                case LoginInfo.Result.SuscrError_NoSuscrHistActual:
                                    errmsg = Translator.Translate("Error interno, por favor intente más tarde.");
                                    object[] param5 = { "ERROR BrickControl: Una WebSuscripcion está activa pero no hay ningún WebSuscripcionesHistorico con fecha actual válido", "Usuario: " + Usuario };
                                    BrickControlService.Begin("NotificarErroresInternos", notificarErroresInternosCallback, null, param5);
                                    break;
                                case LoginInfo.Result.SuscrError_SuscrHistActIncorrecto:
                                    errmsg = Translator.Translate("Error interno, por favor intente más tarde.");
                                    object[] param6 = { "ERROR BrickControl: En WebSuscripcionesHistorico, el atributo SusProductoTipoMovimiento tiene un valor incorrecto", "Usuario: " + Usuario };
                                    BrickControlService.Begin("NotificarErroresInternos", notificarErroresInternosCallback, null, param6);
                                    break;
                                // Unknown refusals show the generic text but, unlike the
                                // SuscrError cases, are not reported to the service.
                                case LoginInfo.Result.NoLogin_Unknown:
                                    errmsg = Translator.Translate("Error interno, por favor intente más tarde.");
                                    break;
                                // As with Not_Found, a provider message from the reply takes
                                // precedence over the translated fallback.
                                case LoginInfo.Result.ExternalLogin_BadCode:
                                    errmsg = !string.IsNullOrEmpty(loginInfo.ExternalLoginMessage) ? loginInfo.ExternalLoginMessage : Translator.Translate("Código de acceso no válido");
                                    break;
                                case LoginInfo.Result.LoginType_Incorrect:
                                    errmsg = Translator.Translate("Tipo de inicio de sesión no válida");
                                    break;
                                // Logged and the four expiry results land here; they are handled
                                // by the checks after the switch.
                                default:

                                    break;
                            }
                        }
                        catch (Exception e)
                        {
                            // The result value is put in the message so a failure can be traced to
                            // the case being handled.
                            throw new Exception("Login Callback: switch (loginInfo.LoginResult) -> " + loginInfo.LoginResult.ToString(), e);
                        }


                        // Logged and the three Advise results all open a session; the Advise ones
                        // additionally show their message as a warning once the session is set up.
                        if (loginInfo.LoginResult == LoginInfo.Result.Logged || loginInfo.LoginResult == LoginInfo.Result.Suscrption_NotPaid_Advise || loginInfo.LoginResult == LoginInfo.Result.PagoPuntualNoConfirmada_Advise || loginInfo.LoginResult == LoginInfo.Result.Not_LicAssigned_Advise)
                        {
                            try
                            {
                                //Obtengo el usuario con su código correspondiente (En el caso de inicio con métodos externos, habíamso usado como login el e-mail y necesitábamos el código)
                                if(IsExternalUser)
                                    Usuario = loginInfo.Usuario.Codigo;

                                string user = isNinjaAccess ? Usuario.Substring(0, Usuario.IndexOf('/')) : Usuario;
                                // The instance is created first because every UserInfo assignment
                                // below writes to it.
                                UserInfo.CreateInstance(loginInfo.RegIdEncrypted, user);

                                // Starts the company lookup now; its callback clears IsBusy and
                                // opens the main page, so navigation waits for that reply.
                                getEmpresaSuscripta();

                                UserInfo.Idioma = loginInfo.Idioma;
                                UserInfo.PaisUsuario = loginInfo.PaisUsuario;
                                UserInfo.CurrentUser = loginInfo.Usuario;
                                UserInfo.Pantallas = loginInfo.Pantallas;
                                UserInfo.ConexionUsuario = loginInfo.StringConexionEsquemaUsuario;
                                UserInfo.LicenciasContratadas = loginInfo.LicenciasContratadas;
                                UserInfo.Estilos = loginInfo.Estilos;
                                UserInfo.DiccionariosEstilos = loginInfo.Diccionarios;
                                UserInfo.AdminGoogleMail = loginInfo.AdminGoogleMail;
                                UserInfo.AdminGooglePass = loginInfo.AdminGooglePass;
                                UserInfo.TipoSuscripcion = loginInfo.TipoSuscripcion;
                                UserInfo.DiasPrueba = loginInfo.DiasPrueba;
                                UserInfo.SuscrFechaHasta = loginInfo.SuscrFechaHasta;
                                UserInfo.FuncionesVideos = loginInfo.FuncionesVideos;
                                UserInfo.SuscripcionMultipleEdicion = loginInfo.SuscripcionMultipleEdicion;
                                UserInfo.UsarFormularioSilverlightSuscripcionPayPal = loginInfo.UsarFormularioSilverlightSuscripcionPayPal;
                                UserInfo.UrlFormularioSuscripcionExternoES = loginInfo.UrlFormularioSuscripcionExternoES;
                                UserInfo.UrlFormularioSuscripcionExternoEN = loginInfo.UrlFormularioSuscripcionExternoEN;
                                UserInfo.UrlBrickControlApp = loginInfo.UrlBrickControlApp;
                                UserInfo.ClientePropietarioBaseDeDatos = loginInfo.ClientePropietarioBaseDeDatos;
                                UserInfo.AprobacionPedidosCompraMedianteFirmas = loginInfo.AprobacionPedidosCompraMedianteFirmas;

                                // Mirrors part of UserInfo into UserData; the grid settings and
                                // login tracking are copied only when a current user exists.
                                UserData.UserName = UserInfo.UserName;
                                UserData.DiccionariosEstilos = UserInfo.DiccionariosEstilos;
                                if (UserInfo.CurrentUser != null)
                                {
                                    UserData.AutoLoadGrid = UserInfo.CurrentUser.CargarDatosGrid;
                                    UserData.RegistrosGrid = UserInfo.CurrentUser.NumeroRegistrosGrid;

                                    UserData.LastLoginType = loginType;
                                    UserData.ExternalUserId = loginInfo.ExternalUserId;
                                }

                                // Both service clients get the user's connection string and code,
                                // so later calls run in the user's context.
                                BrickControlService.UserConnectionString = UserInfo.ConexionUsuario;
                                BrickControlService.UserCode = UserInfo.CurrentUser.Codigo; //En esta instancia ya vendría con su código correspondiente

                                GenericService.UserConnectionString = UserInfo.ConexionUsuario;
                                GenericService.UserCode = UserInfo.CurrentUser.Codigo;

                                // Slash-suffixed logins never start the ticket and session-closing
                                // checker.
                                if(!isNinjaAccess)
                                    CheckTicketNumber.startInstance(loginInfo.IntervaloVerifTicket, loginInfo.IntervaloCierreSesion, loginInfo.Usuario.Codigo, loginInfo.Usuario.Ticket, loginInfo.Usuario.UltimoLogin, UiThread);
                            }
                            catch (Exception e)
                            {
                                throw new Exception("Login Callback: login correcto -> " + loginInfo.LoginResult.ToString(), e);
                            }
                            // Only the Advise results reach OnLoginError here; a plain Logged
                            // result shows nothing.
                            if ((loginInfo.LoginResult == LoginInfo.Result.Suscrption_NotPaid_Advise || loginInfo.LoginResult == LoginInfo.Result.PagoPuntualNoConfirmada_Advise || loginInfo.LoginResult == LoginInfo.Result.Not_LicAssigned_Advise) && OnLoginError != null)
                                OnLoginError.Invoke(errmsg, null);
                        }
                        else if (loginInfo.LoginResult == LoginInfo.Result.Suscrption_Expired || loginInfo.LoginResult == LoginInfo.Result.Trial_Expired || loginInfo.LoginResult == LoginInfo.Result.Suscrption_NotPaid_Expired || loginInfo.LoginResult == LoginInfo.Result.PagoPuntual_Expired)
                        {
                            // Expired subscriptions or trials do not open a session; the handler
                            // receives the exact result value in the sender to decide what to
                            // offer.
                            if (OnSuscripcionFinalizada != null)
                                OnSuscripcionFinalizada.Invoke(loginInfo.LoginResult, null);
                        }
                        else if (OnLoginError != null)
                            OnLoginError.Invoke(errmsg, null);

                        try
                        {
                            // Only a plain Logged result is saved: Advise results, slash-suffixed
                            // logins and cases where IsSessionAlive is false keep no credentials.
                            if (loginInfo.LoginResult == LoginInfo.Result.Logged && !isNinjaAccess && isSessionAlive)
                            {
                                //Guardo las credenciales para loguear de forma automática.
                                String accessData = EncrypterSilverlight.EncryptString(ACCESS_DATA_USER + loginInfo.Usuario.Codigo + ACCESS_DATA_PASS + loginInfo.Usuario.Password, string.Empty);

                                //Solo se guardan las credenciales del usuario de BrickControl
                                if (!Application.Current.IsRunningOutOfBrowser) CookiesHelper.Write("brickcontrol-access", accessData, -1); //Guardo para siempre
                                else
                                {
                                    // Out of browser, the data goes to isolated storage instead of
                                    // a cookie. The inner comment above the cookie write says only
                                    // BrickControl credentials are kept.
                                    IsolatedStorageSettings currentIsolatedStorage = IsolatedStorageSettings.ApplicationSettings;
                                    // Clearing removes every application setting first, so an
                                    // external login wipes credentials saved by an earlier
                                    // BrickControl login.
                                    currentIsolatedStorage.Clear();

                                    // The saved value is the one setAccessData reads back for
                                    // automatic login.
                                    if (loginType == "BRICKCONTROL")
                                        currentIsolatedStorage.Add("brickcontrol-access", accessData);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Label for failures while writing the cookie or isolated storage.
                            throw new Exception("Login Callback: error en CookiesHelper.Write", e);
                        }
                    }
                    else if (clientEventArgs.ReturnValue != null)
                        throw clientEventArgs.ReturnValue as Exception;

                }
                catch (Exception e)
                {
                    // Only this catch clears IsBusy in this callback; on the success path it is
                    // cleared by the company lookup callback.
                    IsBusy = false;
                    NotifyErrorsHelper.NotifyException(e);
                    // The generic text is raised after the detailed report, so the user always
                    // gets a message when the callback fails.
                    notifyClientLoginError();
                }
            });
        }

        /// <summary>
        /// Raises OnLoginError with a fixed text chosen by the UI culture. It does not rely on
        /// Translator, so it still works when the reply's translator was never installed.
        /// </summary>
        void notifyClientLoginError()
        {
            // Any culture other than Spanish falls back to English.
            string userLanguage = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "es" ? "es" : "en";
            string errmsg =  userLanguage == "es" ? "Ha ocurrido un error y no se ha podido iniciar sesión. Por favor contacta con nuestro soporte (http://www.helpdesk.example/es/soporte/) para notificar el problema." : "An error occurred and could not log in. Please contact our support (http://www.helpdesk.example/es/soporte/) to notify the problem.";

            if (OnLoginError != null)
                OnLoginError.Invoke(errmsg, null);
        }

        /// <summary>
        /// Builds a session from the stored loginInfo so a user with a refused or expired
        /// subscription can reach their subscription page. With no earlier reply the null loginInfo
        /// ends in InformException.
        /// </summary>
        public void abrirMiSuscripcion()
        {
            try
            {
                // Uses Usuario as is, without the slash trimming that the login callback applies.
                UserInfo.CreateInstance(loginInfo.RegIdEncrypted, Usuario);
                UserInfo.Idioma = loginInfo.Idioma;
                UserInfo.PaisUsuario = loginInfo.PaisUsuario;
                UserInfo.CurrentUser = loginInfo.Usuario;
                UserInfo.Pantallas = loginInfo.Pantallas;
                UserInfo.ConexionUsuario = loginInfo.StringConexionEsquemaUsuario;
                UserInfo.LicenciasContratadas = loginInfo.LicenciasContratadas;
                UserInfo.Estilos = loginInfo.Estilos;
                UserInfo.DiccionariosEstilos = loginInfo.Diccionarios;
                UserInfo.AdminGoogleMail = loginInfo.AdminGoogleMail;
                UserInfo.AdminGooglePass = loginInfo.AdminGooglePass;
                UserInfo.TipoSuscripcion = loginInfo.TipoSuscripcion;
                UserInfo.DiasPrueba = loginInfo.DiasPrueba;
                UserInfo.SuscrFechaHasta = loginInfo.SuscrFechaHasta;
                UserInfo.UsarFormularioSilverlightSuscripcionPayPal = loginInfo.UsarFormularioSilverlightSuscripcionPayPal;
                UserInfo.UrlFormularioSuscripcionExternoES = loginInfo.UrlFormularioSuscripcionExternoES;
                UserInfo.UrlFormularioSuscripcionExternoEN = loginInfo.UrlFormularioSuscripcionExternoEN;

                UserData.UserName = UserInfo.UserName;
                UserData.DiccionariosEstilos = UserInfo.DiccionariosEstilos;
                if (UserInfo.CurrentUser != null)
                {
                    UserData.AutoLoadGrid = UserInfo.CurrentUser.CargarDatosGrid;
                    UserData.RegistrosGrid = UserInfo.CurrentUser.NumeroRegistrosGrid;
                }

                // When the in-app PayPal form is enabled, the full session context is set up and
                // the main page opened. Otherwise the external form is opened in a new browser
                // window.
                if (UserInfo.UsarFormularioSilverlightSuscripcionPayPal)
                {
                    BrickControlService.UserConnectionString = UserInfo.ConexionUsuario;
                    BrickControlService.UserCode = UserInfo.CurrentUser.Codigo;

                    GenericService.UserConnectionString = UserInfo.ConexionUsuario;
                    GenericService.UserCode = UserInfo.CurrentUser.Codigo;

                    CheckTicketNumber.startInstance(loginInfo.IntervaloVerifTicket, loginInfo.IntervaloCierreSesion, loginInfo.Usuario.Codigo, loginInfo.Usuario.Ticket, loginInfo.Usuario.UltimoLogin, UiThread);

                    MainPageManager.Instance.navigatePaginaPrincipal(IsAnimationsEnabled);
                }
                else
                {
                    ZalvovexHyperlinkButton link = new ZalvovexHyperlinkButton();
                    // Only the language code "ES", compared without case, picks the Spanish URL;
                    // every other language uses the English one.
                    link.NavigateUri = UserInfo.CurrentUser.Idioma.ToUpper() == "ES" ? new Uri(UserInfo.UrlFormularioSuscripcionExternoES) : new Uri(UserInfo.UrlFormularioSuscripcionExternoEN);
                    link.TargetName = "_blank";
                    link.OnClickPublic();
                }
            }
            catch (Exception e) { InformException = e; }
        }

        /// <summary>
        /// Asks for the subscription records of the current RegID; UserInfo.CreateInstance must
        /// have run first. The empty string and 0 are passed as the extra arguments of that
        /// operation.
        /// </summary>
        public void getEmpresaSuscripta()
        {
            object[] param = { UserInfo.RegID, string.Empty, 0 };
            BrickControlService.Begin("ReadWebSuscripcionesByRegId", readWebSuscripcionesByRegIdCallback, null, param);
            IsBusy = true;
        }

        /// <summary>
        /// Stores the company name when the reply is not a fault, then opens the main page in
        /// either case.
        /// </summary>
        void readWebSuscripcionesByRegIdCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate
                {
                    // This clears the busy flag set by both login and getEmpresaSuscripta.
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // Only the first record is read; the inner comment states the service
                        // returns a single subscription.
                        BusinessContainer<WebSuscripciones> webs_suscrs = clientEventArgs.LoadResult<BusinessContainer<WebSuscripciones>>();
                        //Siempre va a devolver única suscripción
                        UserData.empresaSuscripta = webs_suscrs[0].SusNombreEmpresa;
                    }
                    // Reached after both a successful and a failed lookup, so a failed lookup
                    // still lets the user in without a company name.
                    openMainPage();
                });
        }

        /// <summary>
        /// Opens the main page and wraps any navigation failure with a stage label.
        /// </summary>
        void openMainPage()
        {
            try 
            {
                MainPageManager.Instance.navigatePaginaPrincipal(IsAnimationsEnabled);
            }
            catch (Exception e)
            {
                throw new Exception("Login Callback: MainPageManager.Instance.navigatePaginaPrincipal", e);
            }
        }

        /// <summary>
        /// Requests a password mail for the encrypted Usuario, passing the two-letter UI language.
        /// It does not set IsBusy.
        /// </summary>
        public void sendLoginPassword()
        {
            try
            {
                string username = EncrypterSilverlight.EncryptString(Usuario, string.Empty);
                object[] param = { username, Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName };
                BrickControlService.Begin("SendLoginPassword", sendLoginPasswordCallBack, null, param);
            }
            catch (Exception e)
            {
                InformException = e;
            }
        }

        /// <summary>
        /// Drives SentMailSucess through a sequence the view can observe. "VALID_EMAIL" gives 1
        /// then -2, any other reply gives 1, 0, -2, and a fault gives 1, -1, -2.
        /// </summary>
        void sendLoginPasswordCallBack(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate
            {
                try
                {
                    // Each assignment raises a property change, so bound views see every step even
                    // though the value ends back at -2.
                    SentMailSucess = 1;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // Only the exact reply "VALID_EMAIL" counts as success.
                        int success = clientEventArgs.LoadResult<string>() == "VALID_EMAIL" ? 1 : 0;
                        if (success != SentMailSucess)
                            SentMailSucess = success;
                    }
                    else
                    {
                        SentMailSucess = -1;
                    }

                    // Returns to the idle value so a later request produces the same sequence of
                    // changes again.
                    SentMailSucess = -2;

                }
                catch (Exception e) { InformException = e; }
            });
        }

        /// <summary>
        /// Starts a new free trial with the encrypted user and password. This and the four methods
        /// after it share nuevaSuscripcionCallback and differ only in the operation name.
        /// </summary>
        public void nuevaPruebaGratuita()
        {
            try
            {
                string username = EncrypterSilverlight.EncryptString(Usuario, string.Empty);
                string password = EncrypterSilverlight.EncryptString(Password, string.Empty);

                object[] param = { username, password };

                BrickControlService.Begin("NuevaPruebaGratuita", nuevaSuscripcionCallback, null, param);
                IsBusy = true;
            }
            catch (Exception e)
            {
                InformException = e;
            }
        }

        /// <summary>
        /// Free trial started with the DesdeHistorico operation; same parameters and callback as
        /// nuevaPruebaGratuita.
        /// </summary>
        public void nuevaPruebaGratuitaDesdeHistorico()
        {
            try
            {
                string username = EncrypterSilverlight.EncryptString(Usuario, string.Empty);
                string password = EncrypterSilverlight.EncryptString(Password, string.Empty);

                object[] param = { username, password };

                BrickControlService.Begin("NuevaPruebaGratuitaDesdeHistorico", nuevaSuscripcionCallback, null, param);
                IsBusy = true;
            }
            catch (Exception e)
            {
                InformException = e;
            }
        }

        /// <summary>
        /// Subscription request sent to SuscribirmeDesdeHistorico; IsBusy is set after Begin and
        /// cleared in the shared callback.
        /// </summary>
        public void suscribirmeDesdeHistorico()
        {
            try
            {
                string username = EncrypterSilverlight.EncryptString(Usuario, string.Empty);
                string password = EncrypterSilverlight.EncryptString(Password, string.Empty);

                object[] param = { username, password };

                BrickControlService.Begin("SuscribirmeDesdeHistorico", nuevaSuscripcionCallback, null, param);
                IsBusy = true;
            }
            catch (Exception e)
            {
                InformException = e;
            }
        }

        /// <summary>
        /// Free trial started with the SinLoginPrevio operation, which sends the same two encrypted
        /// values.
        /// </summary>
        public void nuevaPruebaGratuitaSinLoginPrevio()
        {
            try
            {
                string username = EncrypterSilverlight.EncryptString(Usuario, string.Empty);
                string password = EncrypterSilverlight.EncryptString(Password, string.Empty);

                object[] param = { username, password };

                BrickControlService.Begin("NuevaPruebaGratuitaSinLoginPrevio", nuevaSuscripcionCallback, null, param);
                IsBusy = true;
            }
            catch (Exception e)
            {
                InformException = e;
            }
        }

        /// <summary>
        /// Subscription request sent to SuscribirmeSinLoginPrevio, routed to the shared callback.
        /// </summary>
        public void suscribirmeSinLoginPrevio()
        {
            try
            {
                string username = EncrypterSilverlight.EncryptString(Usuario, string.Empty);
                string password = EncrypterSilverlight.EncryptString(Password, string.Empty);

                object[] param = { username, password };

                BrickControlService.Begin("SuscribirmeSinLoginPrevio", nuevaSuscripcionCallback, null, param);
                IsBusy = true;
            }
            catch (Exception e)
            {
                InformException = e;
            }
        }

        /// <summary>
        /// Handles the reply of every subscription or trial request. Logged sets up the session and
        /// opens the main page directly, without the company lookup or saved credentials.
        /// Suscrption_NotExists only reports an internal error, and NoLogin_Unknown does nothing.
        /// </summary>
        void nuevaSuscripcionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate
            {
                try
                {
                    // Cleared before the reply is examined, so a fault still frees the view.
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        loginInfo = clientEventArgs.LoadResult<LoginInfo>();
                        switch (loginInfo.LoginResult)
                        {
                            // This result is ignored here: no message is shown and nothing is
                            // reported.
                            case LoginInfo.Result.NoLogin_Unknown:
                                break;

                            // Repeats the login callback's session setup with fewer UserInfo
                            // fields and without trimming Usuario or checking isNinjaAccess.
                            case LoginInfo.Result.Logged:
                                UserInfo.CreateInstance(loginInfo.RegIdEncrypted, Usuario);
                                UserInfo.Idioma = loginInfo.Idioma;
                                UserInfo.PaisUsuario = loginInfo.PaisUsuario;
                                UserInfo.CurrentUser = loginInfo.Usuario;
                                UserInfo.Pantallas = loginInfo.Pantallas;
                                UserInfo.ConexionUsuario = loginInfo.StringConexionEsquemaUsuario;
                                UserInfo.LicenciasContratadas = loginInfo.LicenciasContratadas;
                                UserInfo.Estilos = loginInfo.Estilos;
                                UserInfo.DiccionariosEstilos = loginInfo.Diccionarios;
                                UserInfo.AdminGoogleMail = loginInfo.AdminGoogleMail;
                                UserInfo.AdminGooglePass = loginInfo.AdminGooglePass;
                                UserInfo.TipoSuscripcion = loginInfo.TipoSuscripcion;
                                UserInfo.DiasPrueba = loginInfo.DiasPrueba;
                                UserInfo.SuscrFechaHasta = loginInfo.SuscrFechaHasta;

                                UserData.UserName = UserInfo.UserName;
                                UserData.DiccionariosEstilos = UserInfo.DiccionariosEstilos;
                                if (UserInfo.CurrentUser != null)
                                {
                                    UserData.AutoLoadGrid = UserInfo.CurrentUser.CargarDatosGrid;
                                    UserData.RegistrosGrid = UserInfo.CurrentUser.NumeroRegistrosGrid;
                                }

                                BrickControlService.UserConnectionString = UserInfo.ConexionUsuario;
                                BrickControlService.UserCode = UserInfo.CurrentUser.Codigo;

                                GenericService.UserConnectionString = UserInfo.ConexionUsuario;
                                GenericService.UserCode = UserInfo.CurrentUser.Codigo;

                                CheckTicketNumber.startInstance(loginInfo.IntervaloVerifTicket, loginInfo.IntervaloCierreSesion, loginInfo.Usuario.Codigo, loginInfo.Usuario.Ticket, loginInfo.Usuario.UltimoLogin, UiThread);

                                // Navigation happens here directly instead of going through
                                // getEmpresaSuscripta, so UserData.empresaSuscripta is not filled
                                // on this path.
                                MainPageManager.Instance.navigatePaginaPrincipal(IsAnimationsEnabled);
                                break;

                            // The user sees no message on this path; only the service is told
                            // about the missing record.
                            case LoginInfo.Result.Suscrption_NotExists:
                                //Aviso de posible error interno.
                                object[] param = { "ERROR BrickControl: No existe WebRegistro correspondiente", "Usuario: " + Usuario };
                                BrickControlService.Begin("NotificarErroresInternos", notificarErroresInternosCallback, null, param);
                                break;

                            // Every other result, including the Advise and expiry values, shows a
                            // fixed untranslated "Unknown Error.".
                            default:
                                if(OnLoginError != null)
                                    OnLoginError.Invoke("Unknown Error.", null);
                                break;
                        }
                    }
                    else
                        InformException = clientEventArgs.ReturnValue as Exception;
                }
                catch (Exception e) { InformException = e; }
            });
        }

        /// <summary>
        /// Ignores successful replies. On a fault it reads the FaultException from the reply and
        /// sets InformException on the calling thread, without going through UiThread.
        /// </summary>
        void notificarErroresInternosCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            if (clientEventArgs.ReturnValue is Exception)
            {
                FaultException ex = clientEventArgs.LoadResult<FaultException>();
                InformException = ex;
            }
        }
    }
}
