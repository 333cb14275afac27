// Stand-in for First Floor's annotation factories (outside code): how annotations of one type are drawn over the
// bounds of a glyph run of a page.
using System.Windows;

namespace FirstFloor.Documents.Annotations
{
    public interface IAnnotationFactory
    {
        string AnnotationType { get; }

        // A visual placed (Canvas.Left/Top) over the run's bounds, in page coordinates.
        UIElement CreateVisual(Rect bounds);
    }
}
