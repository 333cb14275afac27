// Stand-in for First Floor's FixedDocumentViewer (outside code): shows every page of a fixed document, one page viewer
// per page, as the items of its template's ItemsPresenter. PageNumber is the page in view: setting it scrolls to the
// page, scrolling updates it, and each change raises PageNumberChanged. It keeps the text selection and draws it, and
// the annotations of its enabled annotation services, over the pages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using FirstFloor.Documents.Annotations;

namespace FirstFloor.Documents.Controls
{
    public class FixedDocumentViewer : ItemsControl
    {
        public static readonly DependencyProperty FixedDocumentProperty =
            DependencyProperty.Register("FixedDocument", typeof(FixedDocument), typeof(FixedDocumentViewer), new PropertyMetadata(null, OnFixedDocumentChanged));

        public static readonly DependencyProperty PageNumberProperty =
            DependencyProperty.Register("PageNumber", typeof(int), typeof(FixedDocumentViewer), new PropertyMetadata(0, OnPageNumberChanged));

        private static readonly Brush SelectionBrush = new SolidColorBrush(Color.FromArgb(0x60, 0x33, 0x99, 0xFF));

        private readonly List<AnnotationService> annotationServices = new List<AnnotationService>();
        private bool pageFromScrolling;

        public FixedDocumentViewer()
        {
            TextSelection = new TextSelection(this);
            AddHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler(OnScrollChanged));
        }

        public FixedDocument FixedDocument
        {
            get { return (FixedDocument)GetValue(FixedDocumentProperty); }
            set { SetValue(FixedDocumentProperty, value); }
        }

        public int PageNumber
        {
            get { return (int)GetValue(PageNumberProperty); }
            set { SetValue(PageNumberProperty, value); }
        }

        public TextSelection TextSelection { get; private set; }

        public event EventHandler<PageNumberChangedEventArgs> PageNumberChanged;

        // Scrolls to the page of that place.
        public void BringIntoView(TextPointer position)
        {
            if (position == null)
            {
                return;
            }
            FixedPageViewer page = PageViewer(position.PageNumber);
            if (page != null)
            {
                PageNumber = position.PageNumber;
                page.BringIntoView();
            }
        }

        internal FixedPageViewer PageViewer(int pageNumber)
        {
            return Items.OfType<FixedPageViewer>().FirstOrDefault(p => p.PageNumber == pageNumber);
        }

        internal void AddAnnotationService(AnnotationService service)
        {
            if (!annotationServices.Contains(service))
            {
                annotationServices.Add(service);
            }
            RefreshRanges();
        }

        internal void RemoveAnnotationService(AnnotationService service)
        {
            annotationServices.Remove(service);
            RefreshRanges();
        }

        // The service most lately enabled on this viewer.
        internal AnnotationService CurrentAnnotationService()
        {
            return annotationServices.LastOrDefault(s => s.IsEnabled);
        }

        internal void RefreshRanges()
        {
            foreach (FixedPageViewer page in Items.OfType<FixedPageViewer>())
            {
                page.RefreshRanges();
            }
        }

        // The ranges to draw over the pages, each with the way to draw it over a glyph run's bounds.
        internal IEnumerable<KeyValuePair<TextRange, Func<Rect, UIElement>>> RangesToShow()
        {
            foreach (AnnotationService service in annotationServices.Where(s => s.IsEnabled))
            {
                foreach (KeyValuePair<TextRange, Func<Rect, UIElement>> annotation in service.RangesToShow())
                {
                    yield return annotation;
                }
            }
            TextRange selection = TextSelection.Range;
            if (selection != null)
            {
                yield return new KeyValuePair<TextRange, Func<Rect, UIElement>>(selection, SelectionVisual);
            }
        }

        private static UIElement SelectionVisual(Rect bounds)
        {
            Rectangle mark = new Rectangle { Width = bounds.Width, Height = bounds.Height, Fill = SelectionBrush };
            Canvas.SetLeft(mark, bounds.Left);
            Canvas.SetTop(mark, bounds.Top);
            return mark;
        }

        private void ShowDocument()
        {
            Items.Clear();
            TextSelection.Unselect();
            FixedDocument document = FixedDocument;
            if (document == null)
            {
                PageNumber = 0;
                return;
            }
            foreach (PageContent page in document.Pages)
            {
                FixedPageViewer viewer = new FixedPageViewer { Owner = this, PageNumber = page.PageNumber, Scale = null, Margin = new Thickness(4) };
                viewer.FixedPage = page.LoadFixedPage();
                Items.Add(viewer);
            }
            PageNumber = Items.Count > 0 ? 1 : 0;
        }

        // The page under the middle of the viewer becomes the current page.
        private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            double middle = ActualHeight / 2;
            foreach (FixedPageViewer page in Items.OfType<FixedPageViewer>())
            {
                if (!page.IsVisible)
                {
                    continue;
                }
                Rect bounds = page.TransformToAncestor(this).TransformBounds(new Rect(page.RenderSize));
                if (bounds.Top <= middle && bounds.Bottom >= middle)
                {
                    if (page.PageNumber != PageNumber)
                    {
                        pageFromScrolling = true;
                        try
                        {
                            PageNumber = page.PageNumber;
                        }
                        finally
                        {
                            pageFromScrolling = false;
                        }
                    }
                    return;
                }
            }
        }

        private static void OnFixedDocumentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FixedDocumentViewer)d).ShowDocument();
        }

        private static void OnPageNumberChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FixedDocumentViewer viewer = (FixedDocumentViewer)d;
            int pageNumber = (int)e.NewValue;
            if (!viewer.pageFromScrolling)
            {
                FixedPageViewer page = viewer.PageViewer(pageNumber);
                if (page != null)
                {
                    page.BringIntoView();
                }
            }
            EventHandler<PageNumberChangedEventArgs> handler = viewer.PageNumberChanged;
            if (handler != null)
            {
                handler(viewer, new PageNumberChangedEventArgs(pageNumber));
            }
        }
    }
}
