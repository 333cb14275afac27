// Stand-in for First Floor's highlights (outside code): a translucent yellow mark over the text.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace FirstFloor.Documents.Annotations
{
    internal sealed class HighlightFactory : IAnnotationFactory
    {
        internal const string Type = "Highlight";

        private static readonly Brush Fill = new SolidColorBrush(Color.FromArgb(0x70, 0xFF, 0xEB, 0x3B));

        public string AnnotationType
        {
            get { return Type; }
        }

        public UIElement CreateVisual(Rect bounds)
        {
            Rectangle mark = new Rectangle { Width = bounds.Width, Height = bounds.Height, Fill = Fill };
            Canvas.SetLeft(mark, bounds.Left);
            Canvas.SetTop(mark, bounds.Top);
            return mark;
        }
    }
}
