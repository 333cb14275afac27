// Stand-in for First Floor's ControllerToolbar (outside code): previous and next page buttons around the page number;
// the buttons raise PreviousPageButtonClick and NextPageButtonClick.
using System;
using System.Windows;
using System.Windows.Controls;

namespace FirstFloor.Documents.Controls
{
    public class ControllerToolbar : ContentControl
    {
        public static readonly DependencyProperty PageNumberProperty =
            DependencyProperty.Register("PageNumber", typeof(int), typeof(ControllerToolbar), new PropertyMetadata(0, OnPageNumberChanged));

        private readonly TextBlock pageText = new TextBlock { Margin = new Thickness(6, 0, 6, 0), VerticalAlignment = VerticalAlignment.Center };

        public ControllerToolbar()
        {
            Button previous = new Button { Content = "<", Padding = new Thickness(6, 0, 6, 0) };
            Button next = new Button { Content = ">", Padding = new Thickness(6, 0, 6, 0) };
            previous.Click += (s, e) => Raise(PreviousPageButtonClick);
            next.Click += (s, e) => Raise(NextPageButtonClick);
            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(previous);
            panel.Children.Add(pageText);
            panel.Children.Add(next);
            Content = panel;
            pageText.Text = "0";
        }

        public int PageNumber
        {
            get { return (int)GetValue(PageNumberProperty); }
            set { SetValue(PageNumberProperty, value); }
        }

        public event EventHandler PreviousPageButtonClick;

        public event EventHandler NextPageButtonClick;

        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private static void OnPageNumberChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ControllerToolbar)d).pageText.Text = e.NewValue.ToString();
        }
    }
}
