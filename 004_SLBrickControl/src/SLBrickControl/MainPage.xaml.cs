/*
 * Startup page that downloads settings.xml, copies its values into shared static state and then
 * shows a login page. On Loaded it builds the settings URL beside the application package, or a
 * fixed localhost URL when the package path has a FUENTES segment. The completion handler parses
 * the XML, sets Settings and the service hosts, and registers an in-process server as channel
 * factory. It then queues UI setup on the dispatcher, which loads the login translations,
 * initialises the page manager with mainFrameDes and navigates according to the mode fixed in the
 * constructor.
 */
using System;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using System.Xml;

using Zalvovex.BrickControl.Silverlight.Auxiliares;
using Zalvovex.BrickControl.Silverlight;
using System.Threading;
using Utility;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.WCFClient;
using Zalvovex.BrickControl.Presentation.Util;


namespace SlBrickControl
{
    public partial class MainPage : UserControl
    {
        //Arrancar en modo Desarrollo o Hosting
        //By Silverlight
        //      Setting.xml
        //      Metodo UserControl_Loaded
        private Constantes.MODE_BC _modoBC;
        
        //By Web (Inicial en contexto Development)
        //       Setting.xml e InitParams
        //       MainPage.xaml.cs
        //      Metodo App.xaml.cs>Application_Startup (desarrollo en local)

        private const string DEVELOPMENT_ENVIROMENT_URL_BASE = "https://localhost/";
        private const string DEVELOPMENT_ENVIROMENT_FUENTES = "FUENTES";
        private const string DEVELOPMENT_ENVIROMENT_FOLDER = "/brickcontrol-silverlight/BrickControl-5/SlBrickControl.Web/ClientBin/";
        private const string DEVELOPMENT_ENVIROMENT_SETTINGS_FILE = "settings.xml";

        public MainPage()
        {
            InitializeComponent();

            //MODE_BC Modo
            _modoBC = Constantes.MODE_BC.MODE_HOSTING;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Load the settings from settings.xml

            // Create a WebClient and subscribe to the OpenReadCompleted event.
            WebClient client = new WebClient();
            client.OpenReadCompleted += new OpenReadCompletedEventHandler(client_OpenReadCompleted);
            string uri = new Uri(Path.Combine(AppContext.BaseDirectory, "SlBrickControl.xap")).AbsoluteUri;
            // The match is case-insensitive because the URI is upper-cased. It also guarantees
            // that getDevelopmentUri finds the segment it loops for, and that a segment follows
            // it.
            if ( uri.ToUpper().Contains("/" + DEVELOPMENT_ENVIROMENT_FUENTES + "/") )
            {
                // Read the settings file (as if it were local).
                Random random = new Random();
                // Random.Next gives 1000 to 9998, so each load requests a different address, e.g.
                // settings.xml?random=4821. Replacing the file name in the development URL appends
                // this query.
                String argumentos = DEVELOPMENT_ENVIROMENT_SETTINGS_FILE + "?random=" + (random.Next(1000, 9999)).ToString();
                uri = getDevelopmentUri(uri);
                client.OpenReadAsync(new Uri(uri.Replace(DEVELOPMENT_ENVIROMENT_SETTINGS_FILE, argumentos)));
            }
            else
            {
                // Read the settings file via HTTP.
                Random random = new Random();
                string suffix = "settings.xml?random=" + (random.Next(1000, 9999)).ToString();
                // Swaps the package name for the settings query, so
                // .../ClientBin/SlBrickControl.xap becomes .../ClientBin/settings.xml?random=NNNN.
                client.OpenReadAsync(new Uri(uri.Replace("SlBrickControl.xap", suffix)));
            }
        }

        private string getDevelopmentUri(string absoluteUri)
        {
           
            int count = 0;
            //Estrae el de la app
            var arrStr = absoluteUri.Split('/');
            while ( arrStr[count].ToUpper() != DEVELOPMENT_ENVIROMENT_FUENTES )
            {
                count += 1;
            }
            string suffixApp = arrStr[count+1];

            return DEVELOPMENT_ENVIROMENT_URL_BASE + suffixApp + DEVELOPMENT_ENVIROMENT_FOLDER + "settings.xml";
        }
        
        void client_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            // On a failed download only the error message is shown: no service access is
            // configured and no page is loaded.
            if ( e.Error == null )
            {
                // Load the file into an XmlReader and create an XElement element from it.
                XmlReader reader = XmlReader.Create(e.Result, new XmlReaderSettings());
                XElement element = XElement.Load(reader);

                // Assign settings to global properties in the Settings class.
                Settings.UploadServiceUrl = (string)element.Element("UploadServiceUrl").FirstAttribute.Value;
                // Like the line above, each required element is read through its first attribute,
                // so a missing element or attribute throws here. The boolean values below must
                // parse as true or false, in any case.
                Settings.BrickControlSvc = (string)element.Element("BrickControl-svc").FirstAttribute.Value;
                Settings.GenericSvc = (string)element.Element("Generic-svc").FirstAttribute.Value;
                Settings.isRemoteApp = Convert.ToBoolean((string)element.Element("isRemoteApp").FirstAttribute.Value);
                Settings.isExternalLoginEnabled = Convert.ToBoolean((string)element.Element("isExternalLoginEnabled").FirstAttribute.Value);
                // ClientVersionId is optional. A failure reading it is ignored, and
                // Settings.ClientVersionId keeps its earlier value, which is still copied to
                // UserData below.
                try
                {
                    Settings.ClientVersionId = (string)element.Element("ClientVersionId").FirstAttribute.Value;
                }
                catch ( Exception ) { }
               
                reader.Close();

                //Accesos a servicios
                ServiceAccess.HostingBrickControlSvc = Settings.BrickControlSvc;
                // These values overwrite any hosts Application_Startup took from init parameters,
                // because this handler runs after MainPage has been created.
                ServiceAccess.HostingGenericSvc = Settings.GenericSvc;
                //No hay servidor de BrickControl: responde el de la máquina (stand-in en proceso)
                BrickControlServer.Server servidor = new BrickControlServer.Server();
                // Both service-access classes get this server's CreateChannel as their channel
                // factory, and the same server handles uploads at the configured URL.
                ServiceAccess.SetChannelFactory(servidor.CreateChannel);
                servidor.ServeUploads(Settings.UploadServiceUrl);
                Zalvovex.EvleDor.WCFClient.ServiceAccess.SetChannelFactory(servidor.CreateChannel);
                UserData.clientVersion = Settings.ClientVersionId;

                // The UI setup is queued on the page's dispatcher, so it runs on the UI thread.
                this.Dispatcher.BeginInvoke(delegate()
                {
                    //Carga login Traducciones
                    Translator.LoadLoginDictionary(Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName,
                                                   "/SlBrickControl;component/Utils/Translation/Login.xml");
                    //Visor de paginas
                    MainPageManager.Instance.init(this.mainFrameDes);
                    //Indica el modo de BrickControl
                    ScreenManager.Instance.ModoBrickControl = this._modoBC;


                    //Carga pantalla Login Inicial segun modo BrickControl
                    switch ( _modoBC )
                    {
                        // _modoBC is assigned only in the constructor, to MODE_HOSTING, so with
                        // this code the hosting branch is the one taken.
                        case Constantes.MODE_BC.MODE_DESARROLLO:

                            setModeDesarrollo();

                            break;

                        case Constantes.MODE_BC.MODE_HOSTING:

                            setModeHosting();

                            break;
                    }

                });
            }
            else
            {
                MessageBox.Show(e.Error.Message);
            }
        }

        //Setear modo Desarrollo
        private void setModeDesarrollo()
        {
            this.mainFrameDes.Source = new Uri("/LoginAplicacion/UcLoginDesarrollo.xaml", UriKind.Relative);

        }

        //Setear modo Hosting
        private void setModeHosting()
        {
            // Calls init a second time with the same frame, after the call in the dispatcher
            // block, before navigating to the login page.
            MainPageManager.Instance.init(this.mainFrameDes);
           
            this.mainFrameDes.Source = new Uri("/LoginAplicacion/UcLogin.xaml", UriKind.Relative);
        }
    }
}
