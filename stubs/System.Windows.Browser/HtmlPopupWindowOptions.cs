// Stand-in for Silverlight's HtmlPopupWindowOptions (outside code): the size and place of a pop-up window; the system
// browser chooses its own.
namespace System.Windows.Browser
{
    public class HtmlPopupWindowOptions
    {
    }
}
