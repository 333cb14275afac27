// Stand-in for First Floor's FixedPageViewer (outside code): shows one page (a WPF FixedPage), fitted to its room when
// Scale is null or else scaled by it, with the text ranges of its viewer (selection, annotations) drawn over the page's
// glyph runs. A click on a link of the page raises LinkClick; with its viewer's text selection on, a click on a glyph
// run selects it (shift-click extends the selection).
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace FirstFloor.Documents.Controls
{
    public class FixedPageViewer : ContentControl
    {
        public static readonly DependencyProperty FixedPageProperty =
            DependencyProperty.Register("FixedPage", typeof(FixedPage), typeof(FixedPageViewer), new PropertyMetadata(null, OnFixedPageChanged));

        public static readonly DependencyProperty ScaleProperty =
            DependencyProperty.Register("Scale", typeof(double?), typeof(FixedPageViewer), new PropertyMetadata(1.0, OnScaleChanged));

        private readonly Canvas overlay = new Canvas { IsHitTestVisible = false };
        private readonly List<Glyphs> runs = new List<Glyphs>();
        private readonly List<int> runStarts = new List<int>();

        public FixedPageViewer()
        {
            Focusable = true;
            Loaded += (s, e) => RefreshRanges();
        }

        public FixedPage FixedPage
        {
            get { return (FixedPage)GetValue(FixedPageProperty); }
            set { SetValue(FixedPageProperty, value); }
        }

        // Null: the page fits the room it is given.
        public double? Scale
        {
            get { return (double?)GetValue(ScaleProperty); }
            set { SetValue(ScaleProperty, value); }
        }

        // The number (from 1) of the page shown, in its document.
        public int PageNumber { get; internal set; }

        internal FixedDocumentViewer Owner { get; set; }

        public event EventHandler FixedPageChanged;

        public event EventHandler<LinkClickEventArgs> LinkClick;

        // Redraws the ranges of the owning viewer over this page once it is laid out.
        internal void RefreshRanges()
        {
            Dispatcher.BeginInvoke(new Action(DrawRanges), DispatcherPriority.Loaded);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            FixedPage page = FixedPage;
            DependencyObject element = e.OriginalSource as DependencyObject;
            for (DependencyObject node = element; node != null && page != null && node != page; node = VisualTreeHelper.GetParent(node))
            {
                Uri link = node is UIElement ? FixedPage.GetNavigateUri((UIElement)node) : null;
                if (link != null)
                {
                    EventHandler<LinkClickEventArgs> handler = LinkClick;
                    if (handler != null)
                    {
                        handler(this, new LinkClickEventArgs(link));
                    }
                    e.Handled = true;
                    return;
                }
            }

            Glyphs glyphs = element as Glyphs;
            int index = glyphs == null ? -1 : runs.IndexOf(glyphs);
            if (index >= 0 && Owner != null && Owner.TextSelection.IsEnabled)
            {
                TextPointer start = new TextPointer(PageNumber, runStarts[index]);
                TextPointer end = new TextPointer(PageNumber, runStarts[index] + (glyphs.UnicodeString ?? string.Empty).Length);
                TextSelection selection = Owner.TextSelection;
                if (Keyboard.Modifiers == ModifierKeys.Shift && !selection.IsEmpty)
                {
                    selection.Select(Min(selection.Start, start), Max(selection.End, end));
                }
                else
                {
                    selection.Select(start, end);
                }
                Focus();
                e.Handled = true;
            }
        }

        private void DrawRanges()
        {
            overlay.Children.Clear();
            FixedPage page = FixedPage;
            if (Owner == null || page == null || runs.Count == 0)
            {
                return;
            }
            int textLength = runStarts[runs.Count - 1] + (runs[runs.Count - 1].UnicodeString ?? string.Empty).Length;
            foreach (KeyValuePair<TextRange, Func<Rect, UIElement>> shown in Owner.RangesToShow())
            {
                int from, to;
                if (!shown.Key.OnPage(PageNumber, textLength, out from, out to))
                {
                    continue;
                }
                for (int i = 0; i < runs.Count; i++)
                {
                    int runStart = runStarts[i];
                    int runEnd = runStart + (runs[i].UnicodeString ?? string.Empty).Length;
                    if (runEnd <= from || runStart >= to || !runs[i].IsVisible)
                    {
                        continue;
                    }
                    Rect bounds = VisualTreeHelper.GetContentBounds(runs[i]);
                    if (bounds.IsEmpty)
                    {
                        continue;
                    }
                    bounds = runs[i].TransformToAncestor(page).TransformBounds(bounds);
                    overlay.Children.Add(shown.Value(bounds));
                }
            }
        }

        private void ShowPage()
        {
            runs.Clear();
            runStarts.Clear();
            overlay.Children.Clear();
            FixedPage page = FixedPage;
            if (page == null)
            {
                Content = null;
                return;
            }

            CollectRuns(page);
            int offset = 0;
            foreach (Glyphs glyphs in runs)
            {
                runStarts.Add(offset);
                offset += (glyphs.UnicodeString ?? string.Empty).Length + XpsPackage.RunSeparator.Length;
            }

            DetachFromParent(page);
            Grid sheet = new Grid { Width = page.Width, Height = page.Height, Background = Brushes.White };
            sheet.Children.Add(page);
            overlay.Width = page.Width;
            overlay.Height = page.Height;
            sheet.Children.Add(overlay);
            ApplyScale(sheet);
            RefreshRanges();
        }

        private void ApplyScale(Grid sheet)
        {
            double? scale = Scale;
            if (scale == null)
            {
                sheet.LayoutTransform = Transform.Identity;
                Content = new Viewbox { Stretch = Stretch.Uniform, Child = sheet };
            }
            else
            {
                sheet.LayoutTransform = new ScaleTransform(scale.Value, scale.Value);
                Content = sheet;
            }
        }

        private void CollectRuns(DependencyObject node)
        {
            Glyphs glyphs = node as Glyphs;
            if (glyphs != null)
            {
                runs.Add(glyphs);
            }
            foreach (object child in LogicalTreeHelper.GetChildren(node))
            {
                DependencyObject childNode = child as DependencyObject;
                if (childNode != null)
                {
                    CollectRuns(childNode);
                }
            }
        }

        private void DetachFromParent(FixedPage page)
        {
            Grid oldSheet = LogicalTreeHelper.GetParent(page) as Grid;
            if (oldSheet != null)
            {
                oldSheet.Children.Remove(page);
                Viewbox box = LogicalTreeHelper.GetParent(oldSheet) as Viewbox;
                if (box != null)
                {
                    box.Child = null;
                }
            }
            Grid overlayParent = LogicalTreeHelper.GetParent(overlay) as Grid;
            if (overlayParent != null)
            {
                overlayParent.Children.Remove(overlay);
            }
        }

        private static TextPointer Min(TextPointer a, TextPointer b)
        {
            return a.CompareTo(b) <= 0 ? a : b;
        }

        private static TextPointer Max(TextPointer a, TextPointer b)
        {
            return a.CompareTo(b) >= 0 ? a : b;
        }

        private static void OnFixedPageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FixedPageViewer viewer = (FixedPageViewer)d;
            FixedPage old = e.OldValue as FixedPage;
            if (old != null)
            {
                Grid oldSheet = LogicalTreeHelper.GetParent(old) as Grid;
                if (oldSheet != null)
                {
                    oldSheet.Children.Remove(old);
                }
            }
            viewer.ShowPage();
            EventHandler handler = viewer.FixedPageChanged;
            if (handler != null)
            {
                handler(viewer, EventArgs.Empty);
            }
        }

        private static void OnScaleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FixedPageViewer viewer = (FixedPageViewer)d;
            if (viewer.FixedPage != null)
            {
                viewer.ShowPage();
            }
        }
    }
}
