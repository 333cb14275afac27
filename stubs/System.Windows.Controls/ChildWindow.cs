// Stand-in for the Silverlight SDK's ChildWindow (outside code): its content is shown in a window over the one that is
// active, which stays disabled until it closes (the Silverlight modal overlay); setting DialogResult closes it.
using System.Collections.Generic;
using System.ComponentModel;

namespace System.Windows.Controls
{
    public class ChildWindow : ContentControl
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(object), typeof(ChildWindow), new PropertyMetadata(null, OnTitleChanged));

        public static readonly DependencyProperty HasCloseButtonProperty =
            DependencyProperty.Register("HasCloseButton", typeof(bool), typeof(ChildWindow), new PropertyMetadata(true));

        // The windows open now, the last one on top: a new child window is placed over it.
        private static readonly List<Window> openHosts = new List<Window>();

        private Window host;
        private Window owner;
        private bool closingFromCode;
        private bool? dialogResult;

        public object Title
        {
            get { return GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public bool HasCloseButton
        {
            get { return (bool)GetValue(HasCloseButtonProperty); }
            set { SetValue(HasCloseButtonProperty, value); }
        }

        public bool? DialogResult
        {
            get { return dialogResult; }
            set
            {
                dialogResult = value;
                if (host != null)
                {
                    Close();
                }
            }
        }

        public event EventHandler<CancelEventArgs> Closing;

        public event EventHandler Closed;

        public void Show()
        {
            if (host != null)
            {
                host.Activate();
                return;
            }

            owner = openHosts.Count > 0 ? openHosts[openHosts.Count - 1] : (Application.Current != null ? Application.Current.MainWindow : null);
            if (owner != null && !owner.IsVisible)
            {
                owner = null;
            }

            host = new Window
            {
                Title = TitleText(),
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                WindowStartupLocation = owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen,
                Owner = owner
            };
            host.Closing += Host_Closing;
            host.Closed += Host_Closed;
            host.Content = this;
            openHosts.Add(host);

            if (owner != null)
            {
                owner.IsEnabled = false;
            }
            host.Show();
        }

        public void Close()
        {
            if (host == null)
            {
                return;
            }
            closingFromCode = true;
            try
            {
                host.Close();
            }
            finally
            {
                closingFromCode = false;
            }
        }

        protected virtual void OnClosing(CancelEventArgs e)
        {
            EventHandler<CancelEventArgs> handler = Closing;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnClosed(EventArgs e)
        {
            EventHandler handler = Closed;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void Host_Closing(object sender, CancelEventArgs e)
        {
            // Without a close button only the window's own code may close it.
            if (!closingFromCode && !HasCloseButton)
            {
                e.Cancel = true;
                return;
            }
            if (!closingFromCode && dialogResult == null)
            {
                dialogResult = false;
            }
            OnClosing(e);
        }

        private void Host_Closed(object sender, EventArgs e)
        {
            Window closed = host;
            closed.Closing -= Host_Closing;
            closed.Closed -= Host_Closed;
            closed.Content = null;
            openHosts.Remove(closed);
            host = null;

            if (owner != null)
            {
                owner.IsEnabled = true;
                owner.Activate();
                owner = null;
            }
            OnClosed(EventArgs.Empty);
        }

        private string TitleText()
        {
            object title = Title;
            return title == null ? string.Empty : title.ToString();
        }

        private static void OnTitleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ChildWindow window = (ChildWindow)d;
            if (window.host != null)
            {
                window.host.Title = window.TitleText();
            }
        }
    }
}
