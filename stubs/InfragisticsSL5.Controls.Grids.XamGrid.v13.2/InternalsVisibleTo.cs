// Stand-in for Infragistics' XamGrid (outside code): the controls built on the grid use its internal members,
// as the vendor's assemblies did.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("XamGantt")]
[assembly: InternalsVisibleTo("SolnoRen")]
[assembly: InternalsVisibleTo("SlBrickControl")]
