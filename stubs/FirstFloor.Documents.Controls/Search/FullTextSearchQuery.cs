// Stand-in for First Floor's FullTextSearchQuery (outside code): the text to look for, how to compare it, which way
// from StartPosition, and how many matches to find at most (0: all).
using System;

namespace FirstFloor.Documents.Search
{
    public class FullTextSearchQuery
    {
        public FullTextSearchQuery(string text)
        {
            Text = text;
            ComparisonMethod = StringComparison.CurrentCulture;
            Direction = SearchDirection.Next;
            StartPosition = new TextPointer();
        }

        public string Text { get; private set; }

        public StringComparison ComparisonMethod { get; set; }

        public SearchDirection Direction { get; set; }

        public int MaxResults { get; set; }

        public TextPointer StartPosition { get; set; }
    }
}
