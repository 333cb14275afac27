// Stand-in for the Silverlight Toolkit's System.Windows.Controls.Toolkit assembly (outside code): maps the toolkit XAML
// namespace; the default look of its controls is in Themes/Generic.xaml.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation/toolkit", "System.Windows.Controls")]
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
