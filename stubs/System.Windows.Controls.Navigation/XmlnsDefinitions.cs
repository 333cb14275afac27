// Stand-in for the Silverlight SDK's System.Windows.Controls.Navigation assembly (outside code): WPF has Frame and Page,
// so they are forwarded, found under the sdk XAML namespace and under assembly=System.Windows.Controls.Navigation.
using System.Runtime.CompilerServices;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation/sdk", "System.Windows.Controls")]
[assembly: TypeForwardedTo(typeof(System.Windows.Controls.Frame))]
[assembly: TypeForwardedTo(typeof(System.Windows.Controls.Page))]
