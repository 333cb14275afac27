// Stand-in for Silverlight's HtmlDocument (outside code): the page's body the program builds in memory, and its
// cookies, kept for the life of the program as a browser session keeps them.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace System.Windows.Browser
{
    public class HtmlDocument : HtmlObject
    {
        private readonly Dictionary<string, string> cookies = new Dictionary<string, string>();
        private readonly HtmlElement body = new HtmlElement("body");

        internal HtmlDocument()
        {
        }

        public HtmlElement Body
        {
            get { return body; }
        }

        // "name=value; name2=value2", as the page's document.cookie reads.
        public string Cookies
        {
            get
            {
                lock (cookies)
                {
                    return string.Join("; ", cookies.Select(c => c.Key + "=" + c.Value));
                }
            }
        }

        public HtmlElement CreateElement(string tagName)
        {
            return new HtmlElement(tagName);
        }

        // Posts the page's first form; a page without a form has nothing to post.
        public void Submit()
        {
            HtmlElement form = body.FirstForm();
            if (form != null)
            {
                form.Submit();
            }
        }

        // Writing "cookie" sets one cookie as document.cookie does: "name=value[;expires=date]"; a past date removes it.
        public override void SetProperty(string name, object value)
        {
            if (!string.Equals(name, "cookie", StringComparison.OrdinalIgnoreCase))
            {
                base.SetProperty(name, value);
                return;
            }

            string[] parts = Convert.ToString(value, CultureInfo.InvariantCulture).Split(';');
            int equals = parts[0].IndexOf('=');
            if (equals <= 0)
            {
                return;
            }
            string key = parts[0].Substring(0, equals).Trim();
            string cookieValue = parts[0].Substring(equals + 1).Trim();

            bool expired = false;
            foreach (string part in parts.Skip(1))
            {
                int partEquals = part.IndexOf('=');
                DateTime expires;
                if (partEquals > 0 && string.Equals(part.Substring(0, partEquals).Trim(), "expires", StringComparison.OrdinalIgnoreCase) &&
                    DateTime.TryParse(part.Substring(partEquals + 1).Trim(), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out expires))
                {
                    expired = expires < DateTime.UtcNow;
                }
            }

            lock (cookies)
            {
                if (expired)
                {
                    cookies.Remove(key);
                }
                else
                {
                    cookies[key] = cookieValue;
                }
            }
        }

        public override object GetProperty(string name)
        {
            return string.Equals(name, "cookie", StringComparison.OrdinalIgnoreCase) ? Cookies : base.GetProperty(name);
        }
    }
}
