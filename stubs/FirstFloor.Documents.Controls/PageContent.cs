// Stand-in for First Floor's PageContent (outside code): one page of a fixed document (numbered from 1).
using System;
using System.Collections.Generic;

namespace FirstFloor.Documents
{
    public class PageContent
    {
        internal PageContent(FixedDocument document, int pageNumber, Uri partUri)
        {
            Document = document;
            PageNumber = pageNumber;
            PartUri = partUri;
        }

        public int PageNumber { get; private set; }

        internal FixedDocument Document { get; private set; }

        internal Uri PartUri { get; private set; }

        internal System.Windows.Documents.FixedPage LoadFixedPage()
        {
            return Document.Package.LoadPage(PartUri);
        }

        internal IList<string> Runs()
        {
            return Document.Package.PageRuns(PartUri);
        }

        internal string Text()
        {
            return Document.Package.PageText(PartUri);
        }
    }
}
