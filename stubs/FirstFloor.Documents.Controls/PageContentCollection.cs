// Stand-in for First Floor's PageContentCollection (outside code): the pages of a fixed document.
using System;
using System.Collections;
using System.Collections.Generic;

namespace FirstFloor.Documents
{
    public class PageContentCollection : IEnumerable<PageContent>
    {
        private readonly IList<PageContent> pages;

        internal PageContentCollection(IList<PageContent> pages)
        {
            this.pages = pages;
        }

        // The page with the given number, from 1.
        public PageContent GetPage(int pageNumber)
        {
            if (pageNumber < 1 || pageNumber > pages.Count)
            {
                throw new ArgumentOutOfRangeException("pageNumber");
            }
            return pages[pageNumber - 1];
        }

        public IEnumerator<PageContent> GetEnumerator()
        {
            return pages.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
