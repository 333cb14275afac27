// Stand-in for First Floor's XpsDocument (outside code): the fixed documents of a loaded XPS package.
using System.Collections.Generic;

namespace FirstFloor.Documents
{
    public class XpsDocument
    {
        internal XpsDocument(IList<FixedDocument> fixedDocuments)
        {
            FixedDocuments = fixedDocuments;
        }

        public IEnumerable<FixedDocument> FixedDocuments { get; private set; }
    }
}
