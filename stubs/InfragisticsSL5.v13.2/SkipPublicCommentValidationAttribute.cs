// Stand-in for Infragistics' shared base library (outside code): marks a type whose public members need no
// documentation comment (read by the vendor's documentation checks; it has no effect at run time).
using System;

namespace Infragistics
{
	[AttributeUsage(AttributeTargets.All, Inherited = false)]
	public sealed class SkipPublicCommentValidationAttribute : Attribute
	{
	}
}
