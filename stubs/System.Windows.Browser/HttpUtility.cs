// Stand-in for Silverlight's System.Windows.Browser.HttpUtility (outside code): URL encoding of query values.
using System.Net;

namespace System.Windows.Browser
{
    public static class HttpUtility
    {
        public static string UrlEncode(string url)
        {
            return WebUtility.UrlEncode(url);
        }
    }
}
