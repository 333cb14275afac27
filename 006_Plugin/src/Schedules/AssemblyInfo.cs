using System.Runtime.CompilerServices;

// the tests reach the scheduling and calendar helpers, which are internal
[assembly: InternalsVisibleTo("BrickControl.Tests")]
