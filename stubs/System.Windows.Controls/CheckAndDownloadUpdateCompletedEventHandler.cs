// Stand-in for Silverlight's CheckAndDownloadUpdateCompletedEventHandler (outside code).
namespace System.Windows
{
    public delegate void CheckAndDownloadUpdateCompletedEventHandler(object sender, CheckAndDownloadUpdateCompletedEventArgs e);
}
