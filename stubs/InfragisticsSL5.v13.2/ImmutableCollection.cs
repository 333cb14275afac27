// Stand-in for Infragistics' shared base library (outside code): a fixed, read-only list.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Infragistics.Collections
{
	/// <summary>A read-only list over a copy of the given items.</summary>
	public class ImmutableCollection<T> : ReadOnlyCollection<T>
	{
		public ImmutableCollection(IEnumerable<T> items)
			: base(new List<T>(items ?? new T[0]))
		{
		}
	}
}
