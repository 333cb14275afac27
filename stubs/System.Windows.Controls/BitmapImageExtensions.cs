// Stand-in for a member of Silverlight's BitmapImage (outside code) that WPF's BitmapImage lacks: SetSource(stream)
// loads the image from a stream (WPF does it between BeginInit and EndInit, reading the whole stream at once).
using System.IO;

namespace System.Windows.Media.Imaging
{
    public static class BitmapImageExtensions
    {
        extension(BitmapImage image)
        {
            /// <summary>
            /// Silverlight: sets the image's source to the picture in the stream.
            /// </summary>
            public void SetSource(Stream streamSource)
            {
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = streamSource;
                image.EndInit();
            }
        }
    }
}
