using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Markup;

// the default styles of the timeline's controls are in Themes/Generic.xaml
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

// the Infragistics XAML namespace names the timeline's classes
[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Controls.Timelines")]
[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Controls")]
[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics")]

// the tests reach the internal helpers that run without WPF (DateTimeHelper)
[assembly: InternalsVisibleTo("BrickControl.Tests")]
