// Stand-in for the Silverlight SDK's System.Windows.Controls assembly (outside code): maps the sdk XAML namespace and
// forwards the controls that WPF already has; the default look of its own controls is in Themes/Generic.xaml.
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation/sdk", "System.Windows.Controls")]
// Silverlight's own HyperlinkButton is written without a prefix, in the default XAML namespace.
[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation", "System.Windows.Controls")]
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
[assembly: TypeForwardedTo(typeof(System.Windows.Controls.TabControl))]
[assembly: TypeForwardedTo(typeof(System.Windows.Controls.TabItem))]
[assembly: TypeForwardedTo(typeof(System.Windows.Controls.GridSplitter))]
[assembly: TypeForwardedTo(typeof(System.Windows.Controls.DatePicker))]
