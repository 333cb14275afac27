// Stand-in for Infragistics' shared base library (outside code).
using System.Collections.Generic;

namespace Infragistics.Internal
{
	/// <summary>Collection helpers.</summary>
	public static class CollectionExtensions
	{
		/// <summary>Adds the items to the collection.</summary>
		public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
		{
			if (collection == null || items == null)
				return;

			foreach (T item in items)
				collection.Add(item);
		}
	}
}
