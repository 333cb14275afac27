// Stand-in for SLMitsuControls' UCBook (outside code): a book of two facing pages taken from its data provider. Sheet 0
// shows the cover (page 0) on the right; sheet s shows pages 2s-1 on the left and 2s on the right. Turning a page
// animates the page that turns and then raises OnPageTurned with the indexes of the pages now shown.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace SLMitsuControls
{
    public delegate void PageTurnedEventHandler(int leftPageIndex, int rightPageIndex);

    public class UCBook : ContentControl
    {
        private readonly ContentControl leftPage = new ContentControl();
        private readonly ContentControl rightPage = new ContentControl();
        private IDataProvider data;
        private int currentSheetIndex;

        public UCBook()
        {
            Grid spread = new Grid();
            spread.ColumnDefinitions.Add(new ColumnDefinition());
            spread.ColumnDefinitions.Add(new ColumnDefinition());
            Grid.SetColumn(rightPage, 1);
            leftPage.RenderTransformOrigin = new Point(1, 0.5);
            rightPage.RenderTransformOrigin = new Point(0, 0.5);
            spread.Children.Add(leftPage);
            spread.Children.Add(rightPage);
            Content = spread;
        }

        public event PageTurnedEventHandler OnPageTurned;

        public int CurrentSheetIndex
        {
            get { return currentSheetIndex; }
            set
            {
                currentSheetIndex = Math.Max(0, Math.Min(LastSheetIndex(), value));
                ShowSheet();
            }
        }

        public void SetData(IDataProvider dataProvider)
        {
            data = dataProvider;
            currentSheetIndex = 0;
            ShowSheet();
        }

        public void AnimateToNextPage(int duration)
        {
            if (currentSheetIndex < LastSheetIndex())
            {
                Turn(currentSheetIndex + 1, rightPage, duration);
            }
        }

        public void AnimateToPreviousPage(int duration)
        {
            if (currentSheetIndex > 0)
            {
                Turn(currentSheetIndex - 1, leftPage, duration);
            }
        }

        private int PageCount()
        {
            return data == null ? 0 : data.GetCount();
        }

        private int LastSheetIndex()
        {
            return PageCount() / 2;
        }

        // The turning page folds away over the spine, then the new sheet unfolds.
        private void Turn(int sheetIndex, ContentControl turningPage, int duration)
        {
            Duration half = new Duration(TimeSpan.FromMilliseconds(Math.Max(0, duration) / 2.0));
            ScaleTransform fold = new ScaleTransform();
            turningPage.RenderTransform = fold;
            DoubleAnimation close = new DoubleAnimation(1, 0, half);
            close.Completed += (s, e) =>
            {
                currentSheetIndex = sheetIndex;
                ShowSheet();
                ContentControl openingPage = turningPage == rightPage ? leftPage : rightPage;
                ScaleTransform unfold = new ScaleTransform(0, 1);
                turningPage.RenderTransform = Transform.Identity;
                openingPage.RenderTransform = unfold;
                DoubleAnimation open = new DoubleAnimation(0, 1, half);
                open.Completed += (s2, e2) =>
                {
                    openingPage.RenderTransform = Transform.Identity;
                    PageTurnedEventHandler handler = OnPageTurned;
                    if (handler != null)
                    {
                        handler(2 * currentSheetIndex - 1, 2 * currentSheetIndex);
                    }
                };
                unfold.BeginAnimation(ScaleTransform.ScaleXProperty, open);
            };
            fold.BeginAnimation(ScaleTransform.ScaleXProperty, close);
        }

        private void ShowSheet()
        {
            // A page can stand in one place only: both places are emptied before they are filled again.
            leftPage.Content = null;
            rightPage.Content = null;
            leftPage.Content = Page(2 * currentSheetIndex - 1);
            rightPage.Content = Page(2 * currentSheetIndex);
        }

        private object Page(int index)
        {
            return index >= 0 && index < PageCount() ? data.GetItem(index) : null;
        }
    }
}
