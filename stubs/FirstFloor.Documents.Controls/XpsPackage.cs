// Stand-in for First Floor's Document Toolkit (outside code): an opened XPS package. Its parts are read with
// System.IO.Packaging: the document sequence, the fixed documents and their pages; a page's FixedPage markup is loaded
// by WPF (registered in the PackageStore so that the fonts and images it names are found), and its text is the
// UnicodeString of its glyph runs, joined by spaces.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Threading;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Xml.Linq;

namespace FirstFloor.Documents
{
    internal sealed class XpsPackage : IDisposable
    {
        private const string FixedRepresentation = "http://schemas.microsoft.com/xps/2005/06/fixedrepresentation";
        internal const string RunSeparator = " ";

        private static int counter;

        private readonly Dictionary<Uri, List<string>> pageRuns = new Dictionary<Uri, List<string>>();
        private Package package;
        private readonly Uri packageUri;

        internal XpsPackage(Stream stream)
        {
            package = Package.Open(stream, FileMode.Open, FileAccess.Read);
            packageUri = new Uri("memorystream:firstfloor-xps-" + Interlocked.Increment(ref counter) + ".xps");
            PackageStore.AddPackage(packageUri, package);
        }

        internal XpsDocument ReadDocument()
        {
            PackageRelationship start = package.GetRelationshipsByType(FixedRepresentation).FirstOrDefault();
            if (start == null)
            {
                throw new InvalidDataException("The package is not an XPS document: it has no fixed representation.");
            }
            Uri rootUri = PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative), start.TargetUri);
            XElement root = Load(rootUri).Root;

            List<FixedDocument> documents = new List<FixedDocument>();
            if (root.Name.LocalName == "FixedDocument")
            {
                documents.Add(ReadFixedDocument(rootUri));
            }
            else
            {
                foreach (XElement reference in root.Elements().Where(e => e.Name.LocalName == "DocumentReference"))
                {
                    documents.Add(ReadFixedDocument(Resolve(rootUri, (string)reference.Attribute("Source"))));
                }
            }
            return new XpsDocument(documents);
        }

        private FixedDocument ReadFixedDocument(Uri documentUri)
        {
            XElement root = Load(documentUri).Root;
            List<Uri> pages = root.Elements().Where(e => e.Name.LocalName == "PageContent")
                .Select(e => Resolve(documentUri, (string)e.Attribute("Source"))).ToList();
            return new FixedDocument(this, pages);
        }

        // A new FixedPage for the page each time, so that it can be shown in more than one place.
        internal FixedPage LoadPage(Uri pageUri)
        {
            CheckOpen();
            using (Stream stream = package.GetPart(pageUri).GetStream(FileMode.Open, FileAccess.Read))
            {
                ParserContext context = new ParserContext { BaseUri = PackUriHelper.Create(packageUri, pageUri) };
                return (FixedPage)XamlReader.Load(stream, context);
            }
        }

        // The texts of the page's glyph runs, in the order they are written.
        internal IList<string> PageRuns(Uri pageUri)
        {
            lock (pageRuns)
            {
                List<string> runs;
                if (!pageRuns.TryGetValue(pageUri, out runs))
                {
                    runs = Load(pageUri).Descendants().Where(e => e.Name.LocalName == "Glyphs")
                        .Select(e => UnescapeMarkup((string)e.Attribute("UnicodeString") ?? string.Empty)).ToList();
                    pageRuns[pageUri] = runs;
                }
                return runs;
            }
        }

        internal string PageText(Uri pageUri)
        {
            return string.Join(RunSeparator, PageRuns(pageUri));
        }

        public void Dispose()
        {
            if (package != null)
            {
                PackageStore.RemovePackage(packageUri);
                package.Close();
                package = null;
            }
        }

        private XDocument Load(Uri partUri)
        {
            CheckOpen();
            using (Stream stream = package.GetPart(partUri).GetStream(FileMode.Open, FileAccess.Read))
            {
                return XDocument.Load(stream);
            }
        }

        private void CheckOpen()
        {
            if (package == null)
            {
                throw new ObjectDisposedException("XpsPackage");
            }
        }

        private static Uri Resolve(Uri sourcePart, string target)
        {
            if (string.IsNullOrEmpty(target))
            {
                throw new InvalidDataException("A part of the XPS document names no source.");
            }
            return PackUriHelper.ResolvePartUri(sourcePart, new Uri(target, UriKind.RelativeOrAbsolute));
        }

        // In markup a value starting with "{}" has those two characters only to escape a brace.
        private static string UnescapeMarkup(string value)
        {
            return value.StartsWith("{}", StringComparison.Ordinal) ? value.Substring(2) : value;
        }
    }
}
