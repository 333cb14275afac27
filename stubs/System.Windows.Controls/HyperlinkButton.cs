// Stand-in for Silverlight's HyperlinkButton (outside code; WPF has only the Hyperlink text element): a button that
// looks like a link and, when clicked, opens NavigateUri in the system browser (a relative address is taken from the
// program's folder); TargetName is the browser window the page asked for.
using System.Diagnostics;
using System.IO;
using System.Windows.Controls.Primitives;

namespace System.Windows.Controls
{
    public class HyperlinkButton : ButtonBase
    {
        public static readonly DependencyProperty NavigateUriProperty =
            DependencyProperty.Register("NavigateUri", typeof(Uri), typeof(HyperlinkButton), new PropertyMetadata(null));

        public static readonly DependencyProperty TargetNameProperty =
            DependencyProperty.Register("TargetName", typeof(string), typeof(HyperlinkButton), new PropertyMetadata(null));

        static HyperlinkButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(HyperlinkButton), new FrameworkPropertyMetadata(typeof(HyperlinkButton)));
        }

        public Uri NavigateUri
        {
            get { return (Uri)GetValue(NavigateUriProperty); }
            set { SetValue(NavigateUriProperty, value); }
        }

        public string TargetName
        {
            get { return (string)GetValue(TargetNameProperty); }
            set { SetValue(TargetNameProperty, value); }
        }

        protected override void OnClick()
        {
            base.OnClick();
            Uri uri = NavigateUri;
            if (uri == null)
            {
                return;
            }
            if (!uri.IsAbsoluteUri)
            {
                string folder = AppContext.BaseDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()) ? AppContext.BaseDirectory : AppContext.BaseDirectory + Path.DirectorySeparatorChar;
                uri = new Uri(new Uri(folder), uri);
            }
            Process.Start(new ProcessStartInfo(uri.AbsoluteUri) { UseShellExecute = true });
        }
    }
}
