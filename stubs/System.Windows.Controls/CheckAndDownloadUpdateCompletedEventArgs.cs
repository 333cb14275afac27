// Stand-in for Silverlight's CheckAndDownloadUpdateCompletedEventArgs (outside code): the result of the check for a
// newer version of the program.
using System.ComponentModel;

namespace System.Windows
{
    public class CheckAndDownloadUpdateCompletedEventArgs : AsyncCompletedEventArgs
    {
        public CheckAndDownloadUpdateCompletedEventArgs(bool updateAvailable, Exception error)
            : base(error, false, null)
        {
            UpdateAvailable = updateAvailable;
        }

        public bool UpdateAvailable { get; private set; }
    }
}
