// Stand-in for Silverlight's HtmlPage (outside code): the page that hosted the program. The desktop program keeps one
// in memory (document, cookies), navigation and pop-ups open the system browser, and the plug-in is the program's window.
namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        private static readonly HtmlWindow window = new HtmlWindow();
        private static readonly HtmlDocument document = new HtmlDocument();
        private static readonly HtmlElement plugin = new HtmlElement("object");

        public static HtmlWindow Window
        {
            get { return window; }
        }

        public static HtmlDocument Document
        {
            get { return document; }
        }

        public static HtmlElement Plugin
        {
            get { return plugin; }
        }

        public static HtmlWindow PopupWindow(Uri navigateToUri, string target, HtmlPopupWindowOptions options)
        {
            window.Navigate(navigateToUri, target);
            return window;
        }
    }
}
