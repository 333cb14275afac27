// Stand-in for First Floor's AnnotationService (outside code): joins an annotation store to a document viewer; while
// enabled, the viewer draws the store's annotations over its pages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using FirstFloor.Documents.Annotations.Storage;
using FirstFloor.Documents.Controls;

namespace FirstFloor.Documents.Annotations
{
    public class AnnotationService
    {
        private readonly FixedDocumentViewer viewer;

        public AnnotationService(FixedDocumentViewer viewer)
        {
            if (viewer == null)
            {
                throw new ArgumentNullException("viewer");
            }
            this.viewer = viewer;
        }

        public bool IsEnabled { get; private set; }

        public AnnotationStore Store { get; private set; }

        internal TextSelection Selection
        {
            get { return viewer.TextSelection; }
        }

        public void Enable(AnnotationStore store)
        {
            if (store == null)
            {
                throw new ArgumentNullException("store");
            }
            Disable();
            Store = store;
            Store.StoreContentChanged += Store_StoreContentChanged;
            IsEnabled = true;
            viewer.AddAnnotationService(this);
        }

        public void Disable()
        {
            if (!IsEnabled)
            {
                return;
            }
            Store.StoreContentChanged -= Store_StoreContentChanged;
            IsEnabled = false;
            viewer.RemoveAnnotationService(this);
        }

        // The service enabled on the viewer that holds this page viewer, if any.
        public static AnnotationService GetService(DependencyObject textContainer)
        {
            FixedPageViewer page = textContainer as FixedPageViewer;
            return page == null || page.Owner == null ? null : page.Owner.CurrentAnnotationService();
        }

        internal IEnumerable<KeyValuePair<TextRange, Func<Rect, UIElement>>> RangesToShow()
        {
            foreach (Annotation annotation in Store.Annotations)
            {
                IAnnotationFactory factory = Store.FactoryFor(annotation.AnnotationType);
                if (factory != null)
                {
                    yield return new KeyValuePair<TextRange, Func<Rect, UIElement>>(annotation.Range, factory.CreateVisual);
                }
            }
        }

        // Adds an annotation of that type over the current selection.
        internal void AnnotateSelection(string annotationType)
        {
            TextRange range = Selection.Range;
            if (range != null)
            {
                Store.AddAnnotation(new Annotation(annotationType, range));
            }
        }

        // Removes the annotations of that type that overlap the current selection.
        internal void ClearSelection(string annotationType)
        {
            TextRange range = Selection.Range;
            if (range == null)
            {
                return;
            }
            foreach (Annotation annotation in Store.Annotations.Where(a => a.AnnotationType == annotationType && Overlaps(a.Range, range)).ToList())
            {
                Store.DeleteAnnotation(annotation);
            }
        }

        private static bool Overlaps(TextRange a, TextRange b)
        {
            return a.Start.CompareTo(b.End) < 0 && b.Start.CompareTo(a.End) < 0;
        }

        private void Store_StoreContentChanged(object sender, EventArgs e)
        {
            viewer.RefreshRanges();
        }
    }
}
