// Stand-in for First Floor's annotations (outside code): a mark of some type (highlight, underline...) over a range of
// a document's text.
namespace FirstFloor.Documents.Annotations
{
    public class Annotation
    {
        public Annotation(string annotationType, TextRange range)
        {
            AnnotationType = annotationType;
            Range = range;
        }

        public string AnnotationType { get; private set; }

        public TextRange Range { get; private set; }
    }
}
