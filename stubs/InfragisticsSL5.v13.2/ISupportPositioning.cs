// Stand-in for Infragistics' shared base library (outside code).
using System.Collections.Generic;

namespace Infragistics.Controls.Primitives
{
	/// <summary>An item placed relative to other items, named by their keys.</summary>
	public interface ISupportPositioning
	{
		/// <summary>The key other items name this item by.</summary>
		string Key { get; }

		/// <summary>The keys of the items this item must come before.</summary>
		IEnumerable<string> Before { get; }

		/// <summary>The keys of the items this item must come after.</summary>
		IEnumerable<string> After { get; }
	}
}
