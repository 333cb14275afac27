using System.Windows;
using System.Windows.Markup;

// the Infragistics XAML namespace names the map's types; their default look is in Themes/Generic.xaml
[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Controls.Maps")]
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
