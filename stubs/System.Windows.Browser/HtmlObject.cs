// Stand-in for Silverlight's HtmlObject (outside code): the base of the hosting page's document and elements.
namespace System.Windows.Browser
{
    public class HtmlObject : ScriptObject
    {
    }
}
