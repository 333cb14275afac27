// Stand-in for NGenerics' Graph<T> (outside code): 007_Core only stores a graph (the Grafo property of the
// budget and price nodes) and calls none of its members, so the type carries none.
namespace NGenerics.DataStructures.General
{
    public class Graph<T>
    {
    }
}
