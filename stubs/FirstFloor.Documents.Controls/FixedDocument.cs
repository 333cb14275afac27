// Stand-in for First Floor's FixedDocument (outside code): one document of an XPS package and its pages.
using System;
using System.Collections.Generic;

namespace FirstFloor.Documents
{
    public class FixedDocument
    {
        internal FixedDocument(XpsPackage package, IList<Uri> pageUris)
        {
            Package = package;
            List<PageContent> pages = new List<PageContent>();
            for (int i = 0; i < pageUris.Count; i++)
            {
                pages.Add(new PageContent(this, i + 1, pageUris[i]));
            }
            Pages = new PageContentCollection(pages);
        }

        public PageContentCollection Pages { get; private set; }

        internal XpsPackage Package { get; private set; }
    }
}
