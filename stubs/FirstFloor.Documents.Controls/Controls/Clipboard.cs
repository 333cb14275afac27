// Stand-in for First Floor's Clipboard (outside code): the system clipboard.
namespace FirstFloor.Documents.Controls
{
    public static class Clipboard
    {
        public static void SetText(string text)
        {
            System.Windows.Clipboard.SetText(text ?? string.Empty);
        }
    }
}
