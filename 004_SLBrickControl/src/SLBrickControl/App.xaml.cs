/*
 * Application entry point for the client. The constructor wires the startup, exit and
 * unhandled-exception handlers and, when running out of browser, starts an asynchronous update
 * check. Startup copies service hosts and the client IP from the host page's init parameters into
 * shared static state, then makes MainPage the root visual. MainPage's own loading later
 * overwrites those service hosts from settings.xml. Exit flushes pending translations. Unhandled
 * exceptions are reported and, outside a debugger, swallowed with a message box.
 */
using System;
using System.Windows;
using Utility;
using Zalvovex.BrickControl.Presentation.Util;

using Zalvovex.BrickControl.WCFClient;

namespace SlBrickControl
{
    public partial class App : Application
    {
        public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.DispatcherUnhandledException += this.Application_UnhandledException;

            InitializeComponent();

            // The update check runs only out of browser, and the completion handler is subscribed
            // before the async call starts, so it is in place when the result arrives.
            if (Application.Current.IsRunningOutOfBrowser)
            {
                Application.Current.CheckAndDownloadUpdateCompleted += Current_CheckAndDownloadUpdateCompleted;
                Application.Current.CheckAndDownloadUpdateAsync();
            }
        }

        private void Current_CheckAndDownloadUpdateCompleted(object sender, CheckAndDownloadUpdateCompletedEventArgs e)
        {
            // When UpdateAvailable is set, the update has already been downloaded and the user
            // only needs to restart. The error branch runs only when no update was flagged.
            if ( e.UpdateAvailable )
            {
                MessageBox.Show(Translator.Translate("Se ha descargado una actualización de la app. Reinicia la app para ejecutar la versión actualizada."));
            }
            else if ( e.Error != null )
            {
                MessageBox.Show(e.Error.Message + "An application update is available, but an error has occurred.\n" +
                        "This can happen, for example, when the update requires\n" +
                        "a new version of Silverlight or requires elevated trust.\n" +
                        "To install the update, visit the application home page.");
            }
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Both service keys must be present to override either host, while ClientIPAddress is
            // read independently. The hosts set here are replaced in MainPage once settings.xml
            // has loaded.
            if ( e.InitParams.ContainsKey("BrickControl-svc") &&
                 e.InitParams.ContainsKey("Generic-svc") )
            {
                ServiceAccess.HostingBrickControlSvc = e.InitParams["BrickControl-svc"];
                ServiceAccess.HostingGenericSvc = e.InitParams["Generic-svc"];
            }

            if ( e.InitParams.ContainsKey("ClientIPAddress") )
            {
                UserData.clientIPAddress = e.InitParams["ClientIPAddress"];
            }

            this.RootVisual = new MainPage();
        }

        private void Application_Exit(object sender, EventArgs e)
        {
            Translator.GuardarTraduccionesPendientes();
        }

        private void Application_UnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            NotifyErrorsHelper.NotifyException(e.Exception);

            // With a debugger attached the exception stays unhandled. Otherwise it is marked
            // handled and shown with its stack trace.
            if ( !System.Diagnostics.Debugger.IsAttached )
            {
                // This will allow the application to continue running after raising the exception.
                e.Handled = true;
                // Making Message Box to show errors instead of next code
                MessageBox.Show("Error: " + e.Exception.Message + " - " + e.Exception.StackTrace);
            }
        }

        void ReportErrorToDOM(System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.Exception.Message + e.Exception.StackTrace;
                // Double quotes become single quotes and CRLF becomes a literal \n, so the text
                // stays inside the JavaScript string literal built below. Any failure while
                // building or evaluating the script is swallowed.
                errorMsg = errorMsg.Replace('"', '\'').Replace("\r\n", "\\n");

                if ( !Application.Current.IsRunningOutOfBrowser )
                {
                    System.Windows.Browser.HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
                }
            }
            catch ( Exception )
            {
            }
        }

    }
}
