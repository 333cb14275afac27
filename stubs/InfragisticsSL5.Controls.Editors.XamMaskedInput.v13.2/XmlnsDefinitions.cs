// Stand-in for Infragistics' XamMaskedInput editors (outside code): maps the Infragistics XAML namespace.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Controls.Editors")]
