// Stand-in for Infragistics' XamGrid (outside code).
using System;

namespace Infragistics.Controls.Grids
{
	/// <summary>The type of the data items a data manager handles.</summary>
	public class CachedTypedInfo
	{
		public Type CachedType { get; set; }
	}
}
