// Stand-in for First Floor's FullTextSearch (outside code): looks for a text in the pages of a document, from the
// query's start position forwards or backwards, page by page on the dispatcher; each page's matches are reported by
// SearchTextResultsAvailable, the end by SearchTextCompleted. Matches holds all that the last search found.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Threading;

namespace FirstFloor.Documents.Search
{
    public class FullTextSearch
    {
        private readonly Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
        private readonly List<TextRange> matches = new List<TextRange>();
        private int searchId;

        public FullTextSearch(XpsClient client)
        {
            Client = client;
        }

        public XpsClient Client { get; private set; }

        public IEnumerable<TextRange> Matches
        {
            get { return matches; }
        }

        public event EventHandler<SearchTextEventArgs> SearchTextResultsAvailable;

        public event EventHandler<AsyncCompletedEventArgs> SearchTextCompleted;

        public void SearchTextAsync(FixedDocument document, FullTextSearchQuery query)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }
            if (query == null)
            {
                throw new ArgumentNullException("query");
            }
            int id = ++searchId;
            matches.Clear();
            int pageCount = 0;
            foreach (PageContent page in document.Pages)
            {
                pageCount++;
            }
            bool forward = query.Direction == SearchDirection.Next;
            int first = Math.Max(1, Math.Min(pageCount, query.StartPosition == null ? 1 : query.StartPosition.PageNumber));
            SearchPage(document, query, id, first, first, pageCount, forward);
        }

        // Stops the search under way; it then completes as cancelled.
        public void CancelAsync()
        {
            searchId++;
        }

        private void SearchPage(FixedDocument document, FullTextSearchQuery query, int id, int pageNumber, int first, int pageCount, bool forward)
        {
            dispatcher.BeginInvoke(new Action(() =>
            {
                if (id != searchId)
                {
                    Complete(null, true);
                    return;
                }
                List<TextRange> found;
                try
                {
                    found = FindOnPage(document.Pages.GetPage(pageNumber), query, pageNumber == first, forward);
                }
                catch (Exception ex)
                {
                    RaiseResults(new List<TextRange>(), ex, false);
                    Complete(ex, false);
                    return;
                }

                if (query.MaxResults > 0 && matches.Count + found.Count > query.MaxResults)
                {
                    found = found.GetRange(0, query.MaxResults - matches.Count);
                }
                matches.AddRange(found);
                if (found.Count > 0)
                {
                    RaiseResults(found, null, false);
                }

                int next = forward ? pageNumber + 1 : pageNumber - 1;
                bool full = query.MaxResults > 0 && matches.Count >= query.MaxResults;
                if (full || next < 1 || next > pageCount)
                {
                    Complete(null, false);
                }
                else
                {
                    SearchPage(document, query, id, next, first, pageCount, forward);
                }
            }), DispatcherPriority.Background);
        }

        // The matches on one page in the search's order; on the first page only those past the start position.
        private static List<TextRange> FindOnPage(PageContent page, FullTextSearchQuery query, bool firstPage, bool forward)
        {
            List<TextRange> found = new List<TextRange>();
            string text = page.Text();
            string wanted = query.Text ?? string.Empty;
            if (wanted.Length == 0)
            {
                return found;
            }
            int start = firstPage && query.StartPosition != null ? Math.Min(query.StartPosition.Offset, text.Length) : (forward ? 0 : text.Length);

            if (forward)
            {
                int at = text.IndexOf(wanted, start, query.ComparisonMethod);
                while (at >= 0)
                {
                    found.Add(new TextRange(new TextPointer(page.PageNumber, at), new TextPointer(page.PageNumber, at + wanted.Length)));
                    at = at + wanted.Length <= text.Length ? text.IndexOf(wanted, at + wanted.Length, query.ComparisonMethod) : -1;
                }
            }
            else
            {
                int limit = start - wanted.Length;
                while (limit >= 0)
                {
                    int at = text.LastIndexOf(wanted, limit + wanted.Length - 1, limit + wanted.Length, query.ComparisonMethod);
                    if (at < 0)
                    {
                        break;
                    }
                    found.Add(new TextRange(new TextPointer(page.PageNumber, at), new TextPointer(page.PageNumber, at + wanted.Length)));
                    limit = at - 1;
                }
            }
            return found;
        }

        private void RaiseResults(List<TextRange> found, Exception error, bool cancelled)
        {
            EventHandler<SearchTextEventArgs> handler = SearchTextResultsAvailable;
            if (handler != null)
            {
                handler(this, new SearchTextEventArgs(found, error, cancelled, null));
            }
        }

        private void Complete(Exception error, bool cancelled)
        {
            EventHandler<AsyncCompletedEventArgs> handler = SearchTextCompleted;
            if (handler != null)
            {
                handler(this, new AsyncCompletedEventArgs(error, cancelled, null));
            }
        }
    }
}
