// Stand-in for First Floor's DefaultZipPackageReader (outside code): an XPS package (a zip file) held in a stream; each
// reader of the package gets its own copy of the bytes, so several clients can load the same package.
using System;
using System.IO;

namespace FirstFloor.Documents.IO
{
    public class DefaultZipPackageReader : IPackageReader
    {
        private Stream source;
        private byte[] bytes;

        public DefaultZipPackageReader(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            source = stream;
        }

        public Stream OpenPackageStream()
        {
            if (source == null)
            {
                throw new ObjectDisposedException("DefaultZipPackageReader");
            }
            if (bytes == null)
            {
                MemoryStream copy = new MemoryStream();
                if (source.CanSeek)
                {
                    source.Position = 0;
                }
                source.CopyTo(copy);
                bytes = copy.ToArray();
            }
            return new MemoryStream(bytes, false);
        }

        public void Dispose()
        {
            if (source != null)
            {
                source.Dispose();
                source = null;
                bytes = null;
            }
        }
    }
}
