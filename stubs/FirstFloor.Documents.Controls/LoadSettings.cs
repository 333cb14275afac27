// Stand-in for First Floor's load settings (outside code): options of XpsClient's loads; the defaults are all the
// program uses.
namespace FirstFloor.Documents
{
    public class LoadXpsDocumentSettings
    {
    }

    public class LoadFixedPageSettings
    {
    }
}
