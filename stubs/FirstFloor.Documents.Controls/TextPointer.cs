// Stand-in for First Floor's TextPointer (outside code): a place in a document's text, as a page number (from 1) and a
// character offset in that page's text (its glyph runs joined by spaces); offsets past the end mean the page's end.
using System;

namespace FirstFloor.Documents
{
    public class TextPointer : IComparable<TextPointer>
    {
        public TextPointer()
            : this(1, 0)
        {
        }

        public TextPointer(int pageNumber, int offset)
        {
            PageNumber = pageNumber;
            Offset = offset;
        }

        public int PageNumber { get; private set; }

        public int Offset { get; private set; }

        public int CompareTo(TextPointer other)
        {
            if (other == null)
            {
                return 1;
            }
            int byPage = PageNumber.CompareTo(other.PageNumber);
            return byPage != 0 ? byPage : Offset.CompareTo(other.Offset);
        }
    }
}
