// Stand-in for First Floor's XpsClient (outside code): loads an XPS document from a package reader, and the pages of
// its documents. A load runs on the caller's dispatcher after the call returns, and reports through its Completed
// event (error, or cancelled by CancelAsync).
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using FirstFloor.Documents.IO;

namespace FirstFloor.Documents
{
    public class XpsClient
    {
        private readonly Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
        private readonly HashSet<object> pending = new HashSet<object>();

        public event EventHandler<LoadXpsDocumentCompletedEventArgs> LoadXpsDocumentCompleted;

        public event EventHandler<LoadFixedPageCompletedEventArgs> LoadFixedPageCompleted;

        public void LoadXpsDocumentAsync(IPackageReader reader, LoadXpsDocumentSettings settings)
        {
            LoadXpsDocumentAsync(reader, settings, null);
        }

        public void LoadXpsDocumentAsync(IPackageReader reader, LoadXpsDocumentSettings settings, object userState)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }
            object token = userState ?? reader;
            pending.Add(token);
            dispatcher.BeginInvoke(new Action(() =>
            {
                bool cancelled = !pending.Remove(token);
                XpsDocument document = null;
                Exception error = null;
                if (!cancelled)
                {
                    try
                    {
                        document = new XpsPackage(reader.OpenPackageStream()).ReadDocument();
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                }
                EventHandler<LoadXpsDocumentCompletedEventArgs> handler = LoadXpsDocumentCompleted;
                if (handler != null)
                {
                    handler(this, new LoadXpsDocumentCompletedEventArgs(document, error, cancelled, userState));
                }
            }));
        }

        public void LoadFixedPageAsync(PageContent pageContent, LoadFixedPageSettings settings, object userState)
        {
            if (pageContent == null)
            {
                throw new ArgumentNullException("pageContent");
            }
            pending.Add(pageContent);
            dispatcher.BeginInvoke(new Action(() =>
            {
                bool cancelled = !pending.Remove(pageContent);
                EventHandler<LoadFixedPageCompletedEventArgs> handler = LoadFixedPageCompleted;
                if (handler != null)
                {
                    handler(this, new LoadFixedPageCompletedEventArgs(pageContent, null, cancelled, userState));
                }
            }));
        }

        // Cancels every load that has not run yet.
        public void CancelAsync()
        {
            pending.Clear();
        }

        // Cancels the load of that page (or that user state) if it has not run yet.
        public void CancelAsync(object userState)
        {
            pending.Remove(userState);
        }
    }
}
