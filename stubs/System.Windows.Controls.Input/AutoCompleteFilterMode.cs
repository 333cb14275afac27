// Stand-in for the Silverlight SDK's AutoCompleteFilterMode (outside code): how AutoCompleteBox filters its items.
namespace System.Windows.Controls
{
    public enum AutoCompleteFilterMode
    {
        // Every item is shown: the caller has already chosen them.
        None,
        // Items whose text starts with the typed text, case ignored.
        StartsWith
    }
}
