// Stand-in for Silverlight's Dispatcher.BeginInvoke(Action) (outside code): WPF's Dispatcher takes a Delegate, to
// which an anonymous method (delegate { ... }) does not convert. WPF's System.Windows.Presentation holds the same
// extension, so this one stays internal (public, calls with delegate { ... } were ambiguous).
namespace System.Windows.Threading
{
    internal static class DispatcherExtensions
    {
        public static DispatcherOperation BeginInvoke(this Dispatcher dispatcher, Action action)
        {
            return dispatcher.BeginInvoke((Delegate)action);
        }
    }
}
