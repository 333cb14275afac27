// Stand-in for Telerik's Silverlight controls (outside code): maps the Telerik XAML namespace; Telerik's GroupBox is
// WPF's, forwarded so that telerik:GroupBox finds it.
using System.Runtime.CompilerServices;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]
[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "System.Windows.Controls")]
[assembly: TypeForwardedTo(typeof(System.Windows.Controls.GroupBox))]
