// Stand-in for the Silverlight SDK's PopulatingEventArgs (outside code): raised before AutoCompleteBox fills its list;
// a handler that sets Cancel fills ItemsSource itself and then calls PopulateComplete.
namespace System.Windows.Controls
{
    public delegate void PopulatingEventHandler(object sender, PopulatingEventArgs e);

    public class PopulatingEventArgs : RoutedEventArgs
    {
        public PopulatingEventArgs(string parameter)
        {
            Parameter = parameter;
        }

        public string Parameter { get; private set; }

        public bool Cancel { get; set; }
    }
}
