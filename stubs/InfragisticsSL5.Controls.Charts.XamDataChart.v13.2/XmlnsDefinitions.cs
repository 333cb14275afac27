// Stand-in for Infragistics' XamDataChart (outside code): maps the Infragistics XAML namespace.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Controls.Charts")]
