// Stand-in for First Floor's SearchTextEventArgs (outside code): the matches a text search has found.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace FirstFloor.Documents.Search
{
    public class SearchTextEventArgs : AsyncCompletedEventArgs
    {
        internal SearchTextEventArgs(IList<TextRange> matches, Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
            Matches = matches;
        }

        public IEnumerable<TextRange> Matches { get; private set; }
    }
}
