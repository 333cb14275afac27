using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Markup;

// the tests reach the scheduling and calendar helpers, which are internal
[assembly: InternalsVisibleTo("BrickControl.Tests")]

// the default look of the gantt's controls is Themes/Generic.xaml; XAML names the gantt under the Infragistics namespace
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Controls.Schedules")]
