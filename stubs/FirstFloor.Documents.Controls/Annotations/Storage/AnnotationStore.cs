// Stand-in for First Floor's AnnotationStore (outside code): the annotations of a document, and the factories that
// draw each type of them (highlights are known from the start).
using System;
using System.Collections.Generic;
using System.Linq;

namespace FirstFloor.Documents.Annotations.Storage
{
    public class AnnotationStore
    {
        private readonly List<Annotation> annotations = new List<Annotation>();
        private readonly Dictionary<string, IAnnotationFactory> factories = new Dictionary<string, IAnnotationFactory>();

        public AnnotationStore()
        {
            RegisterFactory(new HighlightFactory());
        }

        public IEnumerable<Annotation> Annotations
        {
            get { return annotations.ToList(); }
        }

        public event EventHandler StoreContentChanged;

        public void RegisterFactory(IAnnotationFactory factory)
        {
            if (factory == null)
            {
                throw new ArgumentNullException("factory");
            }
            factories[factory.AnnotationType] = factory;
            OnChanged();
        }

        public void AddAnnotation(Annotation annotation)
        {
            annotations.Add(annotation);
            OnChanged();
        }

        public void DeleteAnnotation(Annotation annotation)
        {
            if (annotations.Remove(annotation))
            {
                OnChanged();
            }
        }

        internal IAnnotationFactory FactoryFor(string annotationType)
        {
            IAnnotationFactory factory;
            return annotationType != null && factories.TryGetValue(annotationType, out factory) ? factory : null;
        }

        private void OnChanged()
        {
            EventHandler handler = StoreContentChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
