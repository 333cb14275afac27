// Stand-in for First Floor's load results (outside code): what XpsClient's loads hand back.
using System;
using System.ComponentModel;
using System.Windows.Documents;

namespace FirstFloor.Documents
{
    public class LoadXpsDocumentCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly XpsDocument document;

        internal LoadXpsDocumentCompletedEventArgs(XpsDocument document, Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
            this.document = document;
        }

        public XpsDocument Document
        {
            get
            {
                RaiseExceptionIfNecessary();
                return document;
            }
        }
    }

    public class LoadFixedPageCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal LoadFixedPageCompletedEventArgs(PageContent pageContent, Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
            PageContent = pageContent;
        }

        public PageContent PageContent { get; private set; }

        // A new FixedPage showing the loaded page, each time it is asked for.
        public FixedPage LoadFixedPage(object settings)
        {
            RaiseExceptionIfNecessary();
            return PageContent.LoadFixedPage();
        }
    }
}
