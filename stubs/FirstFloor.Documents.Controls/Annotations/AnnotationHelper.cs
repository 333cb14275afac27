// Stand-in for First Floor's AnnotationHelper (outside code): highlights over the viewer's selection.
namespace FirstFloor.Documents.Annotations
{
    public static class AnnotationHelper
    {
        public static void CreateHighlightForSelection(AnnotationService service)
        {
            service.AnnotateSelection(HighlightFactory.Type);
        }

        public static void ClearHighlightsForSelection(AnnotationService service)
        {
            service.ClearSelection(HighlightFactory.Type);
        }
    }
}
