// Stand-in for First Floor's text range (outside code): the text between two places of a document (what a search
// finds and a selection or annotation covers).
namespace FirstFloor.Documents
{
    public class TextRange
    {
        public TextRange(TextPointer start, TextPointer end)
        {
            if (start.CompareTo(end) <= 0)
            {
                Start = start;
                End = end;
            }
            else
            {
                Start = end;
                End = start;
            }
        }

        public TextPointer Start { get; private set; }

        public TextPointer End { get; private set; }

        // The part of [start, end) of the given page, as offsets clipped to a page text of the given length.
        internal bool OnPage(int pageNumber, int textLength, out int from, out int to)
        {
            from = 0;
            to = 0;
            if (pageNumber < Start.PageNumber || pageNumber > End.PageNumber)
            {
                return false;
            }
            from = pageNumber == Start.PageNumber ? System.Math.Min(Start.Offset, textLength) : 0;
            to = pageNumber == End.PageNumber ? System.Math.Min(End.Offset, textLength) : textLength;
            return to > from;
        }

        internal string Text(FixedDocument document)
        {
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            foreach (PageContent page in document.Pages)
            {
                string pageText = page.Text();
                int from, to;
                if (OnPage(page.PageNumber, pageText.Length, out from, out to))
                {
                    if (text.Length > 0)
                    {
                        text.AppendLine();
                    }
                    text.Append(pageText, from, to - from);
                }
            }
            return text.ToString();
        }
    }
}
