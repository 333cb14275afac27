// Stand-in for First Floor's SearchDirection (outside code): which way a text search goes from its start.
namespace FirstFloor.Documents.Search
{
    public enum SearchDirection
    {
        Next,
        Previous
    }
}
