// Stand-in for Silverlight's HtmlElement (outside code): an element of the page the program builds in memory (tag,
// attributes, children); invoking "submit" on a form posts its fields from the system browser.
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;

namespace System.Windows.Browser
{
    public class HtmlElement : HtmlObject
    {
        private readonly List<KeyValuePair<string, string>> attributes = new List<KeyValuePair<string, string>>();
        private readonly List<HtmlElement> children = new List<HtmlElement>();

        internal HtmlElement(string tagName)
        {
            TagName = tagName;
        }

        public string TagName { get; private set; }

        public void SetAttribute(string name, string value)
        {
            attributes.RemoveAll(a => string.Equals(a.Key, name, StringComparison.OrdinalIgnoreCase));
            attributes.Add(new KeyValuePair<string, string>(name, value));
        }

        public string GetAttribute(string name)
        {
            foreach (KeyValuePair<string, string> attribute in attributes)
            {
                if (string.Equals(attribute.Key, name, StringComparison.OrdinalIgnoreCase))
                {
                    return attribute.Value;
                }
            }
            return null;
        }

        public void AppendChild(HtmlElement element)
        {
            children.Add(element);
        }

        // The program's window takes the focus (the plug-in is the program itself).
        public void Focus()
        {
            if (Application.Current != null && Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.Activate();
            }
        }

        public override object Invoke(string name, params object[] args)
        {
            if (string.Equals(name, "submit", StringComparison.OrdinalIgnoreCase) && string.Equals(TagName, "form", StringComparison.OrdinalIgnoreCase))
            {
                Submit();
                return null;
            }
            return base.Invoke(name, args);
        }

        // Writes the form to a page that posts itself at once, and opens that page in the system browser.
        internal void Submit()
        {
            string action = GetAttribute("action");
            if (string.IsNullOrEmpty(action))
            {
                throw new InvalidOperationException("The form has no action to post to.");
            }

            StringBuilder page = new StringBuilder();
            page.Append("<!DOCTYPE html><html><head><meta charset=\"utf-8\"></head><body onload=\"document.forms[0].submit()\">");
            AppendHtml(page);
            page.Append("</body></html>");

            string file = Path.Combine(Path.GetTempPath(), "form-" + Guid.NewGuid().ToString("N") + ".html");
            File.WriteAllText(file, page.ToString(), Encoding.UTF8);
            HtmlWindow.OpenInBrowser(new Uri(file).AbsoluteUri);
        }

        private void AppendHtml(StringBuilder page)
        {
            page.Append('<').Append(TagName);
            foreach (KeyValuePair<string, string> attribute in attributes)
            {
                page.Append(' ').Append(attribute.Key).Append("=\"").Append(WebUtility.HtmlEncode(attribute.Value ?? string.Empty)).Append('"');
            }
            page.Append('>');
            foreach (HtmlElement child in children)
            {
                child.AppendHtml(page);
            }
            if (!string.Equals(TagName, "input", StringComparison.OrdinalIgnoreCase))
            {
                page.Append("</").Append(TagName).Append('>');
            }
        }

        internal HtmlElement FirstForm()
        {
            if (string.Equals(TagName, "form", StringComparison.OrdinalIgnoreCase))
            {
                return this;
            }
            foreach (HtmlElement child in children)
            {
                HtmlElement form = child.FirstForm();
                if (form != null)
                {
                    return form;
                }
            }
            return null;
        }
    }
}
