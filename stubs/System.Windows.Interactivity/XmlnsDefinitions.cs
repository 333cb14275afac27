// Stand-in for the Blend SDK's System.Windows.Interactivity (outside code): maps the interactivity XAML namespace.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]
