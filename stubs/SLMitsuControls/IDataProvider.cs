// Stand-in for SLMitsuControls' IDataProvider (outside code): the pages of a UCBook, by index from 0.
namespace SLMitsuControls
{
    public interface IDataProvider
    {
        object GetItem(int index);

        int GetCount();
    }
}
