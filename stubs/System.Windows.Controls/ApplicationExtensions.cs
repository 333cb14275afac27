// Stand-in for members of Silverlight's Application (outside code) that WPF's Application lacks: the desktop program
// always runs out of the browser, its root visual is the content of the main window, its start parameters are the
// name=value pairs of its command line, and it has no download site to look for updates at.
using System.Collections.Generic;

namespace System.Windows
{
    public static class ApplicationExtensions
    {
        extension(Application app)
        {
            /// <summary>
            /// Silverlight: whether the program runs out of the browser. The desktop program always does.
            /// </summary>
            public bool IsRunningOutOfBrowser => true;

            /// <summary>
            /// Silverlight: the program's root element; here the content of the main window (setting it opens the
            /// main window when there is none yet).
            /// </summary>
            public UIElement RootVisual
            {
                get { return app.MainWindow == null ? null : app.MainWindow.Content as UIElement; }
                set
                {
                    if (app.MainWindow == null)
                        app.MainWindow = new Window();
                    app.MainWindow.Content = value;
                    app.MainWindow.Show();
                }
            }

            /// <summary>
            /// Silverlight: raised when the check for a newer version of the program ends.
            /// </summary>
            public CheckAndDownloadUpdateCompletedEventHandler CheckAndDownloadUpdateCompleted
            {
                get { return updateCompleted; }
                set { updateCompleted = value; }
            }

            /// <summary>
            /// Silverlight: looks for a newer version at the site the program was downloaded from. The desktop program
            /// was installed, not downloaded: there is none, and the check ends at once.
            /// </summary>
            public void CheckAndDownloadUpdateAsync()
            {
                if (updateCompleted != null)
                    updateCompleted(app, new CheckAndDownloadUpdateCompletedEventArgs(false, null));
            }
        }

        private static CheckAndDownloadUpdateCompletedEventHandler updateCompleted;

        extension(StartupEventArgs e)
        {
            /// <summary>
            /// Silverlight: the start parameters the host page gave; here the name=value pairs of the command line.
            /// </summary>
            public IDictionary<string, string> InitParams
            {
                get
                {
                    Dictionary<string, string> parameters = new Dictionary<string, string>();
                    foreach (string arg in e.Args)
                    {
                        int equals = arg.IndexOf('=');
                        if (equals > 0)
                            parameters[arg.Substring(0, equals)] = arg.Substring(equals + 1);
                    }
                    return parameters;
                }
            }
        }
    }
}
