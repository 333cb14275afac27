// Stand-in for the Document Toolkit's sample underline annotation (outside code): underlines over the viewer's
// selection, drawn by UnderlineFactory.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using FirstFloor.Documents.Annotations;

namespace FirstFloor.Documents.Samples.Annotations
{
    public static class Underline
    {
        internal const string Type = "Underline";

        public static void CreateUnderlineForSelection(AnnotationService service)
        {
            service.AnnotateSelection(Type);
        }

        public static void ClearUnderlinesForSelection(AnnotationService service)
        {
            service.ClearSelection(Type);
        }
    }

    // Draws an underline as a thin line along the bottom of the text.
    public class UnderlineFactory : IAnnotationFactory
    {
        public string AnnotationType
        {
            get { return Underline.Type; }
        }

        public UIElement CreateVisual(Rect bounds)
        {
            Rectangle line = new Rectangle { Width = bounds.Width, Height = 1.5, Fill = Brushes.Red };
            Canvas.SetLeft(line, bounds.Left);
            Canvas.SetTop(line, bounds.Bottom - 1.5);
            return line;
        }
    }
}
