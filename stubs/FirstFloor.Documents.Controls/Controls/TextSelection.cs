// Stand-in for First Floor's TextSelection (outside code): the text selected in a document viewer, between Start and
// End; it is drawn over the pages and its Text can be copied. TextContainer is the page viewer where it starts (or
// the viewer's current page when nothing is selected).
using System;

namespace FirstFloor.Documents.Controls
{
    public class TextSelection
    {
        private readonly FixedDocumentViewer viewer;

        internal TextSelection(FixedDocumentViewer viewer)
        {
            this.viewer = viewer;
        }

        // Whether the user may select text with the mouse.
        public bool IsEnabled { get; set; }

        public TextPointer Start { get; private set; }

        public TextPointer End { get; private set; }

        public bool IsEmpty
        {
            get { return Start == null || End == null || Start.CompareTo(End) == 0; }
        }

        public string Text
        {
            get { return IsEmpty || viewer.FixedDocument == null ? string.Empty : new TextRange(Start, End).Text(viewer.FixedDocument); }
        }

        public FixedPageViewer TextContainer
        {
            get { return viewer.PageViewer(Start != null ? Start.PageNumber : viewer.PageNumber); }
        }

        public void Select(TextRange range)
        {
            if (range == null)
            {
                throw new ArgumentNullException("range");
            }
            Select(range.Start, range.End);
        }

        public void Select(TextPointer start, TextPointer end)
        {
            TextRange range = new TextRange(Clip(start), Clip(end));
            Start = range.Start;
            End = range.End;
            viewer.RefreshRanges();
        }

        public void Unselect()
        {
            Start = null;
            End = null;
            viewer.RefreshRanges();
        }

        internal TextRange Range
        {
            get { return IsEmpty ? null : new TextRange(Start, End); }
        }

        // Keeps the place within the document: a page that exists and an offset within its text.
        private TextPointer Clip(TextPointer pointer)
        {
            FixedDocument document = viewer.FixedDocument;
            if (document == null || pointer == null)
            {
                return pointer ?? new TextPointer();
            }
            int pageCount = 0;
            foreach (PageContent page in document.Pages)
            {
                pageCount++;
            }
            if (pageCount == 0)
            {
                return new TextPointer();
            }
            int pageNumber = Math.Max(1, Math.Min(pageCount, pointer.PageNumber));
            int length = document.Pages.GetPage(pageNumber).Text().Length;
            return new TextPointer(pageNumber, Math.Max(0, Math.Min(length, pointer.Offset)));
        }
    }
}
