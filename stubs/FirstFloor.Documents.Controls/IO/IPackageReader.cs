// Stand-in for First Floor's IPackageReader (outside code): where an XPS package is read from.
using System;
using System.IO;

namespace FirstFloor.Documents.IO
{
    public interface IPackageReader : IDisposable
    {
        // The package's bytes, read from the start.
        Stream OpenPackageStream();
    }
}
