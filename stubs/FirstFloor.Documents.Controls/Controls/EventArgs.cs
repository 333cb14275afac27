// Stand-in for First Floor's viewer event arguments (outside code).
using System;

namespace FirstFloor.Documents.Controls
{
    // The page (from 1) a viewer now shows.
    public class PageNumberChangedEventArgs : EventArgs
    {
        public PageNumberChangedEventArgs(int pageNumber)
        {
            PageNumber = pageNumber;
        }

        public int PageNumber { get; private set; }
    }

    // A link of a page the user clicked.
    public class LinkClickEventArgs : EventArgs
    {
        public LinkClickEventArgs(Uri navigateUri)
        {
            NavigateUri = navigateUri;
        }

        public Uri NavigateUri { get; private set; }
    }
}
