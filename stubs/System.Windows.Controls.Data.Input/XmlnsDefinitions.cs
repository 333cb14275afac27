// Stand-in for the Silverlight SDK's System.Windows.Controls.Data.Input assembly (outside code): WPF has Label, so it is
// forwarded, found under the sdk XAML namespace and under assembly=System.Windows.Controls.Data.Input.
using System.Runtime.CompilerServices;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation/sdk", "System.Windows.Controls")]
[assembly: TypeForwardedTo(typeof(System.Windows.Controls.Label))]
