// Stand-in for Silverlight's HtmlWindow (outside code): navigating opens the address in the system browser; the
// desktop program has no page script to evaluate, so Eval writes the script to the trace.
using System.Diagnostics;
using System.IO;

namespace System.Windows.Browser
{
    public class HtmlWindow : HtmlObject
    {
        internal HtmlWindow()
        {
        }

        public void Navigate(Uri navigateToUri)
        {
            Navigate(navigateToUri, "_self");
        }

        public void Navigate(Uri navigateToUri, string target)
        {
            if (navigateToUri == null)
            {
                throw new ArgumentNullException("navigateToUri");
            }
            OpenInBrowser(ToAbsolute(navigateToUri).AbsoluteUri);
        }

        public object Eval(string code)
        {
            Trace.WriteLine(code, "HtmlWindow.Eval");
            return null;
        }

        // A relative address is taken from the program's folder, where a web page would take it from its own address.
        internal static Uri ToAbsolute(Uri uri)
        {
            if (uri.IsAbsoluteUri)
            {
                return uri;
            }
            string baseFolder = AppContext.BaseDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()) ? AppContext.BaseDirectory : AppContext.BaseDirectory + Path.DirectorySeparatorChar;
            return new Uri(new Uri(baseFolder), uri);
        }

        internal static void OpenInBrowser(string address)
        {
            Process.Start(new ProcessStartInfo(address) { UseShellExecute = true });
        }
    }
}
