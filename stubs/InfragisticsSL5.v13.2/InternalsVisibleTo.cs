// Stand-in for Infragistics' shared base library (outside code): the Infragistics control assemblies
// use the base library's internal members (as the vendor's assemblies did).
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("InfragisticsSL5.Controls.Grids.XamGrid.v13.2")]
[assembly: InternalsVisibleTo("XamGantt")]
[assembly: InternalsVisibleTo("XamMap")]
[assembly: InternalsVisibleTo("XamTree")]
[assembly: InternalsVisibleTo("XamTimeline")]
[assembly: InternalsVisibleTo("XamOutlookBar")]
