// Stand-in for the Silverlight SDK's PopulatedEventArgs (outside code): the items AutoCompleteBox shows after filling.
using System.Collections;

namespace System.Windows.Controls
{
    public delegate void PopulatedEventHandler(object sender, PopulatedEventArgs e);

    public class PopulatedEventArgs : RoutedEventArgs
    {
        public PopulatedEventArgs(IEnumerable data)
        {
            Data = data;
        }

        public IEnumerable Data { get; private set; }
    }
}
