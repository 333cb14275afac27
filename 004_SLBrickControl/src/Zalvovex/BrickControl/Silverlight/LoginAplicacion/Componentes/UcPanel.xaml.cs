using SLMitsuControls;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.Auxiliares;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Xml.Linq;
using Newtonsoft.Json;

namespace Zalvovex.BrickControl.Silverlight.LoginAplicacion.Componentes
{
    public partial class UcPanel : UserControl
    {
        public bool IsBusyPanel
        {
            get { return (bool)GetValue(IsBusyPanelProperty); }
            set { SetValue(IsBusyPanelProperty, value); }
        }

        public static readonly DependencyProperty IsBusyPanelProperty =
            DependencyProperty.Register("IsBusyPanel", typeof(bool), typeof(UcPanel), new PropertyMetadata(OnIsBusyPropertyChanged));

        private static void OnIsBusyPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as UcPanel).setModeBusyPanel((bool)e.NewValue);
        }

        #region SuccessSendMail

        public string SuccessSendMail
        {
            get { return (string)GetValue(SuccessSendMailProperty); }
            set { SetValue(SuccessSendMailProperty, value); }
        }

        public static readonly DependencyProperty SuccessSendMailProperty =
            DependencyProperty.Register("SuccessSendMail", typeof(string), typeof(UcPanel), new PropertyMetadata(OnSuccessSendMailPropertyPropertyChanged));

        private static void OnSuccessSendMailPropertyPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as UcPanel).setTextResultSendMail(Convert.ToInt32(e.NewValue));
        }
        #endregion

        // ============================================================================================
        #region Propiedades y variables

        bool autoLogin;
        private enum mode { login, sendMail }
        private mode _state;

        /// <summary>
        /// Indica si se ha producido un click en el botón sendMail,
        /// para saber si alguna otra acción sobre SuccessSendMail
        /// debe tener en cuenta o no el mensaje.
        /// </summary>
        private bool _isButtonSendMailClick;
        private bool _isClosingSession; // Si está cerrando o abriendo sesión con proveedores externos

        // Constantes que se utilizarán para poder obtener las cookies de sesión del usuario con proveedores de autenticación externos
        private const int InternetCookieHttponly = 0x2000;
        private const int INTERNET_OPTION_SUPPRESS_BEHAVIOR = 81;
        private const int INTERNET_SUPPRESS_COOKIE_PERSIST = 4;

        [DllImport("wininet.dll", EntryPoint = "InternetGetCookieEx", SetLastError = true)]
        public static extern bool InternetGetCookieEx(string url, string cookieName, StringBuilder cookieData, ref int size, int dwFlags, IntPtr lpReserved);

        [DllImport("wininet.dll", EntryPoint = "DeleteUrlCacheEntry", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool DeleteUrlCacheEntry(string lpszUrlName);

        [DllImport("wininet.dll", EntryPoint = "InternetSetOption", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool InternetSetOption(IntPtr hInternet, int dwOption, ref int flag, int dwBufferLength);

        public LoginViewModel ViewModel { get; set; }
        public UcPanel PanelEspejo { get; set; }

        public Button BotonEntrar
        {
            get { return (Button)FindName("BtnEntrar"); }
        }

        public Button BotonOlvido
        {
            get { return (Button)FindName("BtnOlvido"); }
        }

        public Button BotonReturn
        {
            get { return (Button)FindName("BtnReturn"); }
        }

        public Button BotonSendMail
        {
            get { return (Button)FindName("BtnSendMail"); }
        }

        public TextBox TextBoxMail
        {
            get { return this.tbox_mail; }
        }

        // Dirección para consultar la dirección IP del cliente
        private string ipGranterAddress = "http://api.ipify.org/?format=json";

        // NOTA: Estas variables se asignarán con los valores de los campos del diccionario ExternalProviderData del ViewModel
        //       Se han creado estas variables de manera static ya que si aguardábamos y leíamos las propiedades de la vista
        //       el rendimiento era malo y auqnue se cambiaba en el backend la dirección de autorización quedaba cacheada
        private static string microsoftAuthorizeUrl = string.Empty;     // Dirección de autorización con Microsoft externo
        private static string microsoftSignOutUrl = string.Empty;       // Dirección de cierre de sesión con Microsoft externo
        private static string microsoftClientId = string.Empty;         // Id de la client_id que se utiliza para autorizar Microsoft externo
        private static string microsoftScope = string.Empty;            // Scope solicitado por el que se recupera la información del access_token a utilizar
        private static string googleAuthorizeUrl = string.Empty;        // Dirección de autorización con Google
        private static string googleSignOutUrl = string.Empty;          // Dirección de cierre de sesión con Google
        private static string googletClientId = string.Empty;           // Id de la client_id que se utiliza para autorizar Google
        private static string googleScope = string.Empty;               // Scope solicitado por el que se recupera la información del access_token a utilizar
        private static string brickcontrolRedirectUrl = string.Empty;   // Dirección a la que se redireccionará tanto con Google como con Microosft tras aceptar/denegar la autorización
        private string _authorizationCode = string.Empty;               // Código de autorización (sea de Google o de Microsoft)
        private static string clientRequestId = string.Empty;           // Guid que se envía en la petición de cierre de sesión de Microsoft

        #endregion

        // ============================================================================================
        #region Constructor, contenido y otros

        public UcPanel()
        {
            this.InitializeComponent();

            this.LayoutRoot.Loaded += new RoutedEventHandler(LayoutRoot_Loaded);
            ((Storyboard)Resources["StLogoAparece"]).Completed += (s2, e2) =>
            {
                try { HtmlPage.Plugin.Focus(); }
                catch { }
                this.tbox_mail.Focus();
            };

            PanelEspejo = null;
            ViewModel = null;
            _isButtonSendMailClick = false;
            this.autoLogin = false;
            _state = mode.login;
            // Comportamiento para aplicaciones remotas
            // No permitir el cierre de sesión
            if (Settings.isRemoteApp)
            {
                this.checkBoxSession.IsChecked = false;
                this.checkBoxSession.Visibility = Visibility.Collapsed;
            }

            // Siempre se recupera la dirección IP del usuario, utilizada en recordatorio de contraseña
            if(string.IsNullOrEmpty(UserData.clientIPAddress))
                getClientIP();
        }

        private void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.textBlockEmail.Text = Utility.Translator.Translate("E-Mail");
                this.textBlockPassword.Text = Utility.Translator.Translate("Password");
                this.checkBoxSession.Content = Utility.Translator.Translate("No cerrar sesión");
                this.hyperLinkForgotPassword.Content = Utility.Translator.Translate("¿Olvidó su contraseña?");
                this.BtnEntrar.Content = Utility.Translator.Translate("Entrar");
                this.BtnOlvido.Content = Utility.Translator.Translate("Olvidé mi contraseña");
                this.pbox_Pass.FontFamily = new System.Windows.Media.FontFamily("Arial");

                if (!this.autoLogin)
                    ((Storyboard)Resources["StLogoAparece"]).Begin();

                this.KeyUp += new KeyEventHandler(UcPanel_KeyUp);

                if (this.PanelEspejo != null)
                {
                    this.BotonEntrar.MouseEnter += new MouseEventHandler(BotonEntrar_MouseEnter);
                    this.BotonOlvido.MouseEnter += new MouseEventHandler(BotonOlvido_MouseEnter);
                    this.BotonReturn.MouseEnter += new MouseEventHandler(BotonReturn_MouseEnter);
                    this.BotonSendMail.MouseEnter += new MouseEventHandler(BotonGreen_MouseEnter);
                    this.MouseEnter += new MouseEventHandler(UcPanel_MouseEnter);
                }


            }
            catch (Exception ex)
            {
                ViewModel.MsgException = ex.Message;
            }
        }

        private void UcPanel_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter && this.PanelEspejo != null)
            {
                if (_state == mode.login)
                {
                    this.enterMethod();
                }
                else
                {
                    this.sendMailMethod();
                }
            }
        }

        private void MouseEnterGrid(object sender, MouseEventArgs e)
        {
            ejecutarAnimacionVibrar();
            if (this.PanelEspejo != null)
            {
                this.PanelEspejo.ejecutarAnimacionVibrar();
            }
        }

        public void enterMethod()
        {
            if (this.login())
            {
                this.ViewModel.IsExternalUser = false;
                this.ViewModel.loginType = "BRICKCONTROL";
                ejecutarAnimacionEntrar();
                if (this.PanelEspejo != null)
                {
                    this.PanelEspejo.ejecutarAnimacionEntrar();
                }
            }
        }

        public void sendMailMethod()
        {
            ejecutarAnimacionPasswordOlvidada();
            if (this.PanelEspejo != null)
            {
                this.PanelEspejo.ejecutarAnimacionPasswordOlvidada();
            }
        }

        #endregion

        // ============================================================================================
        #region Eventos y métodos botones entrar, olvido, send, return


        private void EnterClick(object sender, RoutedEventArgs e)
        {
            enterMethod();
        }

        private void OlvidoClick(object sender, RoutedEventArgs e)
        {
            this._state = mode.sendMail;
            BotonOlvido.ReleaseMouseCapture();
            BotonSendMail.Focus();
            sendMailMethod();
        }

        private void ReturnClick(object sender, RoutedEventArgs e)
        {
            this._state = mode.login;
            ejecutarAnimacionReturn();
            if (this.PanelEspejo != null)
            {
                this.PanelEspejo.ejecutarAnimacionReturn();
            }
            BotonReturn.ReleaseMouseCapture();
            BotonEntrar.Focus();
        }

        private void SendMailClick(object sender, RoutedEventArgs e)
        {
            try
            {
                setModeBusyPanel(true);
                if (this.PanelEspejo != null)
                    this.PanelEspejo.setModeBusyPanel(true);
                _isButtonSendMailClick = true;
                this.ViewModel.sendLoginPassword();
            }
            catch (Exception ex)
            {
                ViewModel.MsgException = ex.Message;
            }
        }

        private void hyperLinkForgotPassword_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ChildWinForgotPassword winChildWinForgotPassword = new ChildWinForgotPassword();
                winChildWinForgotPassword.Show();
            }
            catch (Exception ex)
            {
                ViewModel.MsgException = ex.Message;
            }
        }

        /// <summary>
        /// Ejecuta animación panel.
        /// </summary>
        public void ejecutarAnimacionVibrar()
        {
            ((Storyboard)Resources["StPanelShake"]).Begin();
        }

        /// <summary>
        /// Ejecuta animación de entrar.
        /// </summary>
        private void ejecutarAnimacionEntrar()
        {
            ((Storyboard)Resources["ST_Entrar"]).Begin();
        }

        /// <summary>
        /// Ejecuta animación cuando se ha olvidado la contraseña.
        /// </summary>
        private void ejecutarAnimacionPasswordOlvidada()
        {
            ((Storyboard)Resources["ST_PasswordOlvidada"]).Begin();
        }

        /// <summary>
        /// Ejecuta la animacion de Return, volver de la pantalla de olvidar password.
        /// </summary>
        private void ejecutarAnimacionReturn()
        {
            ((Storyboard)Resources["ST_Return"]).Begin();
        }

        /// <summary>
        /// Ejecuta la animacion de SendMail.
        /// </summary>
        private void ejecutarAnimacionSendMail()
        {
            ((Storyboard)Resources["ST_SendMail"]).Begin();
        }

        /// <summary>
        /// Ejecuta animaciones despues de EjecutarAnimacionEntrar.
        /// </summary>
        public void ejecutarFinAnimacionEntrar()
        {
            if (this.PanelEspejo != null)
            {
                this.PanelEspejo.ejecutarFinAnimacionEntrar();
            }
            ((Storyboard)Resources["ST_Entrar"]).Stop();
            ((Storyboard)Resources["StLogoAparece"]).Begin();
        }

        /// <summary>
        /// Intenta loguarse, validando los campos
        /// </summary>
        /// <returns></returns>
        public bool login()
        {
            bool ret = false;
            try
            {
                checkBindings();

                if (this.ViewModel != null && this.ViewModel.Errors.Count == 0)
                {
                    this.ViewModel.IsAnimationsEnabled = true;
                    this.ViewModel.login();
                    ret = true;
                }
            }
            catch (ArgumentException ex) // WPF: el PasswordBox no se enlaza, "Password inválido" llega aquí y no como error de validación
            {
                ViewModel.MsgException = ex.Message;
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Oculta el panel del login, mostrando el Saludo
        /// </summary>
        public void hideLogin(bool flag = true)
        {
            try
            {
                this.autoLogin = flag;

                this.GridTextBoxs.Visibility = ((flag == true) ? Visibility.Collapsed : Visibility.Visible);
                this.GridBotones.Visibility = ((flag == true) ? Visibility.Collapsed : Visibility.Visible);
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }


        /// <summary>
        /// Hace un update source en los textBox y passwordBox.
        /// </summary>
        private void checkBindings()
        {
            this.tbox_mail.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty).UpdateSource();
            this.ViewModel.Password = this.pbox_Pass.Password; // WPF: la contraseña del PasswordBox no se enlaza
            this.checkBoxSession.GetBindingExpression(System.Windows.Controls.CheckBox.IsCheckedProperty).UpdateSource();
        }

        #endregion

        // ============================================================================================
        #region Eventos

        private void CheckValidationErrors(object sender, ValidationErrorEventArgs e)
        {
            try
            {
                if (ViewModel == null)
                    return;

                switch (e.Action)
                {
                    case ValidationErrorEventAction.Added:
                        ViewModel.Errors.Add(e.Error);
                        break;
                    case ValidationErrorEventAction.Removed:
                        ViewModel.Errors.Remove(e.Error);
                        break;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.StackTrace);
            }
        }

        #endregion

        // ============================================================================================
        #region Activar mensaje de SendMail

        /// <summary>
        /// Desactiva el panel
        /// </summary>
        /// <param name="activate"></param>
        private void setModeBusyPanel(bool activate)
        {
            if (activate)
            {
                ejecutarAnimacionEntrar();
            }
            else
            {
                ejecutarFinAnimacionEntrar();
            }
        }

        /// <summary>
        /// Intenta cambiar el texto del resultado de envío de email
        /// </summary>
        /// <param name="exito"></param>
        private void setTextResultSendMail(int exito)
        {
            //-1 -> no se ha mandado
            //0 -> no se ha encontrado el email
            //1 -> se ha mandado

            string textResult = string.Empty;

            if (this.textBlock1 == null) return;

            if (exito == 1) //1 -> se ha mandado
            {
                textResult = "Email has been sent successfully.";
            }
            else if (exito == 0) //0 -> no se ha encontrado el email
            {
                textResult = "E-Mail doesn't exist in BrickControl.";
            }
            else if (exito == -1) //-1 -> no se ha mandado
            {
                textResult = "E-Mail hasn't been sent successfully, please try again.";
            }
            else
            {
                return;
            }

            this.textBlock1.Text = textResult;

            if (this._isButtonSendMailClick)
            {
                setModeBusyPanel(false);
                if (this.PanelEspejo != null)
                    this.PanelEspejo.setModeBusyPanel(false);

                ejecutarAnimacionSendMail();
                if (this.PanelEspejo != null)
                {
                    this.PanelEspejo.ejecutarAnimacionSendMail();
                }
                _isButtonSendMailClick = false;
            }
        }
        #endregion

        // ============================================================================================
        #region Eventos mouse entrar y salir

        private void BotonOlvido_MouseEnter(object sender, MouseEventArgs e)
        {
            ((Storyboard)PanelEspejo.Resources["ST_TemblarBtnOlvido"]).Begin();
        }

        private void BotonEntrar_MouseEnter(object sender, MouseEventArgs e)
        {
            ((Storyboard)PanelEspejo.Resources["ST_TemblarBtnEntrar"]).Begin();
        }

        private void BotonGreen_MouseEnter(object sender, MouseEventArgs e)
        {

            ((Storyboard)PanelEspejo.Resources["ST_TemblarBtnGreen"]).Begin();
        }

        private void BotonReturn_MouseEnter(object sender, MouseEventArgs e)
        {
            ((Storyboard)PanelEspejo.Resources["ST_TemblarBtnReturn"]).Begin();
        }

        private void UcPanel_MouseEnter(object sender, MouseEventArgs e)
        {

            PanelEspejo.ejecutarAnimacionVibrar();
        }

        #endregion

        // ============================================================================================

        #region Login y signout con proveedores externos

        /// <summary>
        /// Botón para logarse con Google
        /// </summary>
        private void BtnGoogle_Click(object sender, RoutedEventArgs e)
        {
            _isClosingSession = false;
            // Cargamos las variables que contienen los datos del proveedor Google
            this.ViewModel.ExternalProviderData.TryGetValue("GoogleAuthorizeUrl", out googleAuthorizeUrl);
            this.ViewModel.ExternalProviderData.TryGetValue("GoogleClientId", out googletClientId);
            this.ViewModel.ExternalProviderData.TryGetValue("RedirectUrl", out brickcontrolRedirectUrl);
            this.ViewModel.ExternalProviderData.TryGetValue("GoogleScope", out googleScope);
            this.ViewModel.ExternalProviderData.TryGetValue("GoogleSignOutUrl", out googleSignOutUrl);
            // WebBrowser para realizar el login de Google, previa autorización por parte del usuario (por eso está oculto)
            this.wb.LoadCompleted -= new System.Windows.Navigation.LoadCompletedEventHandler(wb_LoadCompleted);
            this.wb.LoadCompleted += new System.Windows.Navigation.LoadCompletedEventHandler(wb_LoadCompleted);

            // Realizamos la llamada a "accounts.google" de manera que permitamos elegir la cuenta y a continuación se obtenga el access_token
            Uri uri = new Uri(googleAuthorizeUrl + "client_id=" + googletClientId + "&response_type=code" + "&redirect_uri=" + brickcontrolRedirectUrl
             + "&access_type=online" + "&response_mode=query" + "&suppress_webview_warning=true" + "&scope=" + googleScope);

            // Comprobamos que estamos en la versión App, si no, no se carga la ventana con el webBrowser que contiene la ventana para autorizar y recuperar el access_token
            if (Application.Current.IsRunningOutOfBrowser)
            {
                this.ViewModel.loginType = "GOOGLE";
                this.wb.Navigate(uri);
            }
        }

        /// <summary>
        /// En caso de login en BrickControl recupera la dirección IP del usuario.
        /// </summary>
        private void getClientIP()
        {
            WebClient wc = new WebClient();
            wc.DownloadStringCompleted += new DownloadStringCompletedEventHandler(Request_DownloadStringCompleted);
            wc.DownloadStringAsync(new Uri(this.ipGranterAddress, UriKind.Absolute));
        }

        /// <summary>
        /// Resultado del download de la dirección IP
        /// </summary>
        private void Request_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            try
            {
                ClientIp objIpClient = JsonConvert.DeserializeObject<ClientIp>(e.Result);
                if (objIpClient != null)
                    UserData.clientIPAddress = objIpClient.ip;
            }
            catch (Exception)
            {
                // Dado el caso en que no se haya podido obtener la dirección IP no se deberá de bloquear el login del usuario,
                // en este caso pasaremos la IP como nula
            }
        }

        /// <summary>
        /// Cierre de sesión con Google
        /// </summary>
        public void signOutGoogle()
        {
            _isClosingSession = true;
            // Comprobamos que estamos en la versión App, si no no entrará el evento de cierre de sesión para asegurarnos de que no hubiera
            // algún problema entrar en este evento sin realizar login previo
            if (Application.Current.IsRunningOutOfBrowser)
            {
                wb.LoadCompleted -= new System.Windows.Navigation.LoadCompletedEventHandler(wb_LoadCompleted);
                wb.LoadCompleted += new System.Windows.Navigation.LoadCompletedEventHandler(wb_LoadCompleted);
                // Realizamos la petición de cierre de sesión y en caso de devolver un código correcto las cookies se habrán eliminado también
                Uri uri = new Uri(googleSignOutUrl + brickcontrolRedirectUrl);
                this.wb.Navigate(uri);
            }
        }

        /// <summary>
        /// Botón para logarse con Microsoft
        /// </summary>
        private void BtnMicrosoft_Click(object sender, RoutedEventArgs e)
        {
            _isClosingSession = false;
            clientRequestId = Guid.NewGuid().ToString();

            try
            {
                // Siempre realizamos una comprobación de que en caso de que se haya cargado el proveedor de autenticación le informemos al usuario
                // y no dejemos que realice la secuencia de login
                if (this.ViewModel.ExternalProviderData != null && this.ViewModel.ExternalProviderData.Count > 0)
                {
                    // Cargamos las variables que contienen los datos del proveedor Microsoft
                    this.ViewModel.ExternalProviderData.TryGetValue("MicrosoftAuthorizeUrl", out microsoftAuthorizeUrl);
                    this.ViewModel.ExternalProviderData.TryGetValue("MicrosoftClientId", out microsoftClientId);
                    this.ViewModel.ExternalProviderData.TryGetValue("RedirectUrl", out brickcontrolRedirectUrl);
                    this.ViewModel.ExternalProviderData.TryGetValue("MicrosoftScope", out microsoftScope);
                    this.ViewModel.ExternalProviderData.TryGetValue("MicrosoftSignOutUrl", out microsoftSignOutUrl);

                    // WebBrowser para realizar el login de Microsoft, previa autorización por parte del usuario (por eso está oculto)
                    this.wb.LoadCompleted -= new System.Windows.Navigation.LoadCompletedEventHandler(wb_LoadCompleted);
                    this.wb.LoadCompleted += new System.Windows.Navigation.LoadCompletedEventHandler(wb_LoadCompleted);

                    // Realizamos la llamada a "accounts.microsoft" de manera que permitamos elegir la cuenta y a continuación se obtenga el access_token
                    Uri uri = new Uri(microsoftAuthorizeUrl + "client_id=" + microsoftClientId + "&response_type=code" + "&redirect_uri=" + brickcontrolRedirectUrl
                     + "&response_mode=query" + "&scope=" + microsoftScope + "&client-request-id=" + clientRequestId);

                    // Comprobamos que estamos en la versión App, si no, no se carga la ventana con el webBrowser que contiene la ventana para autorizar y recuperar el access_token
                    if (Application.Current.IsRunningOutOfBrowser)
                    {
                        this.ViewModel.loginType = "MICROSOFT";
                        this.wb.Navigate(uri);
                    }
                }
                else
                    throw new Exception(Utility.Translator.Translate("Parámetros de proveedores de autenticación externos no encontrados"));
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /// <summary>
        /// Cierre de sesión con Microsoft
        /// </summary>
        public void signOutMicrosoft()
        {
            _isClosingSession = true;
            // Comprobamos que estamos en la versión App, si no no entrará el evento de cierre de sesión para asegurarnos de que no hubiera
            // algún problema entrar en este evento sin realizar login previo
            if (Application.Current.IsRunningOutOfBrowser)
            {
                this.wb.LoadCompleted -= new System.Windows.Navigation.LoadCompletedEventHandler(wb_LoadCompleted);
                this.wb.LoadCompleted += new System.Windows.Navigation.LoadCompletedEventHandler(wb_LoadCompleted);
                // Realizamos la petición de cierre de sesión y en caso de devolver un código correcto las cookies se habrán eliminado también
                Uri uri = new Uri(microsoftSignOutUrl + "post_logout_redirect_uri=" + brickcontrolRedirectUrl + "&client-request-id=" + clientRequestId);
                this.wb.Navigate(uri);
            }
        }

        /// <summary>
        /// Desarrollo del objeto webBrowser (Google/Microsoft)
        /// </summary>
        private void wb_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            // El web browser está oculto visualmente y ocupa toda la pantalla, cuando se carga y en caso de que se produzca algún error
            // para que el usuario pueda interactuar con la pantalla principal deberemos de mostrarla de nuevo 
            this.wb.Visibility = Visibility.Visible;
            Dictionary<string, string> param = null;

            try
            {

                // Sacamos los parámetros que nos devuelve la dirección a la cuál nos redirige el webBrowser en el caso de que todo haya sucedido correctamente
                // el código de autorización que obtendremos al finalizar el proceso se almacenará en la variable authorizationCode
                // En caso de que no haya cargado la url que se pasa de manera de parámetro en "RedirectUrl"
                if (!string.IsNullOrEmpty(e.Uri.Query))
                {
                    char[] delimiter = { '&', '?' };
                    param = GetParameters(e.Uri.Query, delimiter);
                }

                // Se procede a analizar la respuesta del objeto webBrowser que contiene la autorización del usuario, pero como se muestra la ventana de nuestra
                // aplicación abriendo otra ventana en el explorador por defecto para realizar la autorización deberemos de validar que se ha cargado la url de retorno "RedirectUrl"
                if (e.Uri.Host.Equals(new Uri(brickcontrolRedirectUrl).Host))
                {
                    // Si la respuesta está vacía es debido a que se ha producido un error en la petición de autorización
                    // o en el cierre de sesión, y mostraremos la descripción del error devuelto para que el usuario tuviera constancia
                    if (param != null && param.ContainsKey("code"))
                    {
                        _authorizationCode = param["code"];
                        // En el caso de que no tenga el valor nulo y el cierre de sesión os OK procedemos a nutrir los campos 
                        if (!string.IsNullOrEmpty(_authorizationCode))
                        {
                            if (this.ViewModel.loginType == "GOOGLE")
                            {
                                enterGoogle();
                            }
                            else
                            {
                                enterMicrosoft();
                            }
                        }
                    }
                    else if (param != null && param.ContainsKey("error_description"))
                    {
                        throw new Exception(param["error_description"]);
                    }

                    // Sólo entrará en el caso de cerrar el proceso de autenticación externo
                    if (this._isClosingSession)
                    {
                        SuppressCookiePersistence();
                    }

                    this.wb.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                // Si ha ocurrido un problema al cargar la URL de autenticación lo investigamos y lanzamos el mensaje,
                this.wb.Visibility = Visibility.Collapsed;
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /// <summary>
        /// Se encarga de preparar el CookieContainer que obtenemos de la petición de login si ha sido correcta
        /// </summary>
        public static CookieContainer GetUriCookieContainer(Uri uri)
        {
            CookieContainer cookies = null;
            int datasize = 1024 * 128;
            StringBuilder cookieData = new StringBuilder(datasize);
            if (!InternetGetCookieEx(uri.ToString(), null, cookieData, ref datasize, InternetCookieHttponly, IntPtr.Zero))
            {
                if (datasize < 0)
                    return null;

                // Allocate stringbuilder large enough to hold the cookie
                cookieData = new StringBuilder(datasize);
                if (!InternetGetCookieEx(uri.ToString(), null, cookieData, ref datasize, InternetCookieHttponly, IntPtr.Zero))
                    return null;
            }
            if (cookieData.Length > 0)
            {
                cookies = new CookieContainer();
                cookies.SetCookies(uri, cookieData.ToString().Replace(';', ','));
            }
            return cookies;
        }

        /// <summary>
        /// Método para invalidar las cookies de la sesión, utilizado en cierre de sesión
        /// </summary>
        private static void SuppressCookiePersistence()
        {
            int suppressBehavior = INTERNET_SUPPRESS_COOKIE_PERSIST;
            InternetSetOption(IntPtr.Zero, INTERNET_OPTION_SUPPRESS_BEHAVIOR, ref suppressBehavior, sizeof(int));
            InternetSetOption(IntPtr.Zero, 42, ref suppressBehavior, sizeof(int));
            DeleteUrlCacheEntry("https://login.microsoftonline.com");
        }

        /// <summary>
        /// Tratamiento para controlar login por Microsoft
        /// </summary>
        public void enterMicrosoft()
        {
            if (loginMicrosoft())
            {
                this.ejecutarAnimacionEntrar();
                if (this.PanelEspejo != null)
                {
                    this.PanelEspejo.ejecutarAnimacionEntrar();
                }
            }
        }

        /// <summary>
        /// Intenta loguarse, validando los campos Microsoft
        /// </summary>
        /// <returns></returns>
        public bool loginMicrosoft()
        {
            bool ret = false;
            try
            {
                if (!string.IsNullOrEmpty(this._authorizationCode))
                {
                    this.ViewModel.IsExternalUser = true;
                    this.ViewModel.loginType = "MICROSOFT";
                    this.ViewModel.IsAnimationsEnabled = true;
                    this.ViewModel.loginByMicrosoft(this._authorizationCode);
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Tratamiento para controlar login por Google
        /// </summary>
        public void enterGoogle()
        {
            if (loginGoogle())
            {
                this.ejecutarAnimacionEntrar();
                if (this.PanelEspejo != null)
                {
                    this.PanelEspejo.ejecutarAnimacionEntrar();
                }
            }
        }

        /// <summary>
        /// Intenta loguarse, validando los campos Google
        /// </summary>
        /// <returns></returns>
        public bool loginGoogle()
        {
            bool ret = false;
            try
            {
                if (!string.IsNullOrEmpty(this._authorizationCode))
                {
                    this.ViewModel.IsExternalUser = true;
                    this.ViewModel.loginType = "GOOGLE";
                    this.ViewModel.IsAnimationsEnabled = true;
                    this.ViewModel.loginByGoogle(this._authorizationCode);
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Utilizado para analizar el contenido del WebBrowser en el evento LoadCompleted
        /// </summary>
        /// <param name="queryString"></param>
        /// <param name="delimeters"></param>
        /// <returns></returns>
        private Dictionary<string, string> GetParameters(string queryString, char[] delimeters)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            string[] nameValuePairs = queryString.Split(delimeters, StringSplitOptions.RemoveEmptyEntries);
            foreach (string nameValuePair in nameValuePairs)
            {
                string[] nameValue = nameValuePair.Split('=');
                parameters.Add(nameValue[0], nameValue[1]);
            }
            return parameters;
        }
        #endregion
    }
}
